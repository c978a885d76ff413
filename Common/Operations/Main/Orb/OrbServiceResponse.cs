/*
 * Carries the server's reply to an orb service price query or purchase as a packet under
 * OperationCode.ItemOperation. SetValue reads the four fields from keys 0 to 3 and GetPacket
 * writes them under the same keys, so the two must change together.
 */
using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Toram.Common.Orbs;

namespace Toram.Common.Operations.Main.Orb
{
    /// <summary>
    /// The reply to a service price or purchase: the service, the player's orbs, its price now (-1
    /// when it can't be bought) and the count it adds to.
    /// </summary>
    public class OrbServiceResponse : PacketBase
    {
        public OrbServiceType ServiceType { get; set; }
        public int OrbNum { get; set; }
        public int Price { get; set; }
        public int Count { get; set; }

        public OrbServiceResponse()
        {
        }

        public OrbServiceResponse(Dictionary<byte, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return (byte)OperationCode.ItemOperation; } }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                // The service travels as a byte; any byte casts to OrbServiceType without error,
                // even one with no named member.
                ServiceType = (OrbServiceType)Convert.ToByte(parameters[0]);
                OrbNum = Convert.ToInt32(parameters[1]);
                Price = Convert.ToInt32(parameters[2]);
                Count = Convert.ToInt32(parameters[3]);
                return true;
            }
            catch (Exception e)
            {
                // A missing key or an unconvertible value lands here; fields assigned before the
                // failure keep their new values.
                SetErrorMessage("OrbServiceResponse: " + e.Message);
                return false;
            }
        }

        public override Dictionary<byte, object> GetPacket()
        {
            return new Dictionary<byte, object> { { 0, (byte)ServiceType }, { 1, OrbNum }, { 2, Price }, { 3, Count } };
        }
    }
}
