/*
 * Runs the example's start sequence in-process against PhotonServer and checks what ends up in the
 * Rc account object. The cases are a review-mode local login, a server login, a bad version, a
 * refused login, reception events, a lost connection and failing operations. Every test gets a new
 * instance, so the constructor's reset and remote settings apply before each one. Start opens the
 * levels and hooks level loading into m_levels, Frames steps EngineLoop, and Push delivers one
 * server event and then runs a frame. Parallel runs are turned off for the assembly because the
 * tests share static state such as Rc.Instance and PhotonServer.
 */
using System.Collections.Generic;
using Example;
using ExitGames.Client.Photon;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using Reseption;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    // The start of the game as the example runs it: the Start scene, frames, the reception server
    public class StartTests
    {
        /// <summary>
        /// Level names recorded by the hook in Start, one entry per load in load order. It stays
        /// empty in tests that never call Start.
        /// </summary>
        List<string> m_levels = new List<string>();

        /// <summary>
        /// The server address set here is the one ServerLoginFillsTheAccount expects as its single
        /// connect.
        /// </summary>
        public StartTests()
        {
            HostTests.Reset();
            RemoteSettings.Set("Protocol_" + Login.PROTOCOL_ID, true);
            RemoteSettings.Set("Server_v" + Application.version, "localhost:5055");
        }

        /// <summary>
        /// The previous LevelLoaded delegate is captured before it is replaced and called after
        /// each name is recorded, so recording adds to level loading instead of replacing it.
        /// </summary>
        void Start()
        {
            Levels.Open();
            System.Action<string> build = Application.LevelLoaded;
            Application.LevelLoaded = delegate(string level) { m_levels.Add(level); build(level); };
        }

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                EngineLoop.Frame();
        }

        /// <summary>
        /// Queues the login answer before Start. After five frames the hub level MechAngar must be
        /// loaded, and every server-login test builds on that.
        /// </summary>
        void StartWithServerLogin(Login.Response account)
        {
            Program.AnswerLogin(account);
            Start();
            Frames(5);
            Assert.Equal("MechAngar", Application.loadedLevelName);
        }

        /// <summary>
        /// The frame after the push lets the client handle the event before the caller asserts on
        /// Rc.
        /// </summary>
        static void Push(Data data)
        {
            PhotonServer.PushEvent(data.EventDataId, data.To());
            Frames(1);
        }

        [Fact]
        public void ReviewModeLogsInTheLocalAccount()
        {
            // In review mode the local account takes its money and gold from these PlayerPrefs
            // keys: 300 becomes Money and 20 becomes Golds.
            RemoteSettings.Set("AppleReviewMode_v" + Application.version, "true");
            PlayerPrefs.SetInt("sv_m_money", 300);
            PlayerPrefs.SetInt("sv_m_gold", 20);

            Start();
            Frames(5);

            Assert.Equal("MechAngar", Application.loadedLevelName);
            // Review mode must not open any server connection.
            Assert.Empty(PhotonServer.Connects);
            Rc rc = Rc.Instance;
            Assert.Equal("LOCAL_GAME", rc.Token);
            Assert.Equal(300, rc.Money);
            Assert.Equal(20, rc.Golds);
            Assert.Equal(0, Assert.Single(rc.Items).vehicle_id.Value);
        }

        [Fact]
        public void ServerLoginFillsTheAccount()
        {
            Login.Response account = Program.SampleAccount();
            // Only the PISTOL slot is equipped, with item 12, so MELEE reads back as -1.
            account.m_equip = new Dictionary<byte, int> { { (byte)MMO.DbProxy.StaticData.EWeaponSlotType.PISTOL, 12 } };
            // A VIP end time above zero must make IsVip true.
            account.m_vipEndSecondsTime = 3600;

            StartWithServerLogin(account);

            Assert.Equal("localhost:5055 Robots.Reseption", Assert.Single(PhotonServer.Connects));
            Rc rc = RcClient.Instance.Rc;
            Assert.Equal(ERcConnectState.CONNECT, rc.ConnectState);
            Assert.Equal(1001, rc.AccountId);
            Assert.Equal("sample-token", rc.Token);
            Assert.Equal(500, rc.Golds);
            Assert.Equal(40, rc.Money);
            Assert.Equal(1200, rc.Xp);
            Assert.Equal("Sample", rc.UserName);
            Assert.True(rc.IsHaveVehicleItem(0));
            Assert.True(Assert.Single(rc.Friends).online);
            Assert.Equal(12, rc.TryGetEquipSlotValue(MMO.DbProxy.StaticData.EWeaponSlotType.PISTOL));
            Assert.Equal(-1, rc.TryGetEquipSlotValue(MMO.DbProxy.StaticData.EWeaponSlotType.MELEE));
            Assert.True(rc.IsVip);
            // No clan was set in the sample account, and ClanId reports that as -1.
            Assert.Equal(-1, rc.ClanId);
        }

        [Fact]
        public void BadVersionShowsTheVersionDialog()
        {
            // A bare response with only the bad-version type. Start is not called, so no levels
            // are recorded and the version dialog must appear on the Start level with Items still
            // null.
            Login.Response answer = new Login.Response();
            answer.m_eLoginType = ELoginType.LoginType_BadVersion;

            Levels.Open();
            Program.AnswerLogin(answer);
            Frames(200);

            UI.StartScreen screen = Object.FindObjectOfType<UI.StartScreen>();
            Assert.True(screen.m_versionErrorDlg.gameObject.activeSelf);
            Assert.Equal("Start", Application.loadedLevelName);
            Assert.Null(Rc.Instance.Items);
        }

        [Fact]
        public void RefusedLoginRestartsTheStartLevel()
        {
            // No login answer is queued. After 150 frames m_levels holds a single Start entry, and
            // at least two requests were sent, all of them Login.
            Start();
            Frames(150);

            Assert.Equal(new[] { "Start" }, m_levels);
            Assert.Equal("Start", Application.loadedLevelName);
            Assert.True(PhotonServer.Requests.Count >= 2);
            Assert.All(PhotonServer.Requests, r => Assert.Equal((byte)EType.Login, r.Key));
        }

        [Fact]
        public void ReceptionEventsReachRc()
        {
            Login.Response account = Program.SampleAccount();
            account.m_clanId = 7;
            StartWithServerLogin(account);
            Rc rc = Rc.Instance;

            // A personal chat message from 1002 must be stored under 1002 and mark 1002 as unread.
            Push(new Rc2Cl_ChatMessage((byte)EChatMessageType.CMG_PERSONAL, 1002, "Buddy", "hi", 0, 600, 0, 1002, 0, 3));
            Assert.Equal("hi", Assert.Single(rc.GetChatMessages(1002)).m_strMessage);
            Assert.Contains(1002, rc.NotReadedMessages);

            // Friend 1002 goes offline in place, and the unknown 1003 is appended as the second
            // friend.
            Push(new Rc2Cl_ChangeFriendState(1002, false, true, "Buddy"));
            Push(new Rc2Cl_ChangeFriendState(1003, true, true, "New"));
            Assert.False(rc.Friends[0].online);
            Assert.Equal("New", rc.Friends[1].name);

            // The create event from our own account 1001 starts the group, the added member lands
            // at index 1, and the close event sets Group to null.
            Push(new Rc2Cl_ChangeGroupState(1001, EGroupStateCommand.GS_CREATE, "Sample"));
            Push(new Rc2Cl_ChangeGroupState(1002, EGroupStateCommand.AddMember, "Buddy"));
            Assert.Equal("Buddy", rc.Group.Members[1].name);
            Push(new Rc2Cl_ChangeGroupState(1001, EGroupStateCommand.GS_CLOSE, "Sample"));
            Assert.Null(rc.Group);

            // Item 1 takes 2 as its gun upgrade and 5 as its track upgrade; the other values are
            // not asserted.
            Push(new Rc2Cl_ChangeItemUpgrade(1, 1, 2, 3, 4, 5));
            Assert.Equal(2, rc.Items[0].upgrade_gun.Value);
            Assert.Equal(5, rc.Items[0].upgrade_track.Value);

            Push(new Rc2Cl_QuestionTask("q1", "Ready?"));
            Assert.Equal("q1", Assert.Single(rc.Tasks).m_guid);

            // The pushed tables copy the local vehicle, weapon, bullet and interactor tables and
            // add vehicle 9 with 3 parts to craft. Vehicle 0 keeps its value of 1 from the copy,
            // and vehicle 9 is readable after the update.
            StaticData.Data.ReplicateTables local = StaticDb.Instance.GetReplicationTables();
            StaticData.Data.ReplicateTables tables = new StaticData.Data.ReplicateTables();
            foreach (var it in local.vehicle)
                tables.vehicle.Add(it.Key, it.Value);
            tables.vehicle[9] = new StaticData.vehicle { id = new Sql2Cs.Variant<int>(9), parts_to_craft = new Sql2Cs.Variant<int>(3) };
            tables.weapon = new Dictionary<long, StaticData.weapon>(local.weapon);
            tables.bullet = new Dictionary<long, StaticData.bullet>(local.bullet);
            tables.interactor = new Dictionary<long, StaticData.interactor>(local.interactor);
            Push(new Rc2Cl_UpdateStaticDb("2", tables));
            Assert.Equal(3, StaticDb.Instance.vehicle[9].parts_to_craft.Value);
            Assert.Equal(1, StaticDb.Instance.vehicle[0].parts_to_craft.Value);

            string started = null;
            // OnStartSales must receive the token and vehicle id, and SalesInfo must keep them.
            rc.OnStartSales += (token, vehicleId) => started = token + " " + vehicleId;
            Push(new Rc2Cl_StartSale("sale", 2));
            Assert.Equal("sale 2", started);
            Assert.Equal("sale", rc.SalesInfo.token);
            Assert.Equal(2, rc.SalesInfo.vehicleId);

            // A clan change sets ClanId to 8, clears ClanInfo, and the newest request must be
            // Cl2Rc_GetClanInfo.
            Push(new Rc2Cl_UpdateClanInfo(8));
            Assert.Equal(8, rc.ClanId);
            Assert.Null(rc.ClanInfo);
            Assert.Equal((byte)EType.Cl2Rc_GetClanInfo, PhotonServer.Requests[PhotonServer.Requests.Count - 1].Key);

            // An ItemJump event pushed here must leave the connection state at CONNECT.
            Push(new ItemJump());
            Assert.Equal(ERcConnectState.CONNECT, rc.ConnectState);
        }

        [Fact]
        public void LostConnectionGoesBackToTheStartAndLogsInAgain()
        {
            StartWithServerLogin(Program.SampleAccount());

            // One frame after the timeout drop the client reports DISCONNECT. Ten more frames
            // bring it back through Start to MechAngar, which makes a second connect.
            PhotonServer.DropConnections(StatusCode.TimeoutDisconnect);
            Frames(1);
            Assert.Equal(ERcConnectState.DISCONNECT, RcClient.Instance.ConnectState);

            Frames(10);
            Assert.Equal(new[] { "MechAngar", "Start", "MechAngar" }, m_levels);
            Assert.Equal(2, PhotonServer.Connects.Count);
        }

        [Fact]
        public void RefusedAndUnknownOperationsFail()
        {
            RemoteSettings.Set("AppleReviewMode_v" + Application.version, "true");
            Start();
            Frames(5);
            Rc rc = Rc.Instance;
            List<EOpRet> results = new List<EOpRet>();

            // In review mode GetBundles calls back once with Failed, and a Move request is refused
            // with false.
            rc.GetBundles(delegate(IOperationHandler h, EOpRet ret) { results.Add(ret); });
            Frames(1);

            Assert.Equal(new[] { EOpRet.Failed }, results);
            Assert.False(rc.RequestOperation(EType.Move, new MMO.Client.Unity.Operations.GameRequest.Handler(rc), null));
        }
    }
}
