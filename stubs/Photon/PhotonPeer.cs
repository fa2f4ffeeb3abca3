// Stand-in for the Photon client library (ExitGames.Client.Photon): the peer, its listener and the
// messages the game exchanges with its servers. Not Photon's code; written from the game's calls.
// A PhotonPeer talks to the in-process server stand-in of PhotonServer.cs; there is no network.
using System;
using System.Collections.Generic;

namespace ExitGames.Client.Photon
{
    public enum ConnectionProtocol
    {
        Udp,
        Tcp,
    }

    public enum DebugLevel
    {
        OFF,
        ERROR,
        WARNING,
        INFO,
        ALL,
    }

    public enum StatusCode
    {
        Connect,
        Disconnect,
        DisconnectByServer,
        DisconnectByServerUserLimit,
        DisconnectByServerLogic,
        TimeoutDisconnect,
    }

    public class EventData
    {
        public byte Code;
        public Dictionary<byte, object> Parameters;
    }

    public class OperationResponse
    {
        public byte OperationCode;
        public short ReturnCode;
        public string DebugMessage;
        public Dictionary<byte, object> Parameters;
    }

    public interface IPhotonPeerListener
    {
        void DebugReturn(DebugLevel level, string message);
        void OnOperationResponse(OperationResponse operationResponse);
        void OnStatusChanged(StatusCode statusCode);
        void OnEvent(EventData eventData);
    }

    public class PhotonPeer
    {
        private readonly Queue<Action> m_incoming = new Queue<Action>();
        private bool m_connected;

        public IPhotonPeerListener Listener { get; private set; }
        public int DisconnectTimeout { get; set; }

        // in process, an answer takes no time
        public int RoundTripTime { get { return 0; } }

        public PhotonPeer(IPhotonPeerListener listener, ConnectionProtocol protocolType)
        {
            Listener = listener;
            DisconnectTimeout = 10000;
        }

        public virtual bool Connect(string serverAddress, string applicationName)
        {
            PhotonServer.Attach(this, serverAddress, applicationName);
            m_incoming.Enqueue(delegate
            {
                m_connected = true;
                Listener.OnStatusChanged(StatusCode.Connect);
            });
            return true;
        }

        public virtual void Disconnect()
        {
            if (!m_connected)
                return;
            Drop(StatusCode.Disconnect);
        }

        public virtual bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            if (!m_connected)
                return false;
            OperationResponse response = PhotonServer.Answer(customOpCode, customOpParameters);
            m_incoming.Enqueue(delegate { Listener.OnOperationResponse(response); });
            return true;
        }

        // delivers the status changes, responses and events that came in since the last call
        public virtual void Service()
        {
            int count = m_incoming.Count;
            for (int i = 0; i < count; i++)
                m_incoming.Dequeue()();
        }

        /// <summary>
        /// Always returns false and delivers nothing, unlike Photon, where it dispatches one
        /// received message and returns true while more wait; in this stub only Service delivers
        /// status changes, responses and events.
        /// </summary>
        public virtual bool DispatchIncomingCommands()
        {
            return false;
        }

        /// <summary>
        /// Always returns false and sends nothing, since OpCustom answers at once in process;
        /// Photon's version sends the queued commands and returns true while more remain.
        /// </summary>
        public virtual bool SendOutgoingCommands()
        {
            return false;
        }

        public virtual bool SendAcksOnly()
        {
            return false;
        }

        public virtual void FetchServerTimestamp()
        {
        }

        public virtual void StopThread()
        {
        }

        internal void Push(EventData eventData)
        {
            m_incoming.Enqueue(delegate { Listener.OnEvent(eventData); });
        }

        internal void Drop(StatusCode reason)
        {
            m_connected = false;
            PhotonServer.Detach(this);
            m_incoming.Enqueue(delegate { Listener.OnStatusChanged(reason); });
        }
    }
}
