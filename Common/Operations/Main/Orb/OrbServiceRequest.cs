using System;
using System.Collections.Generic;
using Garnorex.Photon.Packet;
using Toram.Common.Orbs;

namespace Toram.Common.Operations.Main.Orb
{
    /// <summary>
    /// An orb-service request: the service (for a price), the orbs the player agreed to pay (0 takes
    /// the server's price) and the special quest it is for.
    /// </summary>
    public class OrbServiceRequest : PacketBase
    {
        public OrbServiceType ServiceType { get; set; }
        public int OrbNum { get; set; }
        public long SpecialId { get; set; }

        public OrbServiceRequest()
        {
        }

        public OrbServiceRequest(Dictionary<byte, object> parameters) : base(parameters)
        {
        }

        public override byte Code { get { return (byte)OperationCode.ItemOperation; } }

        public override bool SetValue(Dictionary<byte, object> parameters)
        {
            try
            {
                ServiceType = (OrbServiceType)Convert.ToByte(parameters[0]);
                OrbNum = Convert.ToInt32(parameters[1]);
                SpecialId = Convert.ToInt64(parameters[2]);
                return true;
            }
            catch (Exception e)
            {
                SetErrorMessage("OrbServiceRequest: " + e.Message);
                return false;
            }
        }

        public override Dictionary<byte, object> GetPacket()
        {
            return new Dictionary<byte, object> { { 0, (byte)ServiceType }, { 1, OrbNum }, { 2, SpecialId } };
        }
    }
}
