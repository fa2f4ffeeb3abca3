/*
 * Drives the garage's shop, profile, options and dialogs by scripting button calls, typed input,
 * server answers and events through the host. Each test then checks printed fields, recorded
 * requests, live scene objects, Rc.Instance and PlayerPrefs. Review seeds the sv_m_money
 * preference before the garage loads, and HostTests.Garage starts from the sample login. Tests
 * that change static switches restore them in finally blocks so later tests start from the
 * defaults. Those switches are Store.Pay, the signed-in id and the selected language.
 */
using System.Collections.Generic;
using MMO.Client.Unity.Reseption;
using MMO.Common.Operations;
using UnityEngine;
using UnityEngine.Purchasing;
using Xunit;

namespace Game.Tests
{
    // The garage's shop, profile and options, tapped from the example's command line: in review mode (the
    // local server, money from PlayerPrefs) or after the stand-in server logs in the sample account
    // (Sample 1001: 500 gold, 40 money)
    public class ShopTests
    {
        /// <summary>
        /// sv_m_money is set before the wait for MechAngar, and the test's own steps come after
        /// that wait.
        /// </summary>
        static string Review(int money, params string[] steps)
        {
            // The review flag goes first as a name=value argument.
            List<string> args = new List<string> { "AppleReviewMode_v1.0=true", "call", "PlayerPrefs.SetInt", "sv_m_money", money.ToString(), "wait", "MechAngar" };
            args.AddRange(steps);
            return HostTests.Run(0, args.ToArray());
        }

        /// <summary>
        /// Returns the first active object of type T, or null when there is none.
        /// </summary>
        static T Find<T>() where T : Object
        {
            return Object.FindObjectOfType<T>();
        }

        [Fact]
        public void ShopSellsGoldForMoneyAndAnUnpaidMoneyPackCreditsNothing()
        {
            // Starts with 300 money. The 1200 money pack is bought and the balances printed. Then
            // gold 2500 is bought from the gold page and the balances printed again.
            string output = Review(300, "call", "SelectCharacterScreen.OnPressShowBuyGoldsDlg", "frames", "1",
                "call", "BuyCoinsDlg.OnPressBuyMoney", "1200", "frames", "2", "print", "rc",
                "call", "SelectCharacterScreen.OnPressShowBuyGoldsDlg", "frames", "1", "call", "BuyCoinsDlg.OnPressOpenGoldPage",
                "call", "BuyCoinsDlg.OnPressBuyGold", "2500", "frames", "2", "print", "rc");

            // The money pack goes through the store as golds_pack_medium, is not paid, and leaves
            // money at 300.
            Assert.Contains("[Store] golds_pack_medium not paid", output);
            Assert.Contains("gold 0, money 300", output);
            // Buying gold 2500 moves the balances from gold 0 and money 300 to gold 750 and money
            // 50.
            Assert.Contains("gold 750, money 50", output);
            // The remaining money is also written back to PlayerPrefs.
            Assert.Equal(50, PlayerPrefs.GetInt("sv_m_money", 0));
        }

        [Fact]
        public void LocalServerRefusesGoldForTooLittleMoneyAndCreditsAPaidPackOnce()
        {
            // Starts with 100 money and no extra steps; the purchase is made directly on
            // Rc.Instance.
            Review(100);
            bool? success = null;
            // The callback casts the handler to read m_bSuccess. If it never runs, success stays
            // null and Assert.False fails on that too.
            Rc.Instance.TryBuyGold(2500, (h, ret) => success = ((MMO.Client.Unity.Operations.Cl2Sv_BuyGolds.Handler)h).Response.m_bSuccess);
            HostTests.Continue("frames", "2");
            Assert.False(success);
            Assert.Equal(0, Rc.Instance.Golds);
            Assert.Equal(100, Rc.Instance.Money);

            // Store.Pay is static; with it at 1 the money pack is paid, and finally resets it even
            // if a step throws.
            Store.Pay = 1;
            try
            {
                // The 1200 pack is bought twice, yet money only goes from 100 to 1300, so the paid
                // pack is credited once.
                HostTests.Continue("call", "SelectCharacterScreen.OnPressShowBuyGoldsDlg", "frames", "1", "call", "BuyCoinsDlg.OnPressBuyMoney", "1200", "frames", "2",
                    "call", "SelectCharacterScreen.OnPressShowBuyGoldsDlg", "frames", "1", "call", "BuyCoinsDlg.OnPressBuyMoney", "1200", "frames", "2");
            }
            finally
            {
                Store.Pay = 0;
            }
            Assert.Equal(1300, Rc.Instance.Money);
            // The paid pack also sets the medium_x20 sale flag, and the store keeps a
            // confirmation.
            Assert.True(Rc.Instance.Sales.medium_x20);
            Assert.NotEmpty(Store.Confirmed);
        }

