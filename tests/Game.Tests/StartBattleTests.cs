/*
 * Drives the hub's start button through HostTests.Run step scripts, once with the group flow and
 * once in review mode, and checks the results. For the group flow it checks the group actions the
 * client sent. For review mode it checks the local player's position and weapon, and the printed
 * game state. GroupActions turns every sent Cl2Rc_GroupAction request into its EGroupAction, so
 * the sent sequence can be compared as a whole.
 */
using System.Collections.Generic;
using LevelObjects;
using MMO.Common.Operations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The hub's start button: alone, in a group, and the local battle of the review mode
    public class StartBattleTests
    {
        /// <summary>
        /// Keeps the order in which AllSent lists the requests, so the assertion checks both which
        /// actions were sent and their order.
        /// </summary>
        static List<EGroupAction> GroupActions()
        {
            return HostTests.AllSent<Cl2Rc_GroupAction.Request>(EType.Cl2Rc_GroupAction).ConvertAll(r => (EGroupAction)r.m_action);
        }

        [Fact]
        public void AloneStartLoadsTheLobbyInAGroupReadyIsSentAndTheLeadersStartRuns()
        {
            // Alone, one start press must be enough to load Lobby; nothing else is asserted for
            // this run.
            HostTests.Run(0, "--server", "wait", "MechAngar", "call", "SelectCharacterScreen.OnPressStartBtn", "wait", "Lobby");

            // The events put account 1001 in a group with member 2 (Bob) and then change member
            // 2's state twice, with a start press before each change. The assertion allows exactly
            // one ACTION_RUN after the ready, so one of those two presses must send no group
            // action.
            HostTests.Run(0, "--server", "wait", "MechAngar", "event", "Rc2Cl_ChangeGroupState", "{\"m_accId\":1001,\"m_state\":0,\"m_name\":\"Sample\"}",
                "event", "Rc2Cl_ChangeGroupState", "{\"m_accId\":2,\"m_state\":4,\"m_name\":\"Bob\"}", "frames", "1", "call", "SelectCharacterScreen.OnPressStartReady",
                "call", "SelectCharacterScreen.OnPressStartBtn", "event", "Rc2Cl_ChangeGroupState", "{\"m_accId\":2,\"m_state\":7}", "frames", "1",
                "call", "SelectCharacterScreen.OnPressStartBtn", "event", "Rc2Cl_ChangeGroupState", "{\"m_accId\":2,\"m_state\":6}", "wait", "Lobby");
            Assert.Equal(new[] { EGroupAction.ACTION_READY, EGroupAction.ACTION_RUN }, GroupActions());
        }

        [Fact]
        public void ReviewModeStartsTheLocalBattleWhereTheRobotDrivesAndFires()
        {
            // The review-mode setting is passed as a script argument. The joystick pushes forward
            // for 30 frames, is released, and then holds attack for 5 frames before the game state
            // is printed.
            string output = HostTests.Run(0, "AppleReviewMode_v1.0=true", "--frames", "100", "wait", "MechAngar", "call", "SelectCharacterScreen.OnPressStartBtn", "wait", "Map", "frames", "3",
                "call", "Joystick.SetValue", "move", "0,1,0,0", "frames", "30", "call", "Joystick.SetValue", "move", "0,0,0,0",
                "call", "Joystick.SetValue", "attack", "1,0,0,0", "frames", "5", "print", "game");
            Player player = Object.FindObjectOfType<Player>();

            // The window for z only holds if the 30 frames of forward input moved the robot far
            // enough and the release stopped it.
            Assert.InRange(player.transform.position.z, 31f, 40f);
            Assert.True(player.ActiveWeapon.IsInFire);
            Assert.Contains("(active): Idle, firing", output);
        }
    }
}
