using System.Collections.Generic;
using GameServer;
using Toram.Common;

namespace Toram.Client
{
    /// <summary>
    /// The client's engine for the server link. An operation goes out through Send as (code,
    /// sub-code, parameters); its reply waits until Service, called once a frame, hands it to the
    /// handler registered for its code and sub-code. A reply is never handled inside Send: callers
    /// clear their state after sending and then wait for it.
    /// </summary>
    public class Game
    {
        public delegate void ResponseHandler(short returnCode, Dictionary<byte, object> parameters);

        private readonly GamePeer peer = new GamePeer();
        private readonly Dictionary<int, ResponseHandler> handlers = new Dictionary<int, ResponseHandler>();

        public void Connect(string address)
        {
            peer.Connect(address);
        }

        public void AddHandler(OperationCode code, byte subCode, ResponseHandler handler)
        {
            handlers[Key(code, subCode)] = handler;
        }

        public void Send(OperationCode code, byte subCode, Dictionary<byte, object> parameters)
        {
            peer.SendOperation(code, subCode, parameters);
        }

        public void Service()
        {
            OperationResponse response;
            while ((response = peer.Receive()) != null)
            {
                ResponseHandler handler;
                if (handlers.TryGetValue(Key(response.OperationCode, response.SubCode), out handler))
                    handler(response.ReturnCode, response.Parameters);
                else
                    UnityEngine.Debug.LogWarning("No handler for " + response.OperationCode + " " + response.SubCode);
            }
        }

        private static int Key(OperationCode code, byte subCode)
        {
            return (int)code << 8 | subCode;
        }
    }
}
