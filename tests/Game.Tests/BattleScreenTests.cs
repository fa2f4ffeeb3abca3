/*
 * Drives the battle screen through step lists and checks what it shows and sends. Each test starts
 * a battle with PlayTests.BattleOutput, wrapped by Battle. The steps are server events given as a
 * name and a JSON payload, along with "frames", "print", "call" and "wait" steps. Tests then read
 * the printed text, or find scene objects and compare their fields. HostTests.Continue adds steps
 * after a battle, and later asserts read objects found before it. Tiles and Elements turn minimap
 * and radar children into sorted name lists, so the expected arrays don't depend on child order.
 */
using System.Collections.Generic;
using LevelObjects;
using MMO.Common.Operations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The battle screen of the Map level over the battle of PlayTests (our robot 5 "Sample", team 1)
    public class BattleScreenTests
    {
        /// <summary>
        /// The step list goes to PlayTests.BattleOutput unchanged and its text is returned; tests
        /// that check scene objects ignore that text.
        /// </summary>
        static string Battle(params string[] steps)
        {
            return PlayTests.BattleOutput(steps);
        }

        [Fact]
        public void RulesEventsSetTheTimerAndTheScores()
        {
            // Event 0 of scene object 0 carries the timer and event 1 the two scores; a timer of
            // 95 seconds prints as 1:35, one minute and 35 seconds.
            string output = Battle("event", "SceneObjectEvent", "{\"m_id\":0,\"m_eventId\":0,\"m_params\":{\"m_ints\":{\"timer\":95}}}",
                "event", "SceneObjectEvent", "{\"m_id\":0,\"m_eventId\":1,\"m_params\":{\"m_ints\":{\"score1\":3,\"score2\":5}}}", "frames", "2", "print", "BattleUi");

            Assert.Contains("m_roundTime: 1:35", output);
            Assert.Contains("m_myScore: 3", output);
            Assert.Contains("m_enamyScore: 5", output);

            // the last ten seconds
            Assert.Contains("m_roundTime: 8", HostTests.Continue("event", "SceneObjectEvent", "{\"m_id\":0,\"m_eventId\":0,\"m_params\":{\"m_ints\":{\"timer\":8}}}", "frames", "1", "print", "BattleUi"));
            // the hidden timer shown first with them
            Assert.Contains("m_roundTime: 8", Battle("event", "SceneObjectEvent", "{\"m_id\":0,\"m_eventId\":0,\"m_params\":{\"m_ints\":{\"timer\":8}}}", "frames", "1", "print", "BattleUi"));
        }

        [Fact]
        public void DominationPointsShowTheirCaptureAndOwnerAndAnArrowOffScreen()
        {
            // Object 5 is replicated half captured (0.5) by team 2, so the bar is expected in the
            // enemy colour.
            Battle("Rules=Domination", "event", "SceneObjectReplication", "{\"m_id\":5,\"m_properties\":{\"m_floats\":{\"captureProgress\":0.5},\"m_ints\":{\"captureTeam\":2}}}", "frames", "2");
            // Only the view whose UiMode is false is taken, since FindObjectsOfType can find more
            // than one DominationPointView.
            UI.Battle.DominationPointView view = System.Array.Find(Object.FindObjectsOfType<UI.Battle.DominationPointView>(), v => !v.UiMode);

            Assert.Equal(0.5f, view.m_progress.fillAmount);
            Assert.Equal(view.m_enamyColor, view.m_progress.color);
            Assert.True(view.m_arrow.gameObject.activeSelf);

            // Once the point's teamId is 1, the bar must read full (1) rather than the 0.5
            // progress set before.
            HostTests.Continue("event", "SceneObjectReplication", "{\"m_id\":5,\"m_properties\":{\"m_ints\":{\"teamId\":1}}}", "frames", "1");
            Assert.Equal(1f, view.m_progress.fillAmount);
        }

        [Fact]
        public void DestroyBaseShowsOurBaseAndTheEnemysHitPoints()
        {
            // The expected fills are hp over hpMax: object 6 at 50/100 gives 0.5 and object 7 at
            // 20/100 gives 0.2.
            Battle("Rules=DestroyBase", "event", "SceneObjectReplication", "{\"m_id\":6,\"m_properties\":{\"m_ints\":{\"hp\":50,\"hpMax\":100}}}",
                "event", "SceneObjectReplication", "{\"m_id\":7,\"m_properties\":{\"m_ints\":{\"hp\":20,\"hpMax\":100}}}", "frames", "2");
            // The cast holds only because the Rules=DestroyBase step chose these rules.
            Rules.DestroyBase rules = (Rules.DestroyBase)Core.Game.Instance.Rules;

            Assert.Equal(0.5f, rules.m_blueFlagHpView.fillAmount);
            Assert.Equal(0.2f, rules.m_redFlagHpView.fillAmount);
        }

        [Fact]
        public void HudButtonsReloadToggleViewSetTheStickAndDriveTheWeapons()
        {
            // The HUD presses run in one list, with the print of slot 0 before the reload; the
            // asserts below check each press's effect in the same order.
            string output = Battle("print", "LocalPlayerWeaponSlot[Slot0]", "call", "BattleUi.OnPressReload", "call", "BattleUi.OnChangeViewBtn",
                "call", "BattleUi.OnHoldSprintBtn", "call", "BattleUi.OnPressShowMap", "call", "BattleUi.OnPressAutoAttack",
                "call", "LocalPlayerWeaponSlot[Slot1].OnActivate", "call", "LocalPlayerWeaponSlot[Slot1].DropWeapon", "frames", "1");
            Player player = Object.FindObjectOfType<Player>();

            Assert.Contains("m_bulletsCount: 2/6", output);
            // AllSent(...)[0] is the first ChangeWeaponState request sent, and it must carry the
            // Reload state.
            Assert.Equal((byte)EWeaponState.Reload, HostTests.AllSent<Cl2Sv_ChangeWeaponState.Request>(EType.Cl2Sv_ChangeWeaponState)[0].m_state);
            Assert.True(player.FPSCamMode);
            Assert.Equal(1f, Utils.Joystick.Joystick.GetValue("sprint").x);
            UI.Battle.BattleUi ui = Object.FindObjectOfType<UI.Battle.BattleUi>();
            Assert.True(ui.m_map.gameObject.activeSelf);
            // Auto attack is read back from the game's PlayerPrefs key: 1 after the press, against
            // a default of 0.
            Assert.Equal(1, PlayerPrefs.GetInt(Core.GameSettings.PlayerPrefs_AutoAttack, 0));
            // Activating slot 1 must make weapon id 2 active, and the drop request must name slot
            // 1.
            Assert.Equal(2, player.ActiveWeapon.Id);
            Assert.Equal(1, HostTests.Sent<Cl2Sv_DropWeapon.Request>(EType.Cl2Sv_DropWeapon).m_slotId);
        }

        [Fact]
        public void DamageKillsAndTheTeamListShow()
        {
            // Four events arrive in one run: damage 40 with its rewards, Bob's kill of Sample, a
            // new name and kill count for item 5, and a state change of item 5. The screens are
            // printed afterwards, and the team list is opened before its own print.
            string output = Battle("event", "Sv2Cl_DamageInfo", "{\"casterItemId\":5,\"damage\":40,\"rewardXp\":1,\"rewardGold\":3}",
                "event", "SceneObjectEvent", "{\"m_id\":0,\"m_params\":{\"m_strings\":{\"killer\":\"Bob\",\"target\":\"Sample\"},\"m_ints\":{\"weapon\":1}}}",
                "event", "ItemPropertiesChanged", "{\"m_itemId\":5,\"m_itemType\":0,\"m_newValues\":{\"m_ints\":{\"kills\":2},\"m_strings\":{\"name\":\"Ann\"}}}",
                "event", "ItemChangeState", "{\"m_itemId\":5,\"m_itemType\":0,\"m_iNewState\":1}",
                "frames", "2", "print", "BattleUi", "print", "KillList", "print", "RespTimeDlg", "call", "BattleUi.OnShowCommandsInfoDlg", "frames", "1", "print", "TeamListDlg");

            Assert.Contains("m_damage: 40", output);
            Assert.Contains("m_text: 5", output);
            // The reward line joins the damage event's rewardXp 1 and rewardGold 3.
            Assert.Contains("m_text: +1 xp, +3 gold", output);
            Assert.Contains("m_caster: Bob", output);
            Assert.Contains("m_target: Sample", output);
            Assert.Contains("m_name: Ann", output);
            Assert.Contains("m_kills: 2", output);
            // a row a robot
            Assert.Equal(2, Object.FindObjectOfType<UI.TeamListDlg>().GetComponentsInChildren<UI.InGameTeamListElement>().Length);
            // the xp popup fades away
            Assert.DoesNotContain("+1 xp", HostTests.Continue("frames", "160", "print", "XpInfoView"));
        }

        [Fact]
        public void GameEndShowsTheResultsAndLeavingShowsAReadyAdAndGoesToTheGarage()
        {
            // Shown is static, so it is reset here, because the assert below expects exactly one
            // ad from this test.
            Utils.ADS.VideoAdNetwork.Shown = 0;
            // The results hold only account 5, so the dialog has a single TeamListElement showing
            // Sample and 30 gold.
            string output = Battle("event", "GameEnd", "{\"m_winnerTeamId\":1,\"m_results\":[{\"m_accountId\":5,\"m_kills\":4,\"m_golds\":30}]}",
                "frames", "2", "print", "GameFinalDlg");
            Assert.Contains("m_name: Sample", output);
            Assert.Contains("m_golds: 30", output);
            Assert.Single(Object.FindObjectOfType<UI.Battle.GameFinalDlg>().GetComponentsInChildren<UI.Battle.TeamListElement>());

            // Ready is 1 only around the exit and goes back to 0 in finally, so a failing step
            // doesn't leave a ready ad for later tests.
            Utils.ADS.VideoAdNetwork.Ready = 1;
            try
            {
                HostTests.Continue("call", "GameFinalDlg.OnExit", "wait", "MechAngar");
            }
            finally
            {
                Utils.ADS.VideoAdNetwork.Ready = 0;
            }
            Assert.True(Object.FindObjectOfType<UI.Battle.GameFinalDlg>() == null);
            Assert.Equal(1, Utils.ADS.VideoAdNetwork.Shown);
            Assert.Null(Core.Game.Instance.NetGame);

            // A fresh battle checks the other way out, the battle menu's exit, which waits for the
            // Start level.
            Battle("call", "BattleUi.OnShowBattleMenu", "call", "BattleMenuDlg.OnPressExitGame", "wait", "Start");
        }

        [Fact]
        public void PickUpShowsTheDroppedWeaponAndInReviewModeItBecomesTheRobots()
        {
            // This test builds its own run with HostTests.Run: the AppleReviewMode_v1.0 setting
            // set to true, a local game, Game.Init with a localhost server, and the Map level. The
            // trigger call with @Player then gives the player a pick-up bonus.
            HostTests.Run(0, "AppleReviewMode_v1.0=true", "wait", "MechAngar", "call", "NetSettings.set_IsLocalGame", "True",
                "call", "Game.Init", "{\"ServerAddress\":\"localhost\"}", "call", "Application.LoadLevel", "Map", "wait", "Map", "frames", "3",
                "call", "LevelObjects.Weapon.OnTriggerEnter", "@Player", "frames", "1");
            Player player = Object.FindObjectOfType<Player>();
            // Assert.Single fails unless exactly one bonus is active, and it returns that bonus
            // for the checks below.
            LevelObjects.Weapon bonus = Assert.Single(player.ActivePickUpBonuses);
            Assert.True(Object.FindObjectOfType<UI.ActivePickUpView>().m_slots[0].gameObject.activeSelf);

            // The pick-up is pressed on slot 0 before the player leaves the trigger, so leaving
            // must not undo it.
            HostTests.Continue("call", "ActivePickUpViewSlot[m_slots[0]].OnPressPickUp", "frames", "2", "call", "LevelObjects.Weapon.OnTriggerExit", "@Player", "frames", "1");
            // The bonus record's id must now be among the ids of the player's weapon controllers,
            // while the bonus list and slot 0 are cleared.
            Assert.Contains(bonus.Record.id.Value, new List<Core.Weapon.WeaponController>(player.WeaponControllers).ConvertAll(w => w.Id));
            Assert.Empty(player.ActivePickUpBonuses);
            Assert.False(Object.FindObjectOfType<UI.ActivePickUpView>().m_slots[0].gameObject.activeSelf);
        }

        [Fact]
        public void RadarShowsNearRobotsApartDropsThoseThatLeaveAndTheSafeZone()
        {
            // Item 7 arrives at x 30 on team 1; after 20 frames the radar must hold two friend
            // elements and one enemy element.
            Battle("event", "ItemSubscribed", "{\"m_itemId\":7,\"m_itemType\":0,\"m_positionX\":30,\"m_replication\":{}}",
                "event", "ItemProperties", "{\"m_itemId\":7,\"m_itemType\":0,\"m_properties\":{\"m_ints\":{\"team\":1}}}", "frames", "20");
            UI.MiniMap.RadarView radar = Object.FindObjectOfType<UI.MiniMap.RadarView>();
            Assert.Equal(new[] { "m_friendPref(Clone)", "m_friendPref(Clone)", "m_enamyPref(Clone)" }, Elements(radar));
            UI.MiniMap.View map = Object.FindObjectOfType<UI.MiniMap.View>();
            // Tiles counts only active tiles of the first layer, in descending name order, so
            // repeated names appear together.
            Assert.Equal(new[] { "m_arPrefabs[3](Clone)", "m_arPrefabs[2](Clone)", "m_arPrefabs[2](Clone)", "m_arPrefabs[0](Clone)" }, Tiles(map));

            // Moving item 6 to z 500 drops the enemy element from the radar; object 4 sets the
            // zone radii that the last asserts check.
            HostTests.Continue("event", "ItemTeleport", "{\"m_itemId\":6,\"m_itemType\":0,\"m_fTargetZ\":500}",
                "event", "SceneObjectReplication", "{\"m_id\":4,\"m_properties\":{\"m_floats\":{\"targetRadius\":50,\"radius\":80}}}", "frames", "20");
            Assert.Equal(new[] { "m_friendPref(Clone)", "m_friendPref(Clone)" }, Elements(radar));
            // Unsubscribing item 7 must remove exactly one m_arPrefabs[2] tile.
            HostTests.Continue("event", "ItemUnsubscribed", "{\"m_itemId\":7,\"m_itemType\":0}", "frames", "2");
            Assert.Equal(new[] { "m_arPrefabs[3](Clone)", "m_arPrefabs[2](Clone)", "m_arPrefabs[0](Clone)" }, Tiles(map));
            // the map turns for our new team without the tile that left
            Assert.DoesNotContain("[Exception]", HostTests.Continue("event", "ItemPropertiesChanged", "{\"m_itemId\":5,\"m_itemType\":0,\"m_newValues\":{\"m_ints\":{\"team\":2}}}", "frames", "1"));
            UI.Radar zone = Object.FindObjectOfType<UI.Radar>();
            // Both zone sizes are their radius times the same 2.48: 50 × 2.48 = 124 and 80 × 2.48
            // = 198.4, checked to 3 decimal places.
            Assert.Equal(124f, zone.m_safeZone.sizeDelta.x, 3);
            Assert.Equal(198.4f, zone.m_deathZone.sizeDelta.x, 3);
        }

        [Fact]
        public void LabelsShowNameTeamAndEmojisRecolourOnOurTeamChangeAndSendingAnEmojiLocksItsButton()
        {
            Battle("event", "ItemPropertiesChanged", "{\"m_itemId\":6,\"m_itemType\":0,\"m_newValues\":{\"m_strings\":{\"name\":\"Bob\"}}}", "frames", "1");
            // Bob's label is the one anchored to the ForeignPlayer's transform, and its emoji
            // cloud starts hidden.
            UI.ObjectLable bob = System.Array.Find(Object.FindObjectsOfType<UI.ObjectLable>(), l => l.Anchore == Object.FindObjectOfType<ForeignPlayer>().transform);
            Assert.False(bob.m_emojiCloud.gameObject.activeSelf);

            // The server shows a smile on item 6. Our dialog is then opened, its item clicked, and
            // the open button pressed again.
            HostTests.Continue("event", "Sv2Cl_ShowEmoji", "{\"m_itemId\":6,\"m_emoji\":\"smile\"}", "frames", "2",
                "call", "EmojiDlg.OnPressOpenDlg", "call", "EmojiItemView[m_dialogView].OnClick", "call", "EmojiDlg.OnPressOpenDlg");
            Assert.Equal("Bob", bob.m_name.text);
            Assert.True(bob.IsEnemy);
            Assert.True(bob.m_emojiCloud.gameObject.activeSelf);
            // The cloud must show the sprite of Factory's first emoji, and the request sent must
            // name "smile".
            Assert.Equal(Factory.Instance.m_emojis[0].m_sprite, bob.m_emojiView.sprite);
            Assert.Equal("smile", HostTests.Sent<Cl2Sv_SendEmojiMessage.Request>(EType.Cl2Sv_SendEmojiMessage).m_emoji);
            UI.EmojiDlg emojis = Object.FindObjectOfType<UI.EmojiDlg>();
            // The press right after sending leaves the dialog closed; after 210 more frames the
            // same press opens it.
            Assert.False(emojis.m_dialogView.gameObject.activeSelf);

            // Our robot moving to team 2 must make Bob no longer an enemy.
            HostTests.Continue("frames", "210", "call", "EmojiDlg.OnPressOpenDlg",
                "event", "ItemPropertiesChanged", "{\"m_itemId\":5,\"m_itemType\":0,\"m_newValues\":{\"m_ints\":{\"team\":2}}}", "frames", "1");
            Assert.True(emojis.m_dialogView.gameObject.activeSelf);
            Assert.False(bob.IsEnemy);
        }

        [Fact]
        public void GuidedMissilesLockOnTheEnemyInFrontOnItsLabelAndLoseItDead()
        {
            // Item 5 gets weapon 4 in slot 1 with m_armoredBullets 2, and slot 1 is then
            // activated; 20 frames later the lock is under way.
            Battle("event", "ItemChangeWeaponInSlot", "{\"m_itemId\":5,\"m_slot\":1,\"m_value\":{\"m_weaponId\":4,\"m_params\":{\"m_armoredBullets\":2}}}",
                "frames", "1", "call", "LocalPlayerWeaponSlot[Slot1].OnActivate", "frames", "20");
            ForeignPlayer enemy = Object.FindObjectOfType<ForeignPlayer>();
            Core.Weapon.TargeringModule missile = Core.Game.Instance.Rules.LocalPlayer.ActiveWeapon.TargeringModule;

            Assert.True(enemy.Lable.m_targetMask.gameObject.activeSelf);
            // Mid lock the ring's scale lies between 1.1 and 1.9, and the module gives no target
            // yet.
            Assert.InRange(enemy.Lable.m_targetLock.transform.localScale.x, 1.1f, 1.9f);
            Assert.Null(missile.GetTarget());

            HostTests.Continue("frames", "60");
            // After 60 more frames the scale has reached 1 and the enemy is the target.
            Assert.Equal(1f, enemy.Lable.m_targetLock.transform.localScale.x);
            Assert.Equal(enemy, missile.GetTarget());

            // State 1 on item 6 must, within 10 frames, hide the target mask and clear the target.
            HostTests.Continue("event", "ItemChangeState", "{\"m_itemId\":6,\"m_itemType\":0,\"m_iNewState\":1}", "frames", "10");
            Assert.False(enemy.Lable.m_targetMask.gameObject.activeSelf);
            Assert.Null(missile.GetTarget());
        }

        /// <summary>
        /// Only the active children of layer 0 count; the list is sorted and then reversed, giving
        /// descending order under the default string comparer.
        /// </summary>
        static List<string> Tiles(UI.MiniMap.View map)
        {
            List<string> names = new List<string>();
            for (int i = 0; i < map.m_layers[0].childCount; i++)
                if (map.m_layers[0].GetChild(i).gameObject.activeSelf)
                    names.Add(map.m_layers[0].GetChild(i).name);
            names.Sort();
            names.Reverse();
            return names;
        }

        /// <summary>
        /// Unlike Tiles, every child of the elements root counts, active or not.
        /// </summary>
        static List<string> Elements(UI.MiniMap.RadarView radar)
        {
            List<string> names = new List<string>();
            for (int i = 0; i < radar.m_elementsRoot.childCount; i++)
                names.Add(radar.m_elementsRoot.GetChild(i).name);
            names.Sort();
            names.Reverse();
            return names;
        }
    }
}
