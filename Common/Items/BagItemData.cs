/*
 * Carries one bag item between the dictionary form the wire uses and typed properties. SetValue
 * reads twelve byte-keyed entries and GetValue writes the same keys back, so the two methods must
 * stay in step when a field is added. PetStorageItemData reuses the whole record for a pet's
 * storage box.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.UnityHash;

namespace Toram.Common.Items
{
    /// <summary>
    /// One item in the player's bags as the server keeps it: its uuid, item id, slot (Location, 20 to
    /// a bag), count, the equipment slot it is worn in (0 none), refine, ability, first slot, colours
    /// and the user's flags.
    /// </summary>
    public class BagItemData : UnityHashBase
    {
        public int Uuid { get; set; }
        public int Id { get; set; }
        public int Location { get; set; }
        public int Count { get; set; }
        public byte Equip { get; set; }
        public byte Refine { get; set; }
        public short Ability { get; set; }
        public int Slot1 { get; set; }
        public byte Color1 { get; set; }
        public byte Color2 { get; set; }
        public byte Color3 { get; set; }
        public byte UserFlag { get; set; }

        public BagItemData()
        {
        }

        public BagItemData(Dictionary<object, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return 0; } }

        /// <summary>
        /// Keys are boxed bytes. A dictionary built with int keys would miss every lookup, because
        /// a boxed int never equals a boxed byte, and the read would fail. Assignments run in key
        /// order, so a missing key 3 leaves Uuid, Id and Location already set while Count keeps its
        /// old value.
        /// </summary>
        public override bool SetValue(Dictionary<object, object> parameters)
        {
            try
            {
                Uuid = Convert.ToInt32(parameters[(byte)0]);
                Id = Convert.ToInt32(parameters[(byte)1]);
                Location = Convert.ToInt32(parameters[(byte)2]);
                Count = Convert.ToInt32(parameters[(byte)3]);
                // Convert.ToByte throws for values outside 0 to 255, for example an Equip of 300,
                // and the catch turns that into a false return.
                Equip = Convert.ToByte(parameters[(byte)4]);
                Refine = Convert.ToByte(parameters[(byte)5]);
                Ability = Convert.ToInt16(parameters[(byte)6]);
                Slot1 = Convert.ToInt32(parameters[(byte)7]);
                Color1 = Convert.ToByte(parameters[(byte)8]);
                Color2 = Convert.ToByte(parameters[(byte)9]);
                Color3 = Convert.ToByte(parameters[(byte)10]);
                UserFlag = Convert.ToByte(parameters[(byte)11]);
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("BagItemData: " + e.Message);
                return false;
            }
        }

        public override Dictionary<object, object> GetValue()
        {
            return new Dictionary<object, object>
            {
                { (byte)0, Uuid }, { (byte)1, Id }, { (byte)2, Location }, { (byte)3, Count }, { (byte)4, Equip }, { (byte)5, Refine },
                { (byte)6, Ability }, { (byte)7, Slot1 }, { (byte)8, Color1 }, { (byte)9, Color2 }, { (byte)10, Color3 }, { (byte)11, UserFlag },
            };
        }
    }
}
