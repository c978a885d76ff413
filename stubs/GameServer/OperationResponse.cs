// Stands in for the network library's operation reply: the operation and sub-code it answers, its
// result (0 done, else the server's reason) and its parameters.
using System.Collections.Generic;
using Toram.Common;

namespace GameServer
{
    public class OperationResponse
    {
        public OperationCode OperationCode { get; set; }
        public byte SubCode { get; set; }
        public short ReturnCode { get; set; }
        public Dictionary<byte, object> Parameters { get; set; }
    }
}