        [Fact]
        public void BoxForMoneyIsBoughtOnlyWithEnoughMoney()
        {
            // Box 5 is tried from the box page. No release request goes out, and the buy-money
            // dialog opens instead.
            HostTests.Garage("call", "SelectCharacterScreen.OnPressShowBuyGoldsDlg", "frames", "1", "call", "BuyCoinsDlg.OnPressOpenBoxPage",
                "call", "BuyCoinsDlg.OnPressBuyBox", "5", "frames", "1", "call", "BoxInfoDlg.OnPressCustomAction");
            UI.BuyCoinsDlg shop = Find<UI.BuyCoinsDlg>();
            Assert.Equal(0, HostTests.Count(EType.Cl2Rc_TryReleaseBox));
            Assert.True(shop.m_buyMoneyDlg.gameObject.activeSelf);

            // Box 4 goes through: the request carries box id 4 and slot index -1, and the shop
            // closes.
            HostTests.Continue("call", "BuyCoinsDlg.OnPressBuyBox", "4", "frames", "1", "call", "BoxInfoDlg[m_boxInfoDlg[0]].OnPressCustomAction");
            Cl2Rc_TryReleaseBox.Request sent = HostTests.Sent<Cl2Rc_TryReleaseBox.Request>(EType.Cl2Rc_TryReleaseBox);
            Assert.Equal(-1, sent.m_boxSlotIndex);
            Assert.Equal(4, sent.m_buyBoxId);
            Assert.False(shop.gameObject.activeSelf);
        }

        [Fact]
        public void BundlesAndTheStarterPackCountDown()
        {
            // The bundle end times are TimeSpan text: 2.03:00:05 is 2 days, 3 hours and 5 seconds,
            // so 51h 00m 05s, and 05:00:00 is 5 hours. After 100 frames both are printed, and then
            // three buy buttons are pressed.
            string output = HostTests.Run(0, "--server", "answer", "Cl2Rc_GetBundles", "{\"m_starter_bundle\":1,\"m_starter_bundle_endtime\":\"2.03:00:05\",\"m_rotate_bundle\":2,\"m_rotate_bundle_endtime\":\"05:00:00\"}",
                "wait", "MechAngar", "frames", "100", "print", "Bundles", "print", "StarterPackBanner",
                "call", "bundle_item[starterBundle].OnClick", "call", "BundleDlg.OnBuy_Click", "call", "StarterPackBanner.OnPressBuy", "frames", "1");

            // Only the start of each timer is checked, so a few seconds may have ticked off.
            Assert.Contains("  name: Starter bundle" + System.Environment.NewLine + "  timer: 51h 00m 0", output);
            Assert.Contains("  name: Titan bundle" + System.Environment.NewLine + "  timer: 04h 59m 5", output);
            // The starter pack banner's own m_time is expected to read 23:59:58.
            Assert.Contains("  m_time: 23:59:58", output);
            Assert.Contains("[Store] bundle_starter not paid", output);
            Assert.Contains("[Store] starter_pack not paid", output);
            // The unpaid purchases send no bundle request and no gold request.
            Assert.Equal(0, HostTests.Count(EType.Cl2Rc_TryBuyBundle) + HostTests.Count(EType.Cl2Sv_BuyGolds));
        }

