/*
 * Drives the garage's arsenal, weapon upgrades, box slots, top players and rewards through
 * HostTests step scripts, then inspects the Unity UI objects and Rc. Each "answer" step pairs a
 * request type with a JSON reply, and the scripts queue these before the presses that send the
 * requests. Garage prefixes "--server" to a script. Boxes builds the box-state JSON that several
 * replies embed. c_login replaces the login reply for the weapon-upgrade test. Continue carries on
 * after an earlier run, so UI objects found before it are checked again after it, and Sent and
 * Count read back the requests the client sent.
 */
using System.Collections.Generic;
using MMO.Client.Unity.Reseption;
using MMO.Common.Operations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    // The garage's upgrades, boxes, top players and rewards, from the example's command line over the
    // stand-in server's sample account (Sample 1001: 500 gold, 40 money, the vehicle item 1)
    public class UpgradeBoxTests
    {
        // an account with the cannon (weapon 1, item 2) in its AUTO1 slot
        const string c_login = "{\"m_eLoginType\":\"LoginType_Base\",\"m_sales\":{},\"m_iAccontId\":7,\"m_iGolds\":1000,\"m_iMoney\":20,\"m_vehicles\":{\"1\":{\"m_vehicleId\":0,\"m_weaponId\":-1,\"m_customItemId\":-1,\"m_count\":1},\"2\":{\"m_vehicleId\":-1,\"m_weaponId\":1,\"m_customItemId\":-1,\"m_count\":1}},\"m_equip\":{\"0\":2},\"m_friends\":{},\"m_friendsStates\":{}}";

        /// <summary>
        /// For example, Garage("wait", "MechAngar") runs HostTests.Run(0, "--server", "wait",
        /// "MechAngar").
        /// </summary>
        static string Garage(params string[] steps)
        {
            List<string> args = new List<string> { "--server" };
            args.AddRange(steps);
            return HostTests.Run(0, args.ToArray());
        }

        /// <summary>
        /// Slots three and four are always empty (-1). The opening index and time are copied in
        /// unchanged. For example, Boxes("1", "-1", -1, 0) yields
        /// {"m_boxId1":1,"m_boxId2":-1,"m_boxId3":-1,"m_boxId4":-1,"m_openingIndex":-1,"m_timeToEndOpening":0}.
        /// </summary>
        static string Boxes(string box1, string box2, int opening, int timeToEnd)
        {
            return "{\"m_boxId1\":" + box1 + ",\"m_boxId2\":" + box2 + ",\"m_boxId3\":-1,\"m_boxId4\":-1,\"m_openingIndex\":" + opening + ",\"m_timeToEndOpening\":" + timeToEnd + "}";
        }

        [Fact]
        public void ArsenalPreviewsABranchStartsItsUpgradeAndFinishesItForMoney()
        {
            // The upgrade replies are queued first. The script opens the arsenal, selects the
            // cannon and prints its preview, then starts the upgrade and prints the info view.
            string output = Garage("wait", "MechAngar", "answer", "Cl2Rc_TryStartUpgrade", "{\"m_upgradeLevel\":1,\"m_itemId\":1,\"m_upgradeType\":1,\"m_golds\":0}",
                "answer", "Cl2Rc_TryEndUpgrade", "{\"m_money\":30}", "call", "SelectCharacterScreen.OnPressArsenal", "frames", "2",
                "call", "ArsenalView.OnPressSelectCannon", "print", "ArsenalView", "call", "UpgradeInfoView.PressStartUpgrade", "frames", "2", "print", "UpgradeInfoView");

            // The preview shows the current damage together with the gain that the next level
            // adds.
            Assert.Contains("m_rpDamageValue: 44" + System.Environment.NewLine + "  m_rpDamageValueAdd: +4", output);
            Assert.Contains("m_startPrice: 500", output);
            Assert.Equal(1, HostTests.Sent<Cl2Rc_TryStartUpgrade.Request>(EType.Cl2Rc_TryStartUpgrade).m_upgrateType);
            Assert.Contains("m_time: 10:00", output);

            // Finishing early must send the end request with m_useMoney and set Money to the 30
            // from the reply.
            output = HostTests.Continue("call", "UpgradeInfoView.PressEndUpgrade", "frames", "30", "print", "UpgradeInfoView");

            Cl2Rc_TryEndUpgrade.Request end = HostTests.Sent<Cl2Rc_TryEndUpgrade.Request>(EType.Cl2Rc_TryEndUpgrade);
            Assert.True(end.m_useMoney);
            Assert.Equal(1, end.m_itemId);
            Assert.Null(Rc.Instance.ActiveUpgrade);
            Assert.Equal(1, Rc.Instance.FindItem(1).upgrade_gun.Value);
            Assert.Equal(30, Rc.Instance.Money);
            // With level 1 done, the next level's start price doubles from 500 to 1000, and the
            // cannon selector shows 1/5.
            Assert.Contains("m_startPrice: 1000", output);
            UI.Arsenal.UpgradeSelectView cannon = System.Array.Find(Object.FindObjectOfType<UI.Arsenal.ArsenalView>().m_arUpgradesView, v => v.m_eType == StaticData.Upgrades.EUpgradeType.Cannon);
            Assert.Equal("1/5", cannon.m_levelsCount.text);
            Assert.True(cannon.m_selection.gameObject.activeSelf);
        }

        [Fact]
        public void ArsenalUpgradeUnderWayKeepsItsLevelsPriceAndEndsByItsTimer()
        {
            Garage("wait", "MechAngar", "answer", "Cl2Rc_TryStartUpgrade", "{\"m_upgradeLevel\":1,\"m_itemId\":1,\"m_upgradeType\":0,\"m_upgradeTimeSec\":598}",
                "answer", "Cl2Rc_TryEndUpgrade", "{\"m_money\":40}", "call", "SelectCharacterScreen.OnPressArsenal", "frames", "2",
                "call", "UpgradeInfoView.PressStartUpgrade", "frames", "1", "call", "ArsenalView.OnPressSelectArmor", "call", "ArsenalView.OnPressSelectTower", "frames", "1");
            UI.Arsenal.UpgradeInfoView view = Object.FindObjectOfType<UI.Arsenal.UpgradeInfoView>();

            // While the upgrade runs, the view keeps the level's price of 500 and shows the
            // countdown, and no end request has been sent yet.
            Assert.Equal("500", view.m_startPrice.text);
            Assert.Equal("0:02", view.m_time.text);
            Assert.Equal(0, HostTests.Count(EType.Cl2Rc_TryEndUpgrade));

            // After 150 frames the timer has run out, so the end request goes without money and
            // the tower reaches level 1 with the next price of 1000.
            HostTests.Continue("frames", "150");

            Assert.False(HostTests.Sent<Cl2Rc_TryEndUpgrade.Request>(EType.Cl2Rc_TryEndUpgrade).m_useMoney);
            Assert.Equal(1, Rc.Instance.FindItem(1).upgrade_tower.Value);
            Assert.Equal("1000", view.m_startPrice.text);
        }

        [Fact]
        public void WeaponUpgradeLevelsPricesAndTimerComeFromTheItemsUpgradeColumns()
        {
            // Logs in with c_login so that item 2, the cannon, is in slot 0, then opens that
            // slot's weapon upgrade dialog.
            HostTests.Run(0, "answer", "Login", c_login, "answer", "Cl2Rc_TryStartUpgrade", "!1", "wait", "MechAngar",
                "call", "SelectCharacterScreen.OnPressOpenBuyWeapons", "call", "SetupWeapons.OnPressChangeSlot", "@WeaponsSlot[m_slots[0]]", "True", "frames", "2");
            // Element 1 shows the current value 180 with the next level's gain of +18, at a start
            // price of 300.
            UI.WeaponsUpgrades.WUElement range = Object.FindObjectOfType<UI.WeaponsUpgrades.WUDialog>().m_elements[1];
            Assert.Equal("180<color=#00ff00> +18</color>", range.m_value.text);
            Assert.Equal("300", range.m_startPrice.text);

            // Starts the upgrade of item 2 with 297 seconds and 700 gold, then goes back to the
            // hub where the mini widget shows the running upgrade.
            HostTests.Continue("answer", "Cl2Rc_TryStartUpgrade", "{\"m_upgradeLevel\":1,\"m_itemId\":2,\"m_upgradeType\":1,\"m_upgradeTimeSec\":297,\"m_golds\":700}",
                "answer", "Cl2Rc_TryEndUpgrade", "{\"m_money\":20}", "call", "WUElement[m_elements[1]].OnPressStartUpgrade", "answer", "Cl2Rc_TryStartUpgrade", "!1",
                "frames", "2", "call", "SelectCharacterScreen.OnPressBack", "frames", "2");
            UI.UpgradeMiniWidget widget = Object.FindObjectOfType<UI.UpgradeMiniWidget>();

            // Until the end request returns, the gun upgrade stays at -1, meaning no level.
            Assert.Equal(-1, Rc.Instance.FindItem(2).upgrade_gun.Value);
            Assert.Equal("0:03", widget.m_timer.text);
            Assert.Equal("1", widget.m_price.text);

            HostTests.Continue("call", "UpgradeMiniWidget.OnPressShowUpgrade", "frames", "300");

            // After 300 frames exactly one end request has been sent. The value then starts with
            // 198 (180 + 18), and the next level costs 600 to start and 10 to finish.
            Assert.Equal(1, HostTests.Count(EType.Cl2Rc_TryEndUpgrade));
            Assert.Equal(1, Rc.Instance.FindItem(2).upgrade_gun.Value);
            Assert.StartsWith("198", range.m_value.text);
            Assert.Equal("600", range.m_startPrice.text);
            Assert.Equal("10", range.m_finishPrice.text);
        }

        [Fact]
        public void BoxSlotsShowTheirBoxesAReadyOneItsCardsAndAnOpeningOneReadiesByItsCountdown()
        {
            // The first state puts box 1 in slot 0 and box 1002 in slot 1, with none opening. The
            // panel shows these as filled and ready, and slot 4 as empty.
            string output = Garage("answer", "Cl2Rc_GetBoxesState", "{\"m_state\":" + Boxes("1", "1002", -1, 0) + "}",
                "answer", "Cl2Rc_TryReleaseBox", "{\"m_state\":" + Boxes("1", "-1", -1, 0) + ",\"m_items\":{\"1\":{\"m_vehicleId\":0,\"m_weaponId\":-1,\"m_customItemId\":-1,\"m_count\":1},\"2\":{\"m_vehicleId\":-1,\"m_weaponId\":-1,\"m_customItemId\":1,\"m_count\":3},\"3\":{\"m_vehicleId\":-1,\"m_weaponId\":3,\"m_customItemId\":-1,\"m_count\":1}},\"m_money\":40,\"m_gold\":580,\"m_addGold\":80,\"m_boxId\":2,\"m_addItems\":[{\"m_type\":\"Custom_item\",\"m_id\":1,\"m_addCount\":3},{\"m_type\":\"Weapon\",\"m_id\":3,\"m_addCount\":1}]}",
                "answer", "Cl2Rc_TryStartOpenBox", "{\"m_success\":true,\"m_state\":" + Boxes("1", "-1", 0, 3598) + "}",
                "answer", "Cl2Rc_TryEndOpenBox", "{\"m_money\":40,\"m_state\":" + Boxes("1001", "-1", -1, 0) + "}",
                "wait", "MechAngar", "frames", "3");
            UI.BoxSlotsPanel panel = Object.FindObjectOfType<UI.BoxSlotsPanel>();
            Assert.True(panel.m_slot1.m_stateFilled.gameObject.activeSelf);
            Assert.True(panel.m_slot2.m_stateReady.gameObject.activeSelf);
            Assert.True(panel.m_slot4.m_stateEmpty.gameObject.activeSelf);

            output = HostTests.Continue("call", "BoxSlotReadyState.OnPressOpenBox", "frames", "2", "print", "Dialog",
                "call", "Dialog.OnPressNextItem", "frames", "1", "print", "Dialog", "call", "Dialog.OnPressNextItem", "frames", "1", "print", "Dialog");
            // The ready box sits in the second slot, and slot indexes count from 0, so index 1 is
            // sent.
            Assert.Equal(1, HostTests.Sent<Cl2Rc_TryReleaseBox.Request>(EType.Cl2Rc_TryReleaseBox).m_boxSlotIndex);
            Assert.Contains("m_count: +80", output);
            // The reward cards step through the 80 added gold, then custom item 1 with 3 parts (3
            // of 5), then weapon 3 (Mines).
            Assert.Contains("m_name: Crown" + System.Environment.NewLine + "  m_grade: Rare" + System.Environment.NewLine + "  m_partCount: 3" + System.Environment.NewLine + "  m_progressCount: 3/5", output);
            Assert.Contains("m_name: Mines" + System.Environment.NewLine + "  m_count: 1", output);
            // Gold, money and items take the values from the release reply, and slot 1 becomes
            // empty.
            Assert.Equal(580, Rc.Instance.Golds);
            Assert.Equal(40, Rc.Instance.Money);
            Assert.True(Rc.Instance.IsHaveVehicleItem(0));
            Assert.True(panel.m_slot2.m_stateEmpty.gameObject.activeSelf);

            // Opening the filled box in slot 0 sends index 0. The start reply sets opening index
            // 0, so slot 0 shows its countdown and finish price.
            output = HostTests.Continue("call", "BoxSlotFilledState.OpenInfoDlg", "frames", "1", "print", "BoxInfoDlg", "call", "BoxInfoDlg.OpenChest", "frames", "2");
            Assert.Contains("m_gold: 50-100" + System.Environment.NewLine + "  m_skin: x2" + System.Environment.NewLine + "  m_hat: x1" + System.Environment.NewLine + "  m_consumable: 1-2", output);
            Assert.Equal(0, HostTests.Sent<Cl2Rc_TryStartOpenBox.Request>(EType.Cl2Rc_TryStartOpenBox).m_boxSlotIndex);
            Assert.Equal("2s", panel.m_slot1.m_stateOpening.m_time.text);
            Assert.Equal("10", panel.m_slot1.m_stateOpening.m_price.text);

            // After 150 frames the countdown ends, so the end request goes without money and slot
            // 0 turns ready.
            HostTests.Continue("frames", "150");
            Assert.False(HostTests.Sent<Cl2Rc_TryEndOpenBox.Request>(EType.Cl2Rc_TryEndOpenBox).m_useMoney);
            Assert.True(panel.m_slot1.m_stateReady.gameObject.activeSelf);
        }

        [Fact]
        public void WhileOneBoxOpensAnotherOpensNowForMoney()
        {
            // Box 1 in slot 0 is opening, so the filled box in slot 1 offers no tap-to-open.
            Garage("answer", "Cl2Rc_GetBoxesState", "{\"m_state\":" + Boxes("1", "2", 0, 600) + "}",
                "answer", "Cl2Rc_TryEndOpenBox", "{\"m_money\":0,\"m_state\":" + Boxes("1", "1002", 0, 600) + "}", "wait", "MechAngar", "frames", "3");
            UI.BoxSlotsPanel panel = Object.FindObjectOfType<UI.BoxSlotsPanel>();
            Assert.Equal("50m 00s", panel.m_slot1.m_stateOpening.m_time.text);
            Assert.False(panel.m_slot2.m_stateFilled.m_tapToOpen.gameObject.activeSelf);

            HostTests.Continue("call", "BoxSlotFilledState.OpenInfoDlg", "frames", "1");
            UI.BoxInfoDlg info = panel.m_slot2.m_stateFilled.m_chestInfoDlg;
            // While another box opens, the info dialog only offers opening for money, at 40.
            Assert.True(info.m_stateOpenByMoney.gameObject.activeSelf);
            Assert.Equal("40", info.m_openByMoney.text);

            // The end request goes for slot index 1 with money. Money drops to 0 from the reply,
            // slot 1 becomes ready, and slot 0 keeps opening.
            HostTests.Continue("call", "BoxInfoDlg.OpenChestByMoney", "frames", "2");
            Cl2Rc_TryEndOpenBox.Request end = HostTests.Sent<Cl2Rc_TryEndOpenBox.Request>(EType.Cl2Rc_TryEndOpenBox);
            Assert.Equal(1, end.m_boxSlotIndex);
            Assert.True(end.m_useMoney);
            Assert.Equal(0, Rc.Instance.Money);
            Assert.True(panel.m_slot2.m_stateReady.gameObject.activeSelf);
            Assert.True(panel.m_slot1.m_stateOpening.gameObject.activeSelf);
        }

        [Fact]
        public void NoBoxOpensBeforeTheBoxStateArrives()
        {
            // A new BoxSlots reports -1 until any state has arrived.
            Assert.Equal(-1, new BoxSlots().Sec2Open);
        }

        [Fact]
        public void TheBoxTableReadsAHeaderWithSpacesAroundItsSeparators()
        {
            StaticDb db = new StaticDb();
            // The header and row have spaces around the ";" separators, and open_time must still
            // parse as 60.
            db.Load(new System.IO.StringReader("[box]\nid ; open_time\n1 ; 60"));
            Assert.Equal(60, db.box[1].open_time.Value);
        }

        [Fact]
        public void TopPlayersShowTheFirstPlayersOwnRow()
        {
            // Own-position rows put the player at index 1 with the position above at index 0.
            // myPos 1 therefore shows "1" in row 1.
            Garage("answer", "Cl2Rc_GetTopInfo", "{\"m_success\":true,\"m_topName1\":\"Sample\",\"m_topXp1\":9000,\"m_myPos\":1,\"m_myXp\":9000}", "wait", "MechAngar", "frames", "2");
            Assert.Equal("1", Object.FindObjectOfType<UI.TopPlayerView>().m_itemsMyPos[1].m_position.text);
        }

        [Fact]
        public void TopPlayersRewardAfterBattleAndGiftChest()
        {
            // Only two top names are given, so the third top row shows "-". myPos 12 puts "11" in
            // the row above the player's own row.
            string output = Garage("answer", "Cl2Rc_GetTopInfo", "{\"m_success\":true,\"m_topName1\":\"Ace\",\"m_topXp1\":9000,\"m_topName2\":\"Bee\",\"m_topXp2\":8000,\"m_myPos\":12,\"m_myXp\":1200,\"m_myPlusOneName\":\"Cat\",\"m_myPlusOneXp\":1300}",
                "answer", "Cl2Rc_GetNextRewardInfo", "{\"m_token\":\"t1\",\"m_gold\":30,\"m_money\":2,\"m_xp\":15,\"m_boxId\":1}",
                "answer", "Cl2Rc_GetReward", "{\"m_gold\":530,\"m_money\":42,\"m_xp\":1215,\"m_boxesState\":" + Boxes("1", "-1", -1, 0) + "}",
                "wait", "MechAngar", "frames", "2", "print", "TopPlayerView");
            UI.TopPlayerView top = Object.FindObjectOfType<UI.TopPlayerView>();
            Assert.Equal("Bee", top.m_itemsTop5[1].m_name.text);
            Assert.Equal("8000", top.m_itemsTop5[1].m_xp.text);
            Assert.Equal("-", top.m_itemsTop5[2].m_name.text);
            Assert.Equal("11", top.m_itemsMyPos[0].m_position.text);
            Assert.Equal("Sample", top.m_itemsMyPos[1].m_name.text);
            Assert.Contains("m_rewardMoney: 2" + System.Environment.NewLine + "  m_rewardSilver: 30" + System.Environment.NewLine + "  m_rewardXp: 15", output);

            // The reward request carries the token t1 from the reward info. The reply sets Golds
            // to 530, puts box 1 into slot 0 and hides the dialog.
            HostTests.Continue("call", "RewardEndGameDlg.OnPressGetReward", "frames", "1");
            Assert.Equal("t1", HostTests.Sent<Cl2Rc_GetReward.Request>(EType.Cl2Rc_GetReward).m_token);
            Assert.Equal(530, Rc.Instance.Golds);
            Assert.Equal(1, Rc.Instance.BoxSlots.GetBoxBySlot(0));
            Assert.False(Object.FindObjectOfType<UI.RewardEndGameDlg>().m_view.gameObject.activeSelf);

            // The gift of 900 replaces the golds. The dialog counts the difference, 900 - 530 =
            // 370, and Gift returns to 0.
            HostTests.Continue("call", "Game.set_Gift", "900", "call", "RewardDlg.OnPressOpen", "frames", "150");
            Assert.Equal("370", Object.FindObjectOfType<UI.RewardDlg>().m_goldsCount.text);
            Assert.Equal(900, Rc.Instance.Golds);
            Assert.Equal(0, Core.Game.Instance.Gift);
        }
    }
}
