// Stands in for the network peer that carries the client's operations to the game's server and
// brings the replies back. The server runs in process: it answers a request when it arrives, and
// the reply waits here until the client takes it in its per-frame service.
using System.Collections.Generic;
using Toram.Common;

namespace GameServer
{
    public class GamePeer
    {
        private readonly Queue<OperationResponse> replies = new Queue<OperationResponse>();
        private Server server;

        /// <summary>Connects to the server of the account file at that path.</summary>
        public void Connect(string accountPath)
        {
            server = new Server(accountPath);
            replies.Clear();
        }

        public void SendOperation(OperationCode code, byte subCode, Dictionary<byte, object> parameters)
        {
            replies.Enqueue(server.Request(code, subCode, parameters));
        }

        /// <summary>The next reply that has arrived, or null.</summary>
        public OperationResponse Receive()
        {
            return replies.Count > 0 ? replies.Dequeue() : null;
        }
    }
}