        [Fact]
        public void SaleRoomSellsTheSaleVehicleWithItsToken()
        {
            // A sale of vehicle 2 with token s1 is announced and the sale room loaded. A first Buy
            // press with too little money shows the price of 300 and sends nothing.
            HostTests.Garage("event", "Rc2Cl_StartSale", "{\"m_saleToken\":\"s1\",\"m_vehicleId\":2}", "frames", "1",
                "call", "Application.LoadLevel", "SaleRoom", "wait", "SaleRoom", "frames", "1", "call", "SaleRoomScreen.OnPressBuy");
            Assert.Equal("300", Find<UI.SaleRoomScreen>().m_price.text);
            Assert.Equal(0, HostTests.Count(EType.TryBuyVehicle));

            // With money set to 500, the second press sends the purchase, and the wait expects a
            // return to the garage.
            Rc.Instance.Money = 500;
            HostTests.Continue("answer", "TryBuyVehicle", "{\"m_bSuccess\":true,\"m_iVehicleId\":2}", "call", "SaleRoomScreen.OnPressBuy", "wait", "MechAngar");
            TryBuyVehicle.Request sent = HostTests.Sent<TryBuyVehicle.Request>(EType.TryBuyVehicle);
            Assert.Equal(2, sent.m_iVehicleId);
            Assert.Equal("s1", sent.m_strSaleToken);
        }

        [Fact]
        public void RandomVehicleShowsTheBoughtOneAndARefusalStartsOver()
        {
            // With the purchase answered by !3, no vehicle is shown in pivot 1 and the buy button
            // is offered again.
            HostTests.Garage("answer", "TryBuyVehicle", "!3", "call", "BuyVehicleDlg.OnStartBuy", "frames", "200", "call", "BuyVehicleDlg.OnSelect", "2", "frames", "100");
            UI.BuyVehicleDlg dlg = Find<UI.BuyVehicleDlg>();
            Assert.Equal(0, dlg.m_pivots[1].childCount);
            Assert.True(dlg.m_buyBtn.gameObject.activeSelf);

            HostTests.Continue("answer", "TryBuyVehicle", "{\"m_bSuccess\":true,\"m_iVehicleId\":2}", "call", "BuyVehicleDlg.OnStartBuy", "frames", "200",
                "call", "BuyVehicleDlg.OnSelect", "2", "frames", "100");
            // The request carries vehicle id -1. The answer's vehicle 2 is then placed in pivot 1,
            // and Play is offered.
            Assert.Equal(-1, HostTests.Sent<TryBuyVehicle.Request>(EType.TryBuyVehicle).m_iVehicleId);
            Assert.Equal(1, dlg.m_pivots[1].childCount);
            Assert.True(dlg.m_playBtn.gameObject.activeSelf);
        }
        [Fact]
        public void ProfileShowsVipTimeAndRenames()
        {
            // 90000 VIP seconds is 25 hours, which the profile shows as 24:59:59 after the first
            // frame.
            string login = "{\"m_eLoginType\":\"LoginType_Base\",\"m_sales\":{},\"m_iAccontId\":7,\"m_strUserName\":\"Ann\",\"m_vipEndSecondsTime\":90000,\"m_vehicles\":{},\"m_friends\":{},\"m_friendsStates\":{}}";
            // The profile is printed once after login and again after the rename is typed,
            // confirmed and answered with error code 0.
            string output = HostTests.Run(0, "answer", "Login", login, "answer", "Cl2Rc_TryChangeName", "{\"m_iErrorCode\":0}", "wait", "MechAngar", "frames", "1", "print", "UserProfileDlg",
                "call", "SelectCharacterScreen.OnOpenChangeNameDlg", "type", "ChangeNameDlg.m_input", "Bob", "call", "ChangeNameDlg.OnPressOk", "frames", "2", "print", "UserProfileDlg");

            Assert.Contains("  m_vipTime: 24:59:59", output);
            Assert.Equal("Bob", HostTests.Sent<Cl2Rc_TryChangeName.Request>(EType.Cl2Rc_TryChangeName).m_name);
            Assert.Contains("  m_playerName: Bob", output);
            // A rename accepted with error code 0 also closes the change-name dialog.
            Assert.False(Find<UI.SelectCharacterScreen>().m_changeNameDlg.gameObject.activeSelf);
        }

