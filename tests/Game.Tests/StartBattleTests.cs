using System.Collections.Generic;
using ExitGames.Client.Photon;
using LevelObjects;
using MMO.Common.Operations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The hub's start button: alone, in a group, and the local battle of the review mode
    public class StartBattleTests
    {
        static List<EGroupAction> GroupActions()
        {
            return PhotonServer.Requests.FindAll(x => x.Key == (byte)EType.Cl2Rc_GroupAction)
                .ConvertAll(r => (EGroupAction)((Cl2Rc_GroupAction.Request)OperationData.From(typeof(Cl2Rc_GroupAction.Request), r.Value)).m_action);
        }

        [Fact]
        public void AloneStartLoadsTheLobbyInAGroupReadyIsSentAndTheLeadersStartRuns()
        {
            HostTests.Run(0, "--server", "wait", "MechAngar", "call", "SelectCharacterScreen.OnPressStartBtn", "wait", "Lobby");

            HostTests.Run(0, "--server", "wait", "MechAngar", "event", "Rc2Cl_ChangeGroupState", "{\"m_accId\":1001,\"m_state\":0,\"m_name\":\"Sample\"}",
                "event", "Rc2Cl_ChangeGroupState", "{\"m_accId\":2,\"m_state\":4,\"m_name\":\"Bob\"}", "frames", "1", "call", "SelectCharacterScreen.OnPressStartReady",
                "call", "SelectCharacterScreen.OnPressStartBtn", "event", "Rc2Cl_ChangeGroupState", "{\"m_accId\":2,\"m_state\":7}", "frames", "1",
                "call", "SelectCharacterScreen.OnPressStartBtn", "event", "Rc2Cl_ChangeGroupState", "{\"m_accId\":2,\"m_state\":6}", "wait", "Lobby");
            Assert.Equal(new[] { EGroupAction.ACTION_READY, EGroupAction.ACTION_RUN }, GroupActions());
        }

        [Fact]
        public void ReviewModeStartsTheLocalBattleWhereTheRobotDrivesPicksUpAndFires()
        {
            HostTests.Run(0, "AppleReviewMode_v1.0=true", "--frames", "100", "wait", "MechAngar", "call", "SelectCharacterScreen.OnPressStartBtn", "wait", "Map", "frames", "3",
                "call", "Joystick.SetValue", "move", "0,1,0,0", "frames", "30", "call", "Joystick.SetValue", "move", "0,0,0,0",
                "call", "LevelObjects.Weapon.OnTriggerEnter", "@Player", "frames", "1");
            Player player = Object.FindObjectOfType<Player>();
            int bonus = Assert.Single(player.ActivePickUpBonuses).Record.id.Value;
            string output = HostTests.Continue("call", "ActivePickUpViewSlot[m_slots[0]].OnPressPickUp", "frames", "2", "call", "Joystick.SetValue", "attack", "1,0,0,0", "frames", "5", "print", "game");

            Assert.InRange(player.transform.position.z, 31f, 40f);
            Assert.Contains(bonus, new List<Core.Weapon.WeaponController>(player.WeaponControllers).ConvertAll(w => w.Id));
            Assert.True(player.ActiveWeapon.IsInFire);
            Assert.Contains("(active): Idle, firing", output);
        }
    }
}
