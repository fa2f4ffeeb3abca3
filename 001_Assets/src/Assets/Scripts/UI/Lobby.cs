using System;
using System.Collections;
using System.Collections.Generic;
using Core;
using MMO.Client.Unity;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using Reseption;
using UnityEngine;
using Utils;

namespace UI
{
    // The way into a battle: in the "Lobby" level it pings the game servers and asks the reception
    // server for a quick game; from a custom game it only waits. When the reception server names the
    // game server, it starts the battle client there and loads the battle's level.
    public class Lobby : MonoBehaviour
    {
        public bool FromCustomGame { get; set; }

        // Pings each game server of Rc.GameServers, keeps the pings and reports them, then calls back
        public static IEnumerator CollectServersPing(MonoBehaviour owner, Action onComplete)
        {
            Rc rc = RcClient.Instance.Rc;
            Dictionary<GameServerInfo, WWWPing> pings = new Dictionary<GameServerInfo, WWWPing>();
            foreach (GameServerInfo server in rc.GameServers)
            {
                WWWPing ping = new WWWPing();
                pings.Add(server, ping);
                owner.StartCoroutine(ping.StartPing(server.connectionString));
            }

            Dictionary<string, int> serverName2Ping = new Dictionary<string, int>();
            foreach (KeyValuePair<GameServerInfo, WWWPing> pair in pings)
            {
                while (!pair.Value.IsDone)
                    yield return null;
                pair.Key.ping = pair.Value.Ping;
                serverName2Ping[pair.Key.name] = pair.Value.Ping;
            }

            MMO.Client.Unity.Operations.Cl2Rc_UpdateGameServersInfo.SendRequest(rc, serverName2Ping);
            if (onComplete != null)
                onComplete();
        }

        void Start()
        {
            RcClient.Instance.Rc.OnRequestJoinGame += OnRequestJoinGame;
            if (!FromCustomGame)
                MMO.Client.Unity.Operations.Cl2Rc_GetGameServersList.SendRequest(RcClient.Instance.Rc, Responce_GetGameServersList);
        }

        void OnDestroy()
        {
            RcClient.Instance.Rc.OnRequestJoinGame -= OnRequestJoinGame;
        }

        private void Responce_GetGameServersList(IOperationHandler handler, EOpRet ret)
        {
            if (ret != EOpRet.Success)
            {
                BackToGarage();
                return;
            }
            StartCoroutine(CollectServersPing(this, RequestGame));
        }

        private void RequestGame()
        {
            MMO.Client.Unity.Operations.GameRequest.SendRequest(RcClient.Instance.Rc, LocalStorage.Instance.m_selectedMech, Responce_GameRequest);
        }

        private void Responce_GameRequest(IOperationHandler handler, EOpRet ret)
        {
            if (ret != EOpRet.Success)
                BackToGarage();
        }

        private void BackToGarage()
        {
            Debug.Log("No game, back to the garage");
            Application.LoadLevel("MechAngar");
        }

        private void OnRequestJoinGame(string host, string level)
        {
            Debug.Log("Join game on " + host + ", level " + level);
            GameSettings settings = new GameSettings();
            settings.ServerAddress = host;
            NetSettings.IsLocalGame = false;
            Core.Game.Instance.Init(settings);
            Application.LoadLevel(level);
        }
    }
}