        [Fact]
        public void RenameRefusesBadNamesAndShowsTheServersRefusal()
        {
            // An empty name shows the invalid-symbol error; the 13-character name below gets the
            // same error, and neither is sent.
            HostTests.Garage("call", "SelectCharacterScreen.OnOpenChangeNameDlg", "type", "ChangeNameDlg.m_input", "", "call", "ChangeNameDlg.OnPressOk");
            UI.ChangeNameDlg dlg = Find<UI.ChangeNameDlg>();
            Assert.True(dlg.m_errorInvalidSym.gameObject.activeSelf);
            HostTests.Continue("type", "ChangeNameDlg.m_input", "ThirteenChars", "call", "ChangeNameDlg.OnPressOk");
            Assert.True(dlg.m_errorInvalidSym.gameObject.activeSelf);
            Assert.Equal(0, HostTests.Count(EType.Cl2Rc_TryChangeName));

            // Server error code 2 shows the invalid-name error and clears the invalid-symbol one.
            HostTests.Continue("answer", "Cl2Rc_TryChangeName", "{\"m_iErrorCode\":2}", "type", "ChangeNameDlg.m_input", "Buddy", "call", "ChangeNameDlg.OnPressOk", "frames", "2");
            Assert.True(dlg.m_errorInvalidName.gameObject.activeSelf);
            Assert.False(dlg.m_errorInvalidSym.gameObject.activeSelf);
            // The answer !3 keeps the invalid-name error, shows OK again and leaves the user name
            // from the login.
            HostTests.Continue("answer", "Cl2Rc_TryChangeName", "!3", "call", "ChangeNameDlg.OnPressOk", "frames", "2");
            Assert.True(dlg.m_errorInvalidName.gameObject.activeSelf);
            Assert.True(dlg.m_buttonOk.gameObject.activeSelf);
            Assert.Equal("Sample", Rc.Instance.UserName);
        }

        [Fact]
        public void AccountSyncSendsNothingUntilAPlayerIsSignedIn()
        {
            // With no signed-in id, pressing sync sends nothing.
            HostTests.Garage("call", "UserProfileDlg.OnPressSynchGooglePlay", "frames", "1");
            Assert.Equal(0, HostTests.Count(EType.Cl2Rc_TrySaveLoadAcc));

            // SignedInId is static, so finally clears it even if a step throws.
            GooglePlayGames.PlayGamesPlatform.SignedInId = "g42";
            try
            {
                HostTests.Continue("answer", "Cl2Rc_TrySaveLoadAcc", "{\"m_error\":0,\"m_otherAccounts\":{\"tok9\":\"Old account\"}}",
                    "call", "UserProfileDlg.OnPressSynchGooglePlay", "frames", "1");
            }
            finally
            {
                GooglePlayGames.PlayGamesPlatform.SignedInId = null;
            }
            // The signed-in id goes out as m_account. The answer's one other account is then
            // listed by its name in the select-account dialog.
            Assert.Equal("g42", HostTests.Sent<Cl2Rc_TrySaveLoadAcc.Request>(EType.Cl2Rc_TrySaveLoadAcc).m_account);
            UI.UserProfileDlg profile = Find<UI.UserProfileDlg>();
            Assert.True(profile.m_selectAccountDlg.gameObject.activeSelf);
            Assert.Equal("Old account", profile.m_accountsList.GetComponentInChildren<UnityEngine.UI.Text>().text);
        }

