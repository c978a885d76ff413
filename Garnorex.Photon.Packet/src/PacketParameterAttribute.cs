/*
 * Attaches to a property a byte code and a flag marking it optional.
 */
using System;

namespace Garnorex.Photon.Packet
{
    [System.AttributeUsage(System.AttributeTargets.Property)]
    public class PacketParameterAttribute : System.Attribute
    {
        public byte Code { get; set; }
        public bool IsOptional { get; set; }
    }
}
