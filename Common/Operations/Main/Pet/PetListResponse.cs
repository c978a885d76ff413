/*
 * Carries the player's pet list under entry 0 as a dictionary of PetData records, rebuilt with
 * UnityHashBase.GetArray on read and flattened with GetUnityHash on write.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Garnorex.Photon.UnityHash;
using Toram.Common.Pets;

namespace Toram.Common.Operations.Main.Pet
{
    /// <summary>The reply to the pet list request: the player's pets.</summary>
    public class PetListResponse : PacketBase
    {
        /// <summary>
        /// Pets has no default value, so it is null until SetValue succeeds or a caller assigns it.
        /// </summary>
        public PetData[] Pets { get; set; }

        public PetListResponse()
        {
        }

        public PetListResponse(Dictionary<byte, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return (byte)OperationCode.PetOperation; } }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                // A null result becomes an empty array.
                Pets = UnityHashBase.GetArray<PetData>((Dictionary<object, object>)parameters[0]) ?? new PetData[0];
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("PetListResponse: " + e.Message);
                return false;
            }
        }

        public override Dictionary<byte, object> GetPacket()
        {
            return new Dictionary<byte, object> { { 0, UnityHashBase.GetUnityHash(Pets) } };
        }
    }
}
