using System;
using System.Collections.Generic;
using Garnorex.Photon.UnityHash;

namespace Toram.Common.Events.Data
{
    /// <summary>
    /// One row of a ranking board: rank, player or guild name, the player's guild (personal
    /// board) or the guild's member count (guild board), and the clear time in seconds.
    /// </summary>
    public class RankingData : UnityHashBase
    {
        public int Rank { get; set; }
        public string Name { get; set; } = string.Empty;
        public string Guild { get; set; } = string.Empty;
        public int Members { get; set; }
        public int Time { get; set; }

        public RankingData()
        {
        }

        public RankingData(Dictionary<object, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return 0; } }

        public override bool SetValue(Dictionary<object, object> parameters)
        {
            try
            {
                Rank = Convert.ToInt32(parameters[(byte)0]);
                Name = (string)parameters[(byte)1];
                Guild = (string)parameters[(byte)2];
                Members = Convert.ToInt32(parameters[(byte)3]);
                Time = Convert.ToInt32(parameters[(byte)4]);
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("RankingData: " + e.Message);
                return false;
            }
        }

        public override Dictionary<object, object> GetValue()
        {
            return new Dictionary<object, object> { { (byte)0, Rank }, { (byte)1, Name }, { (byte)2, Guild }, { (byte)3, Members }, { (byte)4, Time } };
        }
    }
}
