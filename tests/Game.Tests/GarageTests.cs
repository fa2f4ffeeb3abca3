/*
 * Tests that log in with the answered c_login account, press hub, garage and weapon shop buttons
 * through "call" steps, and check the UI, the Rc account state, LocalStorage and PlayerPrefs.
 * xUnit builds a new instance for each test and disposes it afterwards, so Defaults runs before
 * and after every test. The helpers Hub, Shows, Open and PreviewWeapons read live scene objects,
 * so their values reflect the state after the last Run or Continue.
 */
using System;
using System.Collections.Generic;
using Core;
using MMO.Client.Unity.Reseption;
using MMO.Common.Operations;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

namespace Game.Tests
{
    // The garage's hub, its vehicles and hats, and its weapon shop, tapped from the example's command line
    // with an account that has a vehicle, parts of another, parts of a hat and an upgraded cannon equipped
    public class GarageTests : IDisposable
    {
        // items: 1 Scout, 2 four parts of the Titan (10 craft it), 3 two parts of the Crown (5), 4 the Cannon
        // with two damage upgrades, in the slot AUTO1
        const string c_login = "{\"m_eLoginType\":\"LoginType_Base\",\"m_sales\":{},\"m_iAccontId\":7,\"m_strUserName\":\"Ann\",\"m_iGolds\":9000,\"m_iMoney\":400,\"m_xp\":1200,"
            + "\"m_vehicles\":{\"1\":{\"m_vehicleId\":0,\"m_weaponId\":-1,\"m_customItemId\":-1,\"m_count\":1},\"2\":{\"m_vehicleId\":2,\"m_weaponId\":-1,\"m_customItemId\":-1,\"m_count\":4},"
            + "\"3\":{\"m_vehicleId\":-1,\"m_weaponId\":-1,\"m_customItemId\":1,\"m_count\":2},\"4\":{\"m_vehicleId\":-1,\"m_weaponId\":1,\"m_customItemId\":-1,\"m_count\":1,\"m_upgradeTower\":2}},"
            + "\"m_equip\":{\"0\":4},\"m_friends\":{},\"m_friendsStates\":{}}";

        /// <summary>
        /// Runs before every test, as xUnit builds a new instance each time.
        /// </summary>
        public GarageTests()
        {
            Defaults();
        }

        /// <summary>
        /// Runs after every test, so a selection made by one test is not seen by the next.
        /// </summary>
        public void Dispose()
        {
            Defaults();
        }

        // LocalStorage reads PlayerPrefs once a process: each test starts from its defaults
        static void Defaults()
        {
            // Both fields are reset directly, since HostTests.Reset clears PlayerPrefs but not the
            // values already read into LocalStorage.
            LocalStorage.Instance.m_selectedMech = 0;
            // -1 is the value the hat test expects while no hat is kept.
            LocalStorage.Instance.m_hatId = -1;
        }

        static string Garage(params string[] steps)
        {
            // The Login answer is queued before waiting, so the garage opens on the c_login
            // account.
            List<string> args = new List<string> { "answer", "Login", c_login, "wait", "MechAngar" };
            args.AddRange(steps);
            return HostTests.Run(0, args.ToArray());
        }

        static bool Shows(Component c)
        {
            // activeInHierarchy is false when the object or any parent is inactive.
            return c.gameObject.activeInHierarchy;
        }

        static bool Open(string type)
        {
            // Types are matched by short name only; FindObjectsOfType returns only active objects,
            // so a hidden page counts as closed.
            return Array.Exists(Object.FindObjectsOfType<Component>(), c => c.GetType().Name == type);
        }

        static UI.SelectCharacterScreen Hub
        {
            // Each read searches the scene again, so it follows any change of screen.
            get { return Object.FindObjectOfType<UI.SelectCharacterScreen>(); }
        }

        // the weapon views on the preview robot's slot of that type
        static Core.Weapon.WeaponView[] PreviewWeapons(MMO.DbProxy.StaticData.EWeaponSlotType type)
        {
            // If the view has no slot of that type, Find returns null and the next call throws.
            Core.Weapon.WeaponSlot slot = Array.Find(Hub.CurrVehicleView.m_weaponSlots, s => s.m_type == type);
            // GetComponentsInChildren skips inactive children, so only shown weapon views count.
            return slot.GetComponentsInChildren<Core.Weapon.WeaponView>();
        }

