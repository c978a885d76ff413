/*
 * Decodes and builds the login reply. SetValue reads eleven numbered entries into the player's
 * appearance, currencies, limits, flags, item arrays and pet array, and GetPacket writes them back
 * under the same numbers. Nested records travel as object dictionaries: ArchetypeProperties and
 * UnityHashBase.GetArray turn them into objects, and GetValue and GetUnityHash turn them back.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Garnorex.Photon.UnityHash;
using Toram.Common.Items;
using Toram.Common.Pets;
using Toram.Common.Player;
using Toram.Common.Systems;

namespace Toram.Common.Operations.Login
{
    /// <summary>
    /// The login reply: the player's appearance, gold, orbs and avatar tickets, bag capacity,
    /// favourite warp points, locked functions, bag items, orb equipment and pets, and whether the
    /// player is new (the new-player guide runs).
    /// </summary>
    public class LoginResponse : PacketBase
    {
        public ArchetypeProperties Properties { get; set; }
        public int Gold { get; set; }
        public int OrbNum { get; set; }
        public int AvatarTicket { get; set; }
        public int BagCapacity { get; set; }
        public int FavoriteWarpPoints { get; set; }
        public GameSystemFlag SystemFlag { get; set; }
        public BagItemData[] Items { get; set; }
        public BagItemData[] OrbEquipItems { get; set; }
        public PetData[] Pets { get; set; }
        public bool NewPlayer { get; set; }

        public LoginResponse()
        {
        }

        public LoginResponse(Dictionary<byte, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return (byte)OperationCode.Login; } }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                // Entry 0 must be a Dictionary<object, object>; a value of any other type fails
                // the cast and the whole reply is rejected.
                Properties = new ArchetypeProperties((Dictionary<object, object>)parameters[0]);
                Gold = Convert.ToInt32(parameters[1]);
                OrbNum = Convert.ToInt32(parameters[2]);
                AvatarTicket = Convert.ToInt32(parameters[3]);
                BagCapacity = Convert.ToInt32(parameters[4]);
                FavoriteWarpPoints = Convert.ToInt32(parameters[5]);
                // The flag set travels as an int and is cast without a check, so bits that have no
                // named GameSystemFlag member pass through unchanged.
                SystemFlag = (GameSystemFlag)Convert.ToInt32(parameters[6]);
                // A null array from GetArray becomes an empty one, so after a successful read
                // callers can loop over Items, OrbEquipItems and Pets without a null check.
                Items = UnityHashBase.GetArray<BagItemData>((Dictionary<object, object>)parameters[7]) ?? new BagItemData[0];
                OrbEquipItems = UnityHashBase.GetArray<BagItemData>((Dictionary<object, object>)parameters[8]) ?? new BagItemData[0];
                Pets = UnityHashBase.GetArray<PetData>((Dictionary<object, object>)parameters[9]) ?? new PetData[0];
                // Unboxing needs a real bool. A missing or null entry, or a value sent as 0 or 1,
                // throws and makes SetValue return false.
                NewPlayer = (bool)parameters[10];
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("LoginResponse: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// Properties must be set before this call, because its GetValue is called directly.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            return new Dictionary<byte, object>
            {
                { 0, Properties.GetValue() }, { 1, Gold }, { 2, OrbNum }, { 3, AvatarTicket }, { 4, BagCapacity }, { 5, FavoriteWarpPoints },
                { 6, (int)SystemFlag }, { 7, UnityHashBase.GetUnityHash(Items) }, { 8, UnityHashBase.GetUnityHash(OrbEquipItems) },
                { 9, UnityHashBase.GetUnityHash(Pets) }, { 10, NewPlayer },
            };
        }
    }
}
