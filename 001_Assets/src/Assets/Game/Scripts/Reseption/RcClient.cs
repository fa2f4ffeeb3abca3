/*
 * Lazily created singleton that owns the reception connection. Init builds an Rc from the static
 * Settings and picks a peer, Connect starts it, and OnUpdate must be called regularly to pump the
 * Rc. As the Rc's listener, it logs connection changes, reports each one to OnChangeConnectState
 * and loads the Start scene on disconnect.
 */
using System;
using ExitGames.Client.Photon;
using MMO.Client.Unity;
using MMO.Client.Unity.Reseption;
using MMO.Common.NetData;
using UnityEngine;
using Core;

namespace Reseption
{
    public class RcClient : IRcListener
    {
        Rc m_rc;
        Peer m_peer;

        public Action<ERcConnectState> OnChangeConnectState;
        private static RcClient s_rc;

        /// <summary>
        /// Created and initialised on the first get; any assignment drops it, so the next get
        /// builds a fresh client.
        /// </summary>
        public static RcClient Instance
        {
            get
            {
                if (s_rc == null)
                {
                    s_rc = new RcClient();
                    s_rc.Init();
                }
                

                return s_rc;
            }
            set
            {
                s_rc = null;
            }
        }

        public ERcConnectState ConnectState { get { return m_rc.ConnectState; }}
        public Rc Rc { get { return m_rc; } }
        /// <summary>
        /// Read by Init, so edits must happen before the first Instance access to reach the Rc.
        /// </summary>
        public static GameSettings Settings = new GameSettings();

        public void Init()
        {
            m_rc = new Rc(this, Settings);


            // A remote boolean keyed by the app version, false when absent, selects a local-server
            // peer instead of the network UDP peer.
            bool bLocalReeview = UnityEngine.RemoteSettings.GetBool("AppleReviewMode_v" + Application.version, false);
            if ( bLocalReeview == true)
            {
                m_peer = new MMO.Client.Unity.LocalGame.PeerLocalServer(m_rc, ConnectionProtocol.Udp, true);
            }
            else
            {
                m_peer = new Peer(m_rc, ConnectionProtocol.Udp, true);
            }
        }

        public void OnUpdate()
        {
            m_rc.Update();
        }

        public bool Connect()
        {
            Debug.Log(string.Format("Start connecting to <{0}>", Settings.ServerAddress));
            
            
            // Listeners hear the state immediately, and OnConnect reports it again once the
            // connection is made.
            bool bConnateState = m_rc.Init(m_peer);
            
            if (OnChangeConnectState != null)
                OnChangeConnectState(ConnectState);
            
            return bConnateState;
        }

        public void OnConnect()
        {
            Debug.Log("Connected to reseption.");
            if (OnChangeConnectState != null)
                OnChangeConnectState(ConnectState);
        }

        public void Disconnect()
        {
            m_peer.Disconnect();
        }

        public void OnDisconnect(StatusCode returnCode)
        {
            Debug.Log("Disconnect from reseption. Code:" + returnCode.ToString());
            if (OnChangeConnectState != null)
                OnChangeConnectState(ConnectState);

            Application.LoadLevel("Start");
        }

        public void OnLogining(int iAccountId, string strToken)
        {
        }
    }
}