        [Fact]
        public void HubShowsThePlayerAndEachButtonOpensItsPageAndBackReturns()
        {
            // Twelve frames let the hub fill in before PlayerLvlView is printed.
            string output = Garage("frames", "12", "print", "PlayerLvlView");

            Assert.Equal("Ann", Hub.m_playerName.text);
            // The printed level, golds and money come from the c_login answer.
            Assert.Contains("  m_text: 2" + Environment.NewLine + "  Gold: 9000" + Environment.NewLine + "  Money: 400", output);
            // 1200 xp: level 2 starts at 1000, level 3 at 3000
            Assert.Equal(0.1f, Object.FindObjectOfType<UI.PlayerLvlView>().m_progressView.fillAmount, 3);

            UI.SelectCharacterScreen hub = Hub;
            // Each pair is a hub button method and the component type it must open; customizing
            // stays on SelectCharacterScreen.
            string[][] pages =
            {
                new[] { "OnPressGarage", "GarageView" }, new[] { "OnPressOpenBuyWeapons", "SetupWeapons" }, new[] { "OnPressArsenal", "ArsenalView" },
                new[] { "OnOpenCastomize", "SelectCharacterScreen" },
            };
            foreach (string[] page in pages)
            {
                // Each button must hide the main page and open its page; Back must show the main
                // page again with the arsenal hidden.
                HostTests.Continue("call", "SelectCharacterScreen." + page[0], "frames", "1");
                Assert.False(Shows(hub.m_mainPage), page[0]);
                Assert.True(Open(page[1]), page[0]);
                HostTests.Continue("call", "SelectCharacterScreen.OnPressBack", "frames", "1");
                Assert.True(Shows(hub.m_mainPage), page[0]);
                Assert.False(Shows(hub.m_arsenal), page[0]);
            }

            // the dialogs stand open in the level: each closes by its own button and the hub's reopens it
            HostTests.Continue("call", "SelectCharacterScreen.OnPressBackSocialBtn", "call", "ClanDlg.OnPressExit", "call", "CustomGameDlg.OnPressExit", "frames", "1");
            // Each exit button has removed its dialog from the scene.
            Assert.Null(Object.FindObjectOfType<UI.Social.SocialDlg>());
            Assert.Null(Object.FindObjectOfType<UI.Clan.ClanDlg>());
            Assert.Null(Object.FindObjectOfType<UI.CustomGameDlg>());
            // The hub's buttons bring each dialog back, along with the options and buy-golds
            // dialogs.
            HostTests.Continue("call", "SelectCharacterScreen.OnPressShowSocialBtn", "call", "SelectCharacterScreen.OnPressOpenClansDlg",
                "call", "SelectCharacterScreen.OnPressOpenCustomGameDlg", "call", "SelectCharacterScreen.OnShowOptionsDlg",
                "call", "SelectCharacterScreen.OnPressShowBuyGoldsDlg", "frames", "1");
            Assert.NotNull(Object.FindObjectOfType<UI.Social.SocialDlg>());
            Assert.NotNull(Object.FindObjectOfType<UI.Clan.ClanDlg>());
            Assert.NotNull(Object.FindObjectOfType<UI.CustomGameDlg>());
            Assert.NotNull(Object.FindObjectOfType<UI.OptionsDlg>());
            Assert.NotNull(Object.FindObjectOfType<UI.BuyCoinsDlg>());
        }

