// Stand-in for the game's servers (the reception server and the game servers) behind the Photon peer:
// in process, no network and no answers of its own. The host (a test or the example program) says
// how each operation code is answered; an operation nobody answers gets a non-zero return code.
// It can push events to the connected peers and drop their connections, those of one application or all.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public static class PhotonServer
    {
        // the return code of an operation no answer was registered for
        public const short NoAnswer = -2;

        private static readonly Dictionary<byte, Func<Dictionary<byte, object>, OperationResponse>> s_answers = new Dictionary<byte, Func<Dictionary<byte, object>, OperationResponse>>();
        private static readonly Dictionary<PhotonPeer, string> s_peers = new Dictionary<PhotonPeer, string>();

        // address and application of every connect, in order
        public static readonly List<string> Connects = new List<string>();

        // code and parameters of every operation received, in order
        public static readonly List<KeyValuePair<byte, Dictionary<byte, object>>> Requests = new List<KeyValuePair<byte, Dictionary<byte, object>>>();

        public static void Answer(byte opCode, Func<Dictionary<byte, object>, OperationResponse> answer)
        {
            s_answers[opCode] = answer;
        }

        public static void Answer(byte opCode, short returnCode, Dictionary<byte, object> parameters)
        {
            Answer(opCode, delegate(Dictionary<byte, object> request)
            {
                return new OperationResponse { OperationCode = opCode, ReturnCode = returnCode, Parameters = parameters };
            });
        }

        // to the peers connected to that application (the reception server, a game server), or to all
        public static void PushEvent(byte code, Dictionary<byte, object> parameters, string application = null)
        {
            foreach (KeyValuePair<PhotonPeer, string> peer in s_peers)
            {
                if (application == null || peer.Value == application)
                    peer.Key.Push(new EventData { Code = code, Parameters = parameters });
            }
        }

        public static void DropConnections(StatusCode reason)
        {
            DropConnections(reason, null);
        }

        public static void DropConnections(StatusCode reason, string application)
        {
            foreach (KeyValuePair<PhotonPeer, string> peer in new List<KeyValuePair<PhotonPeer, string>>(s_peers))
            {
                if (application == null || peer.Value == application)
                    peer.Key.Drop(reason);
            }
        }

        public static void Reset()
        {
            s_answers.Clear();
            s_peers.Clear();
            Connects.Clear();
            Requests.Clear();
        }

        internal static void Attach(PhotonPeer peer, string serverAddress, string applicationName)
        {
            Connects.Add(serverAddress + " " + applicationName);
            s_peers[peer] = applicationName;
        }

        internal static void Detach(PhotonPeer peer)
        {
            s_peers.Remove(peer);
        }

        internal static OperationResponse Answer(byte opCode, Dictionary<byte, object> parameters)
        {
            Requests.Add(new KeyValuePair<byte, Dictionary<byte, object>>(opCode, parameters));
            Func<Dictionary<byte, object>, OperationResponse> answer;
            if (!s_answers.TryGetValue(opCode, out answer))
                return new OperationResponse { OperationCode = opCode, ReturnCode = NoAnswer, DebugMessage = "no answer for operation " + opCode, Parameters = new Dictionary<byte, object>() };
            OperationResponse response = answer(parameters);
            response.OperationCode = opCode;
            return response;
        }
    }
}
