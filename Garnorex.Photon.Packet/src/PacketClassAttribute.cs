/*
 * Tags a property with a byte code and whether it may be omitted.
 */
using System;

namespace Garnorex.Photon.Packet
{
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class PacketClassAttribute : System.Attribute
    {
        public byte Code { get; set; }
        public bool IsOptional { get; set; }
    }
}