        [Fact]
        public void VehiclesAndHatsShowCraftingPreviewAreKeptAndBoughtARefusalChangesNothing()
        {
            // Opens the garage from the hub and prints its list items.
            string output = Garage("frames", "2", "call", "SelectCharacterScreen.OnPressGarage", "frames", "1", "print", "GarageView");

            // Progress texts print in list order; the Titan shows its 4 of 10 parts.
            Assert.Contains("  m_progressCount: 0/1" + Environment.NewLine + "  m_progressCount: 4/10", output);
            // The Titan's bar fill is 4 / 10 = 0.4.
            Assert.Equal(0.4f, ((UI.Garage.SkinListItem)Example.Levels.Active("SkinListItem[Titan]")).m_progress.fillAmount, 3);
            // the Scout had shows no parts
            Assert.False(Shows(((UI.Garage.SkinListItem)Example.Levels.Active("SkinListItem[Scout]")).m_progressCount));
            // the preview: the selected robot with its equipped cannon
            Assert.StartsWith("m_vehicles[0]", Hub.CurrVehicleView.name);
            // Exactly one weapon view in AUTO1: the upgraded cannon equipped through item 4.
            Assert.Single(PreviewWeapons(MMO.DbProxy.StaticData.EWeaponSlotType.AUTO1));

            // the Guardian, not had, previews; a refused purchase (an answer or a return code) leaves all as it was
            HostTests.Continue("call", "SkinListItem[Guardian].OnPress", "frames", "1",
                "answer", "TryBuyVehicle", "{\"m_bSuccess\":false}", "call", "GarageView.OnPressBuyVehicle", "frames", "1",
                "answer", "TryBuyVehicle", "!2", "call", "GarageView.OnPressBuyVehicle", "frames", "1");
            // The preview switches to the Guardian although the account doesn't have it.
            Assert.StartsWith("m_vehicles[1]", Hub.CurrVehicleView.name);
            // The last purchase request names vehicle 1, the previewed Guardian.
            Assert.Equal(1, HostTests.Sent<TryBuyVehicle.Request>(EType.TryBuyVehicle).m_iVehicleId);
            // Golds, item count and selected robot stay as the login set them.
            Assert.Equal(9000, Rc.Instance.Golds);
            Assert.Equal(4, Rc.Instance.Items.Count);
            Assert.Equal(0, LocalStorage.Instance.m_selectedMech);

            // A successful answer sets golds to 4000 and adds item 9 holding vehicle 1.
            HostTests.Continue("answer", "TryBuyVehicle", "{\"m_bSuccess\":true,\"m_iVehicleId\":1,\"m_iItemId\":9,\"m_iGolds\":4000,\"m_iMoney\":400}",
                "call", "GarageView.OnPressBuyVehicle", "frames", "1");
            Assert.Equal(4000, Rc.Instance.Golds);
            Assert.True(Rc.Instance.IsHaveVehicleItem(1));
            // The bought robot becomes the selection and is stored under "LS.SelectedMech"; the -9
            // default exposes a missing key.
            Assert.Equal(1, LocalStorage.Instance.m_selectedMech);
            Assert.Equal(1, PlayerPrefs.GetInt("LS.SelectedMech", -9));

            // hats: the Crown's parts; the Pirate hat previews, its refusal keeps the hat; the Crown, once bought, is kept
            output = HostTests.Continue("call", "GarageView.OnPressOpenHats", "frames", "1", "print", "GarageView",
                "call", "HatListItem[PirateHat].OnPress", "frames", "1", "answer", "Cl2Rc_TryBuyCustomItem", "!1", "call", "GarageView.OnPressBuyVehicle", "frames", "1");
            // The Crown's 2 of 5 parts show among the three hats' progress texts.
            Assert.Contains("  m_progressCount: 0/1" + Environment.NewLine + "  m_progressCount: 2/5" + Environment.NewLine + "  m_progressCount: 0/5", output);
            // The refused request carried custom item 2, the Pirate hat.
            Assert.Equal(2, HostTests.Sent<Cl2Rc_TryBuyCustomItem.Request>(EType.Cl2Rc_TryBuyCustomItem).m_customItemId);
            // The refused hat is still shown on the preview robot, while the kept hat and the
            // money stay unchanged.
            Assert.NotNull(Hub.CurrVehicleView.GetComponentInChildren<LevelObjects.Game.HatView>());
            Assert.Equal(-1, LocalStorage.Instance.m_hatId);
            Assert.Equal(400, Rc.Instance.Money);

            // A successful Crown purchase sets golds to 2000 and item 3, then Back returns to the
            // hub.
            HostTests.Continue("call", "HatListItem[Crown].OnPress", "answer", "Cl2Rc_TryBuyCustomItem", "{\"m_success\":true,\"m_golds\":2000,\"m_money\":400,\"m_itemId\":3,\"m_customItemId\":1}",
                "call", "GarageView.OnPressBuyVehicle", "frames", "1", "call", "SelectCharacterScreen.OnPressBack", "frames", "1");
            // The Crown is owned, kept as the hat, and stored under "LS.HatId".
            Assert.True(Rc.Instance.IsHaveCustomItem(1));
            Assert.Equal(1, LocalStorage.Instance.m_hatId);
            Assert.Equal(1, PlayerPrefs.GetInt("LS.HatId", -9));
            // back on the hub, the preview is the robot kept, with its hat and cannon
            Assert.StartsWith("m_vehicles[1]", Hub.CurrVehicleView.name);
            // The hub's preview carries the kept Crown's view.
            Assert.StartsWith("m_hats[1]", Hub.CurrVehicleView.GetComponentInChildren<LevelObjects.Game.HatView>().name);
            Assert.NotEmpty(PreviewWeapons(MMO.DbProxy.StaticData.EWeaponSlotType.AUTO1));
        }

