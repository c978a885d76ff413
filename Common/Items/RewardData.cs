/*
 * Maps one reward between typed fields and three byte-keyed entries: 0 Type, 1 Value, 2 Num.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.UnityHash;

namespace Toram.Common.Items
{
    /// <summary>
    /// One reward: its type (0 gold, 1 item, 2 exp, 7 bonus exp, 11 orb shard ...), its value
    /// (an amount or an item id) and its count.
    /// </summary>
    public class RewardData : UnityHashBase
    {
        public byte Type { get; set; }
        public int Value { get; set; }
        public int Num { get; set; }

        public RewardData()
        {
        }

        public RewardData(Dictionary<object, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return 0; } }

        /// <summary>
        /// A null entry converts to 0 through Convert, so a reward with no count arrives as Num 0
        /// rather than failing. A missing key throws, and the method records the message and
        /// returns false.
        /// </summary>
        public override bool SetValue(Dictionary<object, object> parameters)
        {
            try
            {
                // A Type above 255 fails the whole read.
                Type = Convert.ToByte(parameters[(byte)0]);
                Value = Convert.ToInt32(parameters[(byte)1]);
                Num = Convert.ToInt32(parameters[(byte)2]);
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("RewardData: " + e.Message);
                return false;
            }
        }

        public override Dictionary<object, object> GetValue()
        {
            return new Dictionary<object, object> { { (byte)0, Type }, { (byte)1, Value }, { (byte)2, Num } };
        }
    }
}
