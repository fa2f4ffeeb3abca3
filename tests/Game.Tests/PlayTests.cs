/*
 * Runs whole battles through the command-line host and checks the scene and the requests
 * afterwards. BattleOutput wraps a fixed setup script around each test's own steps. The script
 * logs in, enters the garage, joins the map and sets up both robots. A test's leading name=value
 * steps go before that script and all its other steps run after it. Later steps go through
 * HostTests.Continue on the same running scene. The tests read Player, ForeignPlayer and the
 * weapon objects, along with HostTests' counts and last-sent requests.
 */
using System.Collections.Generic;
using LevelObjects;
using MMO.Common.Operations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // Playing a battle: our robot (avatar 5, team 1) with a cannon, a sniper rifle and mines, driven and fired
    // from the stick, and another robot (6, team 2) 20 ahead
    public class PlayTests
    {
        /// <summary>
        /// EnterToWorld answer for item 5: weapon 1 in slot 0 (2 loaded, 6 stored), weapon 2 in
        /// slot 1 (1 and 3) and weapon 3 in slot 3 with one loaded bullet.
        /// </summary>
        const string c_equip = "{\"m_itemId\":5,\"m_equip\":{\"0\":{\"m_weaponId\":1,\"m_params\":{\"m_armoredBullets\":2,\"m_storageBullets\":6}},"
            + "\"1\":{\"m_weaponId\":2,\"m_params\":{\"m_armoredBullets\":1,\"m_storageBullets\":3}},\"3\":{\"m_weaponId\":3,\"m_params\":{\"m_armoredBullets\":1}}}}";
        /// <summary>
        /// Login answer for account 1001 with two inventory entries: key 1 holds vehicle 0, and key
        /// 2 holds weapon 3 with count 2 and no vehicle (-1).
        /// </summary>
        const string c_login = "{\"m_eLoginType\":\"LoginType_Base\",\"m_sales\":{},\"m_iAccontId\":1001,\"m_vehicles\":{\"1\":{\"m_vehicleId\":0,\"m_weaponId\":-1,\"m_customItemId\":-1,\"m_count\":1},"
            + "\"2\":{\"m_vehicleId\":-1,\"m_weaponId\":3,\"m_customItemId\":-1,\"m_count\":2}},\"m_friends\":{},\"m_friendsStates\":{}}";

        /// <summary>
        /// The host output is dropped here, so callers check scene state and HostTests' records;
        /// this returns the first Player found in the scene.
        /// </summary>
        static Player Battle(params string[] steps)
        {
            BattleOutput(steps);
            return Object.FindObjectOfType<Player>();
        }

        internal static string BattleOutput(params string[] steps)
        {
            // The first step that ends the options is one without '=' or one starting with '{', so
            // a JSON argument holding '=' still counts as a step. For ("a=1", "call", ...) the
            // index is 1.
            int options = System.Array.FindIndex(steps, s => !s.Contains("=") || s.StartsWith("{"));
            // FindIndex gives -1 when every step is an option, so all of them go before the script
            // and none after.
            if (options < 0)
                options = steps.Length;
            List<string> args = new List<string>(steps).GetRange(0, options);
            // The answers come before the wait for MechAngar. Then the lobby loads, the join event
            // sends the client to Map, and two frames later avatar 5 gets team 1 and move speed
            // 10, while robot 6 is subscribed at z 20 and given team 2.
            args.AddRange(new[] { "answer", "Login", c_login, "answer", "Cl2Rc_GetGameServersList", "{\"m_servers\":{}}", "answer", "GameRequest", "{}",
                "answer", "EnterToWorld", c_equip, "wait", "MechAngar", "call", "Application.LoadLevel", "Lobby", "wait", "Lobby", "frames", "2",
                "event", "Rc2Cl_JoinGame", "{\"m_host\":\"localhost:5056\",\"m_levelName\":\"Map\"}", "wait", "Map", "frames", "2",
                "event", "ItemProperties", "{\"m_itemId\":5,\"m_itemType\":0,\"m_properties\":{\"m_ints\":{\"move_speed\":10,\"team\":1},\"m_strings\":{\"name\":\"Sample\"}}}",
                "event", "ItemSubscribed", "{\"m_itemId\":6,\"m_itemType\":0,\"m_positionZ\":20,\"m_replication\":{}}",
                "event", "ItemProperties", "{\"m_itemId\":6,\"m_itemType\":0,\"m_properties\":{\"m_ints\":{\"move_speed\":10,\"team\":2}}}", "frames", "1" });
            // Test steps start after the final setup frame; with no steps, options is 0 and this
            // range is empty.
            args.AddRange(new List<string>(steps).GetRange(options, steps.Length - options));
            // Whatever HostTests.Run returns for these arguments is what BattleOutput hands back.
            return HostTests.Run(0, args.ToArray());
        }

        [Fact]
        public void RobotAppearsWithItsWeaponsAndTheFirstActive()
        {
            Player player = Battle();

            Assert.Equal(Vector3.zero, player.transform.position);
            // The order follows c_equip's slots 0, 1 and 3, which hold weapons 1, 2 and 3.
            Assert.Equal(new[] { 1, 2, 3 }, new List<Core.Weapon.WeaponController>(player.WeaponControllers).ConvertAll(w => w.Id));
            Assert.Equal(1, player.ActiveWeapon.Id);
            // No test step chose a weapon, so this request comes from the client itself after
            // setup.
            Assert.Equal(1, HostTests.Sent<Cl2Sv_ChangeActiveWeapon.Request>(EType.Cl2Sv_ChangeActiveWeapon).m_weaponId);
            Assert.Equal(Core.Game.Instance.NetGame.Avatar, player.Item);
        }

        [Fact]
        public void StickDrivesTheRobotAndItsRequestsAreSpacedAndADeadRobotStays()
        {
            // The stick is held forward (second value 1) for 50 frames. Jump is then pressed for
            // one frame and released, and the move stick is left where it is.
            Player player = Battle("call", "Joystick.SetValue", "move", "0,1,0,0", "frames", "50", "call", "Joystick.SetValue", "jump", "1,0,0,0", "frames", "1",
                "call", "Joystick.SetValue", "jump", "0,0,0,0");

            // Only a range is checked, not an exact distance.
            Assert.InRange(player.transform.position.z, 5f, 7f);
            // Two or three Move requests over 50 frames of holding means moves are spaced out, not
            // sent every frame.
            Assert.InRange(HostTests.Count(EType.Move), 2, 3);
            Assert.Equal(1, HostTests.Count(EType.LookToPoint));
            Assert.Equal(1, HostTests.Count(EType.Cl2Sv_Jump));
            // Compared to one decimal place.
            Assert.Equal(0.6f, HostTests.Sent<Move.Request>(EType.Move).MovePower, 1);

            // Avatar 5 goes to state 1. After two frames its z is sampled, and it must not change
            // over 20 more frames even though the move stick is still forward.
            HostTests.Continue("event", "ItemChangeState", "{\"m_itemId\":5,\"m_itemType\":0,\"m_iNewState\":1}", "frames", "2");
            float z = player.transform.position.z;
            HostTests.Continue("frames", "20");
            Assert.Equal(z, player.transform.position.z);
        }

        [Fact]
        public void RobotsFollowTheServerSnapToAStalePositionAndTeleport()
        {
            // The server reports robot 6 at x 2, z 20 with m_requestVel 127. Ten frames later the
            // robot is expected past the reported z, between 20.5 and 22.
            Battle("event", "ItemMoved", "{\"m_itemId\":6,\"m_itemType\":0,\"m_position\":{\"x\":2,\"y\":0,\"z\":20},\"m_requestVel\":127}", "frames", "10");
            ForeignPlayer robot = Object.FindObjectOfType<ForeignPlayer>();
            Assert.InRange(robot.transform.position.z, 20.5f, 22f);

            // After 60 more frames with no further update, the robot is expected exactly on the
            // reported position.
            HostTests.Continue("frames", "60");
            Assert.Equal(new Vector3(2, 0, 20), robot.transform.position);

            // Each teleport carries one coordinate. The asserts show the other axes ending at 0:
            // robot 6 at (0,0,-20) although it was at x 2, and avatar 5 at (8,0,0).
            HostTests.Continue("event", "ItemTeleport", "{\"m_itemId\":6,\"m_itemType\":0,\"m_fTargetZ\":-20}",
                "event", "ItemTeleport", "{\"m_itemId\":5,\"m_itemType\":0,\"m_fTargetX\":8}", "frames", "10");
            Assert.Equal(new Vector3(0, 0, -20), robot.transform.position);
            Assert.Equal(new Vector3(8, 0, 0), Object.FindObjectOfType<Player>().transform.position);
        }

        [Fact]
        public void AttackFiresAtTheWeaponsRateReloadsWhenEmptyAndStopsWhenReleased()
        {
            // The TryAttack answer leaves one bullet in the clip and 6 in m_storateBulletsCount;
            // the trigger is held for 30 frames and then released.
            Player player = Battle("answer", "TryAttack", "{\"m_bSuccess\":true,\"m_bulletsCount\":1,\"m_storateBulletsCount\":6}",
                "call", "Joystick.SetValue", "attack", "1,0,0,0", "frames", "30", "call", "Joystick.SetValue", "attack", "0,0,0,0", "frames", "1");
            MMO.Client.Unity.Weapon.BaseWeapon cannon = player.ActiveWeapon.BaseWeapon;
            // Thirty frames of holding give a single shot, and the clip shows the answer's count
            // of 1.
            Assert.Equal(1, HostTests.Count(EType.TryAttack));
            Assert.Equal(1, cannon.CurrBulletsCount);

            // This answer empties the clip; holding for 60 frames sends just one more TryAttack,
            // and the cannon then enters Reload.
            HostTests.Continue("answer", "TryAttack", "{\"m_bSuccess\":true,\"m_bulletsCount\":0,\"m_storateBulletsCount\":6}",
                "call", "Joystick.SetValue", "attack", "1,0,0,0", "frames", "60", "call", "Joystick.SetValue", "attack", "0,0,0,0");
            Assert.Equal(2, HostTests.Count(EType.TryAttack));
            Assert.Equal(EWeaponState.Reload, cannon.State);
            // States sent over both holds, in order: fire, idle on release, fire, reload once
            // empty, then idle, while the local state is still Reload.
            Assert.Equal(new[] { EWeaponState.Fire, EWeaponState.Idle, EWeaponState.Fire, EWeaponState.Reload, EWeaponState.Idle },
                HostTests.AllSent<Cl2Sv_ChangeWeaponState.Request>(EType.Cl2Sv_ChangeWeaponState).ConvertAll(r => (EWeaponState)r.m_state));

            // After 160 frames the reload is finished and the clip is back to 6.
            HostTests.Continue("frames", "160");
            Assert.Equal(EWeaponState.Idle, cannon.State);
            Assert.Equal(6, cannon.CurrBulletsCount);

            // The weapon addressed as m_weapons[3] becomes active and fires once; the requests
            // show it is weapon 3.
            HostTests.Continue("call", "Player.SetActiveWeapon", "@WeaponController[m_weapons[3]]", "call", "WeaponController[m_weapons[3]].OneShoot", "frames", "1");
            Assert.Equal(3, HostTests.Sent<Cl2Sv_ChangeActiveWeapon.Request>(EType.Cl2Sv_ChangeActiveWeapon).m_weaponId);
            // Firing weapon 3 also sends a consume request for it, besides its TryAttack.
            Assert.Equal(3, HostTests.Sent<Cl2Rc_ConsumeWeapon.Request>(EType.Cl2Rc_ConsumeWeapon).m_weaponId);
            TryAttack.Request mine = HostTests.Sent<TryAttack.Request>(EType.TryAttack);
            // The mine's spawn point is where the robot stands, at the origin.
            Assert.Equal(Vector3.zero, new Vector3(mine.m_fSpawnPosX, mine.m_fSpawnPosY, mine.m_fSpawnPosZ));
        }

        [Fact]
        public void SniperLocksOnARobotInViewAndLosesItOutOfViewAndZooms()
        {
            // The weapon addressed as m_weapons[2] is made active while robot 6 sits 20 ahead, and
            // 30 frames pass.
            Player player = Battle("call", "Player.SetActiveWeapon", "@WeaponController[m_weapons[2]]", "frames", "30");
            Core.Weapon.TargeringModule lockOn = player.ActiveWeapon.TargeringModule;
            // After 30 frames the lock-on is partway done, between 0.2 and 0.4.
            Assert.InRange(lockOn.GetProgress(), 0.2f, 0.4f);

            // Moving robot 6 to x 30 drops the lock-on to 0, and sniper mode sets the camera's
            // field of view to 20.
            HostTests.Continue("event", "ItemMoved", "{\"m_itemId\":6,\"m_itemType\":0,\"m_position\":{\"x\":30,\"y\":0,\"z\":20}}", "frames", "10",
                "call", "Camera3d.SetSniperMode", "True");
            Assert.Equal(0f, lockOn.GetProgress());
            Assert.Equal(20f, player.Camera3d.Camera.fieldOfView);
        }
    }
}
