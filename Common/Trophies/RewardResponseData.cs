/*
 * Reads and writes the rewards a reply hands back. RewardItem is a RewardData array kept under
 * byte key 0 of the parameter table. SetValue fills RewardItem from that table, and GetValue
 * builds the table back from it.
 */
using System.Collections.Generic;
using Garnorex.Photon.UnityHash;
using Toram.Common.Items;

namespace Toram.Common.Trophies
{
    /// <summary>The rewards a reply hands back, as a table of RewardData.</summary>
    public class RewardResponseData : UnityHashBase
    {
        public RewardData[] RewardItem { get; set; }

        public RewardResponseData()
        {
        }

        public RewardResponseData(Dictionary<object, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return 0; } }

        public override bool SetValue(Dictionary<object, object> parameters)
        {
            object items;
            // A missing key and a value of any other type both fail here, and RewardItem keeps its
            // old value.
            if (!parameters.TryGetValue((byte)0, out items) || !(items is Dictionary<object, object>))
            {
                SetErrorMessage("RewardResponseData: no reward table");
                return false;
            }
            // A null from GetArray becomes an empty array, as in GetValue, so RewardItem is never
            // set to null here.
            RewardItem = GetArray<RewardData>((Dictionary<object, object>)items) ?? new RewardData[0];
            return true;
        }

        public override Dictionary<object, object> GetValue()
        {
            return new Dictionary<object, object> { { (byte)0, GetUnityHash(RewardItem ?? new RewardData[0]) } };
        }
    }
}
