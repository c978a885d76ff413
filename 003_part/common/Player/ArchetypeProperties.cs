using System;
using System.Collections.Generic;
using Garnorex.Photon.UnityHash;

namespace Toram.Common.Player
{
    /// <summary>The player's appearance: sex and height (0, 1 or 2).</summary>
    public class ArchetypeProperties : UnityHashBase
    {
        public byte Sex { get; set; }
        public byte Height { get; set; }

        /// <summary>Where a player seen in the field stands (x, y, z); the field sets it, not the record.</summary>
        public float[] Position { get; set; }

        public ArchetypeProperties()
        {
        }

        public ArchetypeProperties(Dictionary<object, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return 0; } }

        public override bool SetValue(Dictionary<object, object> parameters)
        {
            try
            {
                Sex = Convert.ToByte(parameters[(byte)0]);
                Height = Convert.ToByte(parameters[(byte)1]);
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("ArchetypeProperties: " + e.Message);
                return false;
            }
        }

        public override Dictionary<object, object> GetValue()
        {
            return new Dictionary<object, object> { { (byte)0, Sex }, { (byte)1, Height } };
        }
    }
}
