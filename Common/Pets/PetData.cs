/*
 * Converts one pet between its six byte-keyed entries and typed fields; PetListResponse and
 * LoginResponse carry arrays of it.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.UnityHash;

namespace Toram.Common.Pets
{
    /// <summary>
    /// One of the player's pets: its place in the pet list (Index), pet id, model, flags (bit 1 seen,
    /// bit 2 in battle), storage slots and the owner's avatar id.
    /// </summary>
    public class PetData : UnityHashBase
    {
        public byte Index { get; set; }
        public int Id { get; set; }
        public int Model { get; set; }
        public byte Flag { get; set; }
        /// <summary>
        /// Storage is a short, so a storage count above 32767 fails the read.
        /// </summary>
        public short Storage { get; set; }
        public int AvatarUuid { get; set; }

        public PetData()
        {
        }

        public PetData(Dictionary<object, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return 0; } }

        /// <summary>
        /// Reads keys 0 to 5 in order. If one is missing or out of range, the earlier fields keep
        /// their new values and the later ones keep their old values, and the method records the
        /// message and returns false.
        /// </summary>
        public override bool SetValue(Dictionary<object, object> parameters)
        {
            try
            {
                Index = Convert.ToByte(parameters[(byte)0]);
                Id = Convert.ToInt32(parameters[(byte)1]);
                Model = Convert.ToInt32(parameters[(byte)2]);
                // Flag holds its bits in one byte, so the value must stay within 0 to 255 or
                // Convert.ToByte throws.
                Flag = Convert.ToByte(parameters[(byte)3]);
                Storage = Convert.ToInt16(parameters[(byte)4]);
                AvatarUuid = Convert.ToInt32(parameters[(byte)5]);
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("PetData: " + e.Message);
                return false;
            }
        }

        public override Dictionary<object, object> GetValue()
        {
            return new Dictionary<object, object> { { (byte)0, Index }, { (byte)1, Id }, { (byte)2, Model }, { (byte)3, Flag }, { (byte)4, Storage }, { (byte)5, AvatarUuid } };
        }
    }
}
