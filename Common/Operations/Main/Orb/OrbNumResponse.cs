/*
 * Carries two counts between packet form and typed properties: orbs under entry 0 and avatar
 * tickets under entry 1.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;

namespace Toram.Common.Operations.Main.Orb
{
    /// <summary>The reply to GetOrbNum: the player's orbs and avatar tickets.</summary>
    public class OrbNumResponse : PacketBase
    {
        public int OrbNum { get; set; }
        public int AvatarTicket { get; set; }

        public OrbNumResponse()
        {
        }

        public OrbNumResponse(Dictionary<byte, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return (byte)OperationCode.ItemOperation; } }

        /// <summary>
        /// Both values go through Convert.ToInt32, so a stored long or short is accepted as long as
        /// it fits an int. A missing entry makes the read fail and return false.
        /// </summary>
        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                OrbNum = Convert.ToInt32(parameters[0]);
                AvatarTicket = Convert.ToInt32(parameters[1]);
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("OrbNumResponse: " + e.Message);
                return false;
            }
        }

        public override Dictionary<byte, object> GetPacket()
        {
            // The keys must match the ones SetValue reads.
            return new Dictionary<byte, object> { { 0, OrbNum }, { 1, AvatarTicket } };
        }
    }
}