        [Fact]
        public void OptionsChangeTheLanguageAndTheControls()
        {
            string output;
            try
            {
                // Selecting language 1 shows that language's view. Apply and the arsenal then
                // print the upgrade names in that language.
                HostTests.Garage("call", "SelectCharacterScreen.OnShowOptionsDlg", "frames", "1", "call", "ButtonSelectLanguage.OnSelectLanguage", "1");
                UI.LanguageContentView[] views = Find<UI.ButtonSelectLanguage>().m_arLanguages;
                Assert.False(views[0].m_view.gameObject.activeSelf);
                Assert.True(views[1].m_view.gameObject.activeSelf);
                output = HostTests.Continue("call", "OptionsDlg.OnPressApply", "call", "SelectCharacterScreen.OnPressArsenal", "frames", "1", "print", "UpgradeInfoView");
            }
            finally
            {
                // The language choice is global, so EN is restored whether or not the steps pass.
                LocalizedText.SelectLanguage(ELanguage.EN);
            }
            Assert.Contains("  m_name: Башня", output);
            // The control panel starts on scheme 0.
            Assert.Equal(0, Find<UI.ControlsPanel>().m_iId);

            // Picking scheme 1 updates the panel and saves 1 in PlayerPrefs under
            // GameSettings.PlayerPrefs_ControlId.
            HostTests.Continue("call", "ControlSelector.OnSelect", "1");
            Assert.Equal(1, Find<UI.ControlsPanel>().m_iId);
            Assert.Equal(1, PlayerPrefs.GetInt(Core.GameSettings.PlayerPrefs_ControlId, 0));
        }

        [Fact]
        public void ServerQuestionsAreEachAnsweredOnce()
        {
            // Two questions arrive and the dialog shows the newer one. OK answers it true, and
            // Cancel then answers the older one false.
            string output = HostTests.Garage("event", "Rc2Cl_QuestionTask", "{\"m_text\":\"Join the event?\",\"m_guid\":\"q1\"}", "frames", "1",
                "event", "Rc2Cl_QuestionTask", "{\"m_text\":\"Join a clan?\",\"m_guid\":\"q2\"}", "frames", "1", "print", "ServerQuestionMessage",
                "call", "ServerQuestionMessage.OnPressOk", "call", "ServerQuestionMessage.OnPressCancel", "frames", "1");

            Assert.Contains("  m_message: Join a clan?", output);
            Assert.Contains("Sent Cl2Rc_ServerQuestionResult {\"m_guid\":\"q2\",\"m_result\":true}", output);
            Assert.Contains("Sent Cl2Rc_ServerQuestionResult {\"m_guid\":\"q1\",\"m_result\":false}", output);
            // Exactly two results are sent and the dialog is closed, so each question gets one
            // answer.
            Assert.Equal(2, HostTests.Count(EType.Cl2Rc_ServerQuestionResult));
            Assert.False(Find<UI.SelectCharacterScreen>().m_serverQuestionDlg.gameObject.activeSelf);
        }

        [Fact]
        public void SupportMailsTheLogWithAClickAndRateUsOpensTheStoreOnTheEighthVisit()
        {
            // The rateus preference is set to 7 so this visit is the eighth. Support is clicked
            // before the garage loads, and 5 is rated afterwards.
            string output = HostTests.Run(0, "--server", "call", "PlayerPrefs.SetInt", "rateus", "7", "frames", "2", "call", "Button[Support].OnPointerClick", "{}",
                "wait", "MechAngar", "frames", "1", "call", "RateUsDlg.OnPressRate5");

            // The mail body carries the log, URL-encoded, and the click also starts the click
            // sound.
            Assert.Contains("OpenURL mailto:support@mail.example?subject=&body=%0ALog%3A%20Start%20connecting", output);
            Assert.True(EntryPoint.AppEntry.Instance.m_clickSound.isPlaying);
            Assert.Contains("OpenURL market://details?id=", output);
            // Rating 5 opens the store page and removes the dialog; Unity's bool conversion gives
            // false when no object is found.
            Assert.False(Find<UI.RateUsDlg>());
        }

        [Fact]
        public void VipBadgeShowsOnlyForVips()
        {
            // The sample account is not a VIP, so the badge is hidden.
            HostTests.Garage("frames", "1");
            Assert.False(Find<UI.ShowIfVip>().m_object.gameObject.activeSelf);

            // Sixty seconds of VIP set directly on Rc.Instance make the badge show within 60
            // frames.
            Rc.Instance.VipEndSecondsTime = 60;
            HostTests.Continue("frames", "60");
            Assert.True(Find<UI.ShowIfVip>().m_object.gameObject.activeSelf);
        }
    }
}
