/*
 * These xUnit tests drive the example program with scripted steps through HostTests.Run and
 * HostTests.Continue, then check the game's singletons and the requests that PhotonServer
 * recorded. The steps queue server answers ("answer"), push server events ("event"), wait for
 * levels, call methods and let frames pass. QuickBattle scripts the shared path from the garage
 * through the Lobby into the Map level. Tests that need a running battle start from it and add
 * steps with Continue, which acts on the state the last Run left behind.
 */
using System.Collections.Generic;
using System.Net;
using ExitGames.Client.Photon;
using MMO.Client.Unity;
using MMO.Common;
using MMO.Common.Operations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Entering a battle: the Lobby, custom games, the battle client and the local battle, as the README runs them
    public class BattleTests
    {
        /// <summary>
        /// A server list with a single region, "eu", at localhost:1, given as the answer to
        /// Cl2Rc_GetGameServersList.
        /// </summary>
        const string c_servers = "{\"m_servers\":{\"eu\":\"localhost:1\"}}";

        // a quick battle through the stand-in servers, on the game server localhost:5056, with our avatar 5
        static string QuickBattle(params string[] steps)
        {
            // Answers for the server list, the servers info, the game request and the world entry
            // are queued first; the run then waits for the garage, loads the Lobby, pushes
            // Rc2Cl_JoinGame naming the game server and level, and waits two frames into Map. The
            // EnterToWorld answer sets the avatar id 5, x position 3 and one equipped weapon.
            List<string> args = new List<string> { "--server", "answer", "Cl2Rc_GetGameServersList", c_servers, "answer", "Cl2Rc_UpdateGameServersInfo", "{}",
                "answer", "GameRequest", "{}", "answer", "EnterToWorld", "{\"m_itemId\":5,\"m_fPositionX\":3,\"m_equip\":{\"0\":{\"m_weaponId\":1,\"m_params\":{\"m_armoredBullets\":2}}}}",
                "wait", "MechAngar", "call", "Application.LoadLevel", "Lobby", "wait", "Lobby", "frames", "2",
                "event", "Rc2Cl_JoinGame", "{\"m_host\":\"localhost:5056\",\"m_levelName\":\"Map\"}", "wait", "Map", "frames", "2" };
            // The caller's steps run after the Map is loaded, in the same run, so they see the
            // battle already set up.
            args.AddRange(steps);
            // A run that exits with any code but 0 fails the calling test here.
            return HostTests.Run(0, args.ToArray());
        }

        [Fact]
        public void QuickBattleJoinsTheGameServerAndSpawnsTheAvatar()
        {
            // The captured console output must carry no exception report from any step.
            Assert.DoesNotContain("[Exception]", QuickBattle());

            Assert.Equal(9999, HostTests.Sent<Cl2Rc_UpdateGameServersInfo.Request>(EType.Cl2Rc_UpdateGameServersInfo).m_serversInfo["eu"]);
            // Connects holds "address application" strings, so this proves a connection to the
            // address taken from the join event.
            Assert.Contains("localhost:5056 MMO", PhotonServer.Connects);
            Assert.Equal(1001, HostTests.Sent<MMO.Common.Operations.EnterToWorld.Request>(EType.EnterToWorld).m_iAccountId);
            Assert.Equal("Map", Application.loadedLevelName);
            Item connected = null;
            // The callback must run at once because the avatar has already connected; otherwise
            // connected stays null and the next assertion throws.
            Core.Game.Instance.WaitPlayerConnected(item => connected = item);
            // Id, ownership and x position all come from the EnterToWorld answer in QuickBattle.
            Assert.Equal(5, connected.Id);
            Assert.True(connected.IsMine);
            Assert.Equal(3f, connected.Position.x);
        }

        [Fact]
        public void RefusedGameRequestGoesBackToTheGarage()
        {
            // "!3" answers GameRequest with a return code instead of data; the run finishes only
            // if the client leaves the Lobby and reaches MechAngar again.
            HostTests.Run(0, "--server", "answer", "Cl2Rc_GetGameServersList", c_servers, "answer", "GameRequest", "!3",
                "wait", "MechAngar", "call", "Application.LoadLevel", "Lobby", "wait", "Lobby", "wait", "MechAngar");

            // No connection to any "MMO" application means no game server was joined.
            Assert.Empty(PhotonServer.Connects.FindAll(c => c.EndsWith("MMO")));
        }

        [Fact]
        public void CustomGamesListByPingCreateAndJoin()
        {
            // The listener serves the "us" region's address, so a ping to that region gets an
            // answer.
            HttpListener pingServer = new HttpListener();
            pingServer.Prefixes.Add("http://localhost:5181/");
            pingServer.Start();
            // BeginGetContext is called once, so only the first request is answered with 200.
            pingServer.BeginGetContext(r => { HttpListenerContext c = pingServer.EndGetContext(r); c.Response.StatusCode = 200; c.Response.Close(); }, null);
            string output;
            try
            {
                // The rooms answer lists Far in eu and the private Near in us. Then a refused join
                // on Near with the typed password, and a created game with the max-players
                // dropdown set to index 2 and a successful create answer.
                output = HostTests.Run(0, "--server", "answer", "Cl2Rc_GetGameServersList", "{\"m_servers\":{\"eu\":\"localhost:1\",\"us\":\"localhost:5181\"}}",
                    "answer", "Cl2Rc_GetOpenGameRooms", "{\"m_rooms\":[{\"m_guid\":\"g1\",\"m_name\":\"Far\",\"m_region\":\"eu\"},{\"m_guid\":\"g2\",\"m_name\":\"Near\",\"m_region\":\"us\",\"m_isPrivate\":true}]}",
                    "wait", "MechAngar", "frames", "2", "print", "CustomGameDlg",
                    "answer", "Cl2Rc_JoinToCustomGame", "{\"m_success\":false}", "call", "GameListItem[Near].OnPress", "type", "CustomGameDlg.m_password", "pw1",
                    "call", "CustomGameDlg.OnPressOkPasswordDlg", "frames", "1",
                    "call", "CustomGameDlg.OnPressCreateNewGame", "call", "Dropdown[m_cgMaxPlayers].set_value", "2",
                    "answer", "Cl2Rc_CreateCustomGame", "{\"m_success\":true}", "call", "CustomGameDlg.OnPressCreateGame");
            }
            finally
            {
                // Closing in finally frees the port even when the run fails.
                pingServer.Close();
            }

            // Near is printed before Far, so the list is ordered with the answering us room first.
            Assert.True(output.IndexOf("m_gameName: Near") < output.IndexOf("m_gameName: Far"));
            Assert.Equal("pw1", HostTests.Sent<Cl2Rc_JoinToCustomGame.Request>(EType.Cl2Rc_JoinToCustomGame).m_password);
            // After the refused join the list locker is hidden again, leaving the list usable.
            Assert.False(Object.FindObjectOfType<UI.CustomGameDlg>().m_gameListLocker.gameObject.activeSelf);
            Cl2Rc_CreateCustomGame.Request create = HostTests.Sent<Cl2Rc_CreateCustomGame.Request>(EType.Cl2Rc_CreateCustomGame);
            // Dropdown index 2 gives 8 max players in the create request.
            Assert.Equal(8, create.m_maxPlayers);
            Assert.Equal("eu", create.m_region);
            Assert.Equal("Map", create.m_map);
            Assert.Equal(30, MMO.Client.Unity.Reseption.Rc.Instance.Money);

            // Back to the list, Near again, then cancel at the password prompt: cancelling must
            // also hide the locker.
            HostTests.Continue("call", "CustomGameDlg.OnPressBack2GameList", "call", "GameListItem[Near].OnPress", "call", "CustomGameDlg.OnPressCancelPasswordDlg");
            Assert.False(Object.FindObjectOfType<UI.CustomGameDlg>().m_gameListLocker.gameObject.activeSelf);
        }

        [Fact]
        public void GameServerEventsReachTheItemsAndTheGame()
        {
            // Handlers are attached only after QuickBattle, so nothing from joining the battle
            // reaches seen.
            QuickBattle();
            Core.Game game = Core.Game.Instance;
            List<string> seen = new List<string>();
            // Each handler appends a text to seen; the final assertion checks both the texts and
            // their order.
            game.OnConnectPlayer += item => seen.Add("connect " + item.Id);
            game.GameRules_OnKill += (killer, target, weapon) => seen.Add("kill " + killer + " " + target + " " + weapon);
            game.onGameRulesPropertyChanged += (name, value) => seen.Add(name + "=" + value);
            game.OnGameEndResult += (winner, players) => seen.Add("end " + winner + " " + players[0].Name + " " + players[0].Kills);

            // Subscribe item 6, then give it the name Bob; one frame lets both events be handled.
            HostTests.Continue("event", "ItemSubscribed", "{\"m_itemId\":6,\"m_itemType\":0,\"m_replication\":{}}",
                "event", "ItemProperties", "{\"m_itemId\":6,\"m_itemType\":0,\"m_properties\":{\"m_strings\":{\"name\":\"Bob\"}}}", "frames", "1");
            Item bob;
            Assert.True(game.NetGame.TryGetItem(EItemType.Avatar, 6, out bob));
            // These handlers are attached after Bob's name arrived, so "name=Bob" never appears in
            // seen.
            bob.PropertyChanged += (item, name, value) => seen.Add(name + "=" + value);
            bob.OnDestroy += item => seen.Add("destroyed " + item.Id);

            // A move, a kills change on item 6, a kill event on scene object 0, a rules property
            // on scene object 0 and an hp value on scene object 3, all handled in one frame.
            HostTests.Continue("event", "ItemMoved", "{\"m_itemId\":6,\"m_itemType\":0,\"m_position\":{\"x\":9,\"y\":0,\"z\":1}}",
                "event", "ItemPropertiesChanged", "{\"m_itemId\":6,\"m_itemType\":0,\"m_newValues\":{\"m_ints\":{\"kills\":2}}}",
                "event", "SceneObjectEvent", "{\"m_id\":0,\"m_params\":{\"m_strings\":{\"killer\":\"Bob\",\"target\":\"Sample\"},\"m_ints\":{\"weapon\":1}}}",
                "event", "SceneObjectReplication", "{\"m_id\":0,\"m_properties\":{\"m_ints\":{\"score1\":4}}}",
                "event", "SceneObjectReplication", "{\"m_id\":3,\"m_properties\":{\"m_ints\":{\"hp\":7}}}", "frames", "1");
            Assert.Equal(9f, bob.Position.x);
            Assert.Equal(4, game.NetGame.Scene.RulesImpl.GetProperty("score1"));
            // The hp of 7 reaches the scene's Destroyable; it is not among the recorded texts.
            Assert.Equal(7, Object.FindObjectOfType<MMO.Client.Unity.World.Objects.Destroyable>().hp);

            // The game end names account 6, which is reported with Bob's name, then item 6 is
            // unsubscribed.
            HostTests.Continue("event", "GameEnd", "{\"m_winnerTeamId\":1,\"m_results\":[{\"m_accountId\":6,\"m_kills\":2}]}",
                "event", "ItemUnsubscribed", "{\"m_itemId\":6,\"m_itemType\":0}", "frames", "1");
            // After the unsubscribe the item is no longer found.
            Assert.False(game.NetGame.TryGetItem(EItemType.Avatar, 6, out bob));
            // The order follows the events: subscription, kills property, kill, rules score, game
            // end with Bob and 2 kills, then the item's destruction.
            Assert.Equal(new[] { "connect 6", "kills=2", "kill Bob Sample 1", "score1=4", "end 1 Bob 2", "destroyed 6" }, seen);
        }

        [Fact]
        public void LocalBattleSpawnsAtASpawnPointWithTheBonuses()
        {
            // A local game: IsLocalGame is set and Game.Init called before Map is loaded directly,
            // with three frames to spawn.
            HostTests.Run(0, "AppleReviewMode_v1.0=true", "wait", "MechAngar", "call", "NetSettings.set_IsLocalGame", "True",
                "call", "Game.Init", "{\"ServerAddress\":\"localhost\"}", "call", "Application.LoadLevel", "Map", "wait", "Map", "frames", "3");
            NetGame net = Core.Game.Instance.NetGame;
            // The avatar stands at the spawn point's position, and the one static item is the
            // bonus.
            Assert.Equal(new Vector3(12, 0, 30), net.Avatar.Position);
            Item bonus = Assert.Single(net.Items[EItemType.Static].Values);
            Assert.Equal(new Vector3(5, 0, 8), bonus.Position);
            // A local battle opens no server connection at all.
            Assert.Empty(PhotonServer.Connects);
        }

        [Fact]
        public void LostGameServerConnectionEndsTheBattleClient()
        {
            QuickBattle();
            List<bool> results = new List<bool>();
            // Attached after QuickBattle, so only results from the dropped connection are
            // recorded.
            Core.Game.Instance.OnConnectingResult += connected => results.Add(connected);

            // Only connections to the "MMO" application are dropped, with a timeout cause.
            HostTests.Continue("call", "PhotonServer.DropConnections", "TimeoutDisconnect", "MMO", "frames", "1");

            // One result, false, reports the lost game server.
            Assert.Equal(new[] { false }, results);
            Assert.Null(Core.Game.Instance.NetGame);
            // The reception connection was not dropped, so its state stays CONNECT.
            Assert.Equal(MMO.Client.Unity.Reseption.ERcConnectState.CONNECT, Reseption.RcClient.Instance.ConnectState);
        }

        [Fact]
        public void LostReceptionConnectionEndsTheBattleClientOnceAnotherLevelReplacesTheBattle()
        {
            // The reception connection drops and the client returns to MechAngar. An
            // ItemSubscribed event pushed afterwards must not create a player, because the battle
            // client is gone.
            QuickBattle("call", "PhotonServer.DropConnections", "TimeoutDisconnect", "Robots.Reseption", "wait", "MechAngar",
                "event", "ItemSubscribed", "{\"m_itemId\":6,\"m_itemType\":0,\"m_replication\":{}}", "frames", "1");

            Assert.Null(Core.Game.Instance.NetGame);
            // No ForeignPlayer exists, so the late subscription created no player object.
            Assert.Null(Object.FindObjectOfType<LevelObjects.ForeignPlayer>());
        }
    }
}
