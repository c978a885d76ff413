/*
 * Pairs what the player received for a removed pet, a RewardResponseData record under entry 0,
 * with the pet's index under entry 1.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Toram.Common.Trophies;

namespace Toram.Common.Operations.Main.Pet
{
    /// <summary>The reply to a pet's removal: what the player got back for it and the pet's index.</summary>
    public class RemovePetResponse : PacketBase
    {
        public RewardResponseData RewardData { get; set; }
        public byte PetIndex { get; set; }

        public RemovePetResponse()
        {
        }

        public RemovePetResponse(Dictionary<byte, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return (byte)OperationCode.PetOperation; } }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                // The reward record is read before the index, so a bad entry 0 fails the read and
                // leaves PetIndex unchanged.
                RewardData = new RewardResponseData((Dictionary<object, object>)parameters[0]);
                PetIndex = Convert.ToByte(parameters[1]);
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("RemovePetResponse: " + e.Message);
                return false;
            }
        }

        /// <summary>
        /// RewardData has no default and is dereferenced here, so it must be assigned before the
        /// packet is built.
        /// </summary>
        public override Dictionary<byte, object> GetPacket()
        {
            return new Dictionary<byte, object> { { 0, RewardData.GetValue() }, { 1, PetIndex } };
        }
    }
}