        [Fact]
        public void WeaponShopShowsUpgradedStatsBuysAndEquipsIntoTheSlotAndPreview()
        {
            // the cannon had: its damage with two upgrades (60 + 20%)
            string output = Garage("frames", "2", "call", "SelectCharacterScreen.OnPressOpenBuyWeapons", "call", "WeaponsSlot[m_slots[0]].OnPressChange",
                "call", "SelectSlotWeapon.OnClickVehicleList", "1", "frames", "1", "print", "WeaponInfo");
            // The info text holds a newline character, while Environment.NewLine separates the
            // printed fields.
            Assert.Contains("  m_name: Cannon" + Environment.NewLine + "  m_infoText: Heavy shells\nUpgrades: +2" + Environment.NewLine + "  m_value: 72", output);
            // Picking the cannon sends an equip request with its item instance 4.
            Assert.Equal(4, HostTests.Sent<Cl2Rc_TryChangeEquipSlot.Request>(EType.Cl2Rc_TryChangeEquipSlot).m_itemInstanceId);

            // the machine gun, not had: its own stats; its purchase refused changes nothing, then bought it is equipped
            output = HostTests.Continue("call", "SelectSlotWeapon.OnClickVehicleList", "0", "frames", "1", "print", "WeaponInfo",
                "answer", "Cl2Rc_TryBuyWeapon", "!1", "call", "WeaponInfo.OnPressTryBuy", "frames", "1");
            Assert.Contains("  m_name: Machine gun" + Environment.NewLine + "  m_infoText: Fires fast" + Environment.NewLine + "  m_value: 10", output);
            // The refused request named weapon 0, and the account still lacks it.
            Assert.Equal(0, HostTests.Sent<Cl2Rc_TryBuyWeapon.Request>(EType.Cl2Rc_TryBuyWeapon).m_weaponId);
            Assert.False(Rc.Instance.IsHaveWeapon(0));

            // The purchase answer adds item 11, and the queued equip answer puts 11 in slot 0; two
            // frames let both be handled.
            HostTests.Continue("answer", "Cl2Rc_TryBuyWeapon", "{\"m_success\":true,\"m_golds\":9000,\"m_money\":400,\"m_itemId\":11,\"m_weaponId\":0,\"m_count\":1}",
                "answer", "Cl2Rc_TryChangeEquipSlot", "{\"m_equip\":{\"0\":11}}", "call", "WeaponInfo.OnPressTryBuy", "frames", "2");
            Assert.True(Rc.Instance.IsHaveWeapon(0));
            // After buying, the client requests the new item 11 for the slot, and the account's
            // AUTO1 slot holds it.
            Assert.Equal(11, HostTests.Sent<Cl2Rc_TryChangeEquipSlot.Request>(EType.Cl2Rc_TryChangeEquipSlot).m_itemInstanceId);
            Assert.Equal(11, Rc.Instance.TryGetEquipSlotValue(MMO.DbProxy.StaticData.EWeaponSlotType.AUTO1));
            // The slot's view shows the machine gun's database id and name.
            UI.MechSetup.WeaponsSlot slot = Example.Levels.Active("WeaponsSlot[m_slots[0]]") as UI.MechSetup.WeaponsSlot;
            Assert.Equal(0, slot.WeaponDbId);
            Assert.Equal("Machine gun", slot.m_name.text);

            // the minigun needs level 3: its price doesn't show
            HostTests.Continue("call", "SelectSlotWeapon.OnClickVehicleList", "2", "frames", "1");
            UI.MechSetup.WeaponInfo info = Object.FindObjectOfType<UI.MechSetup.WeaponInfo>();
            // The level requirement shows in place of the price.
            Assert.True(Shows(info.m_levelRequared));
            Assert.False(Shows(info.m_price));
        }
    }
}
