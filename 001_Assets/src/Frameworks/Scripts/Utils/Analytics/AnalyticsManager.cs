/*
 * Turns game moments into Unity Analytics custom events: each public method sends one event with a
 * fixed name and a small dictionary of parameters built from its arguments. The single instance is
 * created on first use and keeps no state of its own, so the methods can be called in any order;
 * Init only sets the user id on the analytics service.
 */
using System.Collections.Generic;

namespace Utils.Analytics
{
    // The game's analytics events, sent to the analytics service
    public class AnalyticsManager
    {
        private static AnalyticsManager s_instance;

        public static AnalyticsManager Instance
        {
            get
            {
                if (s_instance == null)
                    s_instance = new AnalyticsManager();
                return s_instance;
            }
        }

        public void OnLogin(bool success, string network, string result)
        {
            UnityEngine.Analytics.Analytics.CustomEvent("Login", new Dictionary<string, object>
            {
                { "success", success },
                { "network", network },
                { "result", result },
            });
        }

        public void SetCurrentScreen(string screen, string screenClass)
        {
            UnityEngine.Analytics.Analytics.CustomEvent("Screen", new Dictionary<string, object>
            {
                { "screen", screen },
                { "class", screenClass },
            });
        }

        public void OnDisconnectFromBattle(string server)
        {
            UnityEngine.Analytics.Analytics.CustomEvent("DisconnectFromBattle", new Dictionary<string, object>
            {
                { "server", server },
            });
        }

        /// <summary>
        /// A null result still sends the event, with kills and deads reported as 0; the two ping
        /// figures are passed through unchanged.
        /// </summary>
        public void OnBattleEnd(MMO.Client.Unity.World.Rules.PlayerInfo result, int maxPing, int accumPing)
        {
            UnityEngine.Analytics.Analytics.CustomEvent("BattleEnd", new Dictionary<string, object>
            {
                { "kills", result != null ? result.Kills : 0 },
                { "deads", result != null ? result.Deads : 0 },
                { "maxPing", maxPing },
                { "accumPing", accumPing },
            });
        }
    

        public void Init(string userId)
        {
            UnityEngine.Analytics.Analytics.SetUserId(userId);
        }

        /// <summary>
        /// Sends the event with an empty parameter dictionary, so only the fact that it happened is
        /// recorded.
        /// </summary>
        public void OnShowOurBanner()
        {
            UnityEngine.Analytics.Analytics.CustomEvent("ShowOurBanner", new Dictionary<string, object>());
        }

        public void OnBuyWeapon(string name, string userLevel)
        {
            UnityEngine.Analytics.Analytics.CustomEvent("BuyWeapon", new Dictionary<string, object>
            {
                { "name", name },
                { "user_level", userLevel },
            });
        }

        /// <summary>
        /// Hats and parachutes share OnBuyCustomItem, so both events carry the same four parameters
        /// and differ only in event name; hardPrice is stored under the key hard.
        /// </summary>
        public void OnBuyHat(string name, int price, bool hardPrice, bool vip)
        {
            OnBuyCustomItem("BuyHat", name, price, hardPrice, vip);
        }

        public void OnBuyParachute(string name, int price, bool hardPrice, bool vip)
        {
            OnBuyCustomItem("BuyParachute", name, price, hardPrice, vip);
        }

        /// <summary>
        /// The item's name goes under the key item here, not name as in the buy events.
        /// </summary>
        public void OnStartUpgrade(string kind, string name, int level, string upgrade, int price)
        {
            UnityEngine.Analytics.Analytics.CustomEvent("StartUpgrade", new Dictionary<string, object>
            {
                { "kind", kind },
                { "item", name },
                { "level", level },
                { "upgrade", upgrade },
                { "price", price },
            });
        }

        /// <summary>
        /// Builds the shared purchase payload; callers pass the event name, so another kind of
        /// custom item needs only one more one-line wrapper.
        /// </summary>
        private void OnBuyCustomItem(string eventName, string name, int price, bool hardPrice, bool vip)
        {
            UnityEngine.Analytics.Analytics.CustomEvent(eventName, new Dictionary<string, object>
            {
                { "name", name },
                { "price", price },
                { "hard", hardPrice },
                { "vip", vip },
            });
        }
    }
}
