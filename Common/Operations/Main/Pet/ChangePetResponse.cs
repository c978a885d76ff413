/*
 * Carries a single byte, the pet's index, under entry 0 of a pet-operation reply.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Toram.Common.Operations.Main.Pet
{
    /// <summary>The reply to a change of one pet (sent to battle, recalled, seen): the pet's index, 0 after a recall.</summary>
    public class ChangePetResponse : PacketBase
    {
        public byte PetIndex { get; set; }

        public ChangePetResponse()
        {
        }

        public ChangePetResponse(Dictionary<byte, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return (byte)OperationCode.PetOperation; } }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                // Convert.ToByte accepts any numeric type in the range 0 to 255. An index of 256
                // or -1 throws OverflowException, which is caught below, and the read returns
                // false. A null entry reads as index 0, the same as the recall value.
                PetIndex = Convert.ToByte(parameters[0]);
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("ChangePetResponse: " + e.Message);
                return false;
            }
        }

        public override Dictionary<byte, object> GetPacket()
        {
            return new Dictionary<byte, object> { { 0, PetIndex } };
        }
    }
}
