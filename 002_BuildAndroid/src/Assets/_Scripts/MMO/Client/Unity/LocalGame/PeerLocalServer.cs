/*
 * Runs operations against an in-process LocalServer instead of a network connection. OpCustom only
 * queues an operation. Service then runs every queued operation, hands the responses to the
 * operation manager and flushes the queued events to the listener. Handlers push events back
 * through SendEvent2Client, so events raised while handling an operation reach the client in the
 * same Service call, after the responses. Money and gold are loaded from PlayerPrefs in the
 * constructor and persist only when WriteToDb runs.
 */
using System;
using System.Collections.Generic;
using ExitGames.Client.Photon;
using UnityEngine;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;

namespace MMO.Client.Unity.LocalGame
{
    /// <summary>
    /// One queued operation, holding the code and parameter dictionary exactly as OpCustom received
    /// them.
    /// </summary>
    public struct LocalOperationData
    {
        public byte m_customOpCode;
        public Dictionary<Byte, object> m_customOpParameters;
    }

    public class PeerLocalServer : Peer
    {
        /// <summary>
        /// Holds one operation's result, collected before any response is dispatched.
        /// </summary>
        class OpResponce
        {
            public MMO.Common.Operations.EType op;
            public Dictionary<byte, object> data;
            public ReturnCode code;
        }

        private LocalServer m_server;
        private List<LocalOperationData> m_queue2Server;

        private List<EventData> m_incommingEvents;

        /// <summary>
        /// Static, so ids keep counting across peer instances. The first NextItemId read in a
        /// process returns 10000.
        /// </summary>
        private static Int32 s_itemId = 9999;

        /// <summary>
        /// Holds the items the local server has spawned, keyed by item id. TryPickUp looks
        /// picked-up weapons up here.
        /// </summary>
        private Dictionary<int, ItemSubscribed> m_svItems = new Dictionary<int, ItemSubscribed>();

        /// <summary>
        /// Set by Connect and cleared by the next Service call, which reports StatusCode.Connect
        /// exactly once.
        /// </summary>
        private bool m_connetRequest;

        public string Token { get; private set; }

        /// <summary>
        /// Each read increments the counter, so two reads give two different ids, for example 10000
        /// and then 10001.
        /// </summary>
        public int NextItemId { get { s_itemId++; return s_itemId; } }

        public Dictionary<int, ItemSubscribed> Items { get { return m_svItems; } }

        public int m_money;

        public int m_gold;

        public PeerLocalServer(IPhotonPeerListener listener, ExitGames.Client.Photon.ConnectionProtocol protocolType, bool bToRc)
            : base(listener, protocolType, bToRc)
        {
            m_server = new LocalServer(this, bToRc);
            m_queue2Server = new List<LocalOperationData>();
            m_incommingEvents = new List<EventData>();

            Debug.Log("Instance Local Game");

            // Balances start from PlayerPrefs and default to 0 on first run. WriteToDb saves them
            // under the same keys.
            m_money = PlayerPrefs.GetInt("sv_m_money", 0);
            m_gold = PlayerPrefs.GetInt("sv_m_gold", 0);

            // The purchase handler builds its token hashes from this fixed value, and Login
            // returns it as the connection token.
            Token = "LOCAL_GAME";
        }

        public void AddSvItem(ItemSubscribed item)
        {
            // Dictionary.Add throws if an item with the same id has already been added.
            m_svItems.Add(item.m_itemId, item);
        }

        /// <summary>
        /// The address and application name are not used. The connect status is reported on the
        /// next Service call, not here.
        /// </summary>
        public override bool Connect(string serverAddress, string applicationName)
        {
            m_connetRequest = true;

            Debug.Log("LG - connect");

            return true;
        }

        public override void Disconnect()
        {
            Debug.Log("LG - disconnect");
        }

        public override bool DispatchIncomingCommands()
        {
            return true;
        }

        public override void FetchServerTimestamp()
        {
            
        }

        /// <summary>
        /// The event is converted to Photon EventData now, but the listener receives it only on the
        /// next Service pass.
        /// </summary>
        public void SendEvent2Client(Common.NetData.Data data)
        {
            EventData eventData = new EventData();
            eventData.Code = data.EventDataId;
            eventData.Parameters = data.To();
            
            m_incommingEvents.Add(eventData);
        }

        /// <summary>
        /// The reliability flag is not used. The operation runs on the next Service call, and this
        /// method always returns true.
        /// </summary>
        public override bool OpCustom(byte customOpCode, Dictionary<byte, object> customOpParameters, bool sendReliable)
        {
            LocalOperationData lod;
            lod.m_customOpCode = customOpCode;
            lod.m_customOpParameters = customOpParameters;

            m_queue2Server.Add(lod);

            return true;
        }

        public override bool SendAcksOnly()
        {
            return false;
        }

        public override bool SendOutgoingCommands()
        {
            return true;
        }

        public override void Service()
        {
            // The connect status is raised before any queued operation runs, so states see Connect
            // first.
            if (m_connetRequest)
            {
                Listener.OnStatusChanged(StatusCode.Connect);
                m_connetRequest = false;
            }

            // Responses are gathered first, so that every queued operation runs before any
            // response handler.
            List<OpResponce> responces = new List<OpResponce>();

            foreach (LocalOperationData lod in m_queue2Server)
            {
                // An operation that throws is logged and produces no response, and the rest of the
                // queue still runs.
                try
                {
                    OpResponce responce = new OpResponce();
                    responce.data = m_server.InvokeOp(lod, out responce.code);
                    responce.op = (MMO.Common.Operations.EType)lod.m_customOpCode;
                    responces.Add(responce);
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
            }

            m_queue2Server.Clear();

            foreach (OpResponce responce in responces)
            {
                try
                {
                    // Each response handler has its own try block, so one failing callback does
                    // not stop the others.
                    OpManager.OnOperationResponsed(responce.op, responce.data, responce.code);
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
            }
            
            // This list includes events that handlers raised in the operation loop above. The
            // client therefore sees a response before the events it caused.
            foreach (EventData eventData in m_incommingEvents)
            {
                try
                {
                    Listener.OnEvent(eventData);
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex.ToString());
                }
            }
            
            m_incommingEvents.Clear();
        }

        public override void StopThread()
        {
        }

        public void AddMoney(int add)
        {
            // Changes only the in-memory balance, and WriteToDb is needed to keep it.
            m_money += add;
        }

        public void AddGold(int add)
        {
            m_gold += add;
        }

        /// <summary>
        /// Saves both balances under the keys the constructor reads and flushes PlayerPrefs to
        /// storage.
        /// </summary>
        public void WriteToDb()
        {
            PlayerPrefs.SetInt("sv_m_money", m_money);
            PlayerPrefs.SetInt("sv_m_gold", m_gold);

            PlayerPrefs.Save();
        }
    }
}
