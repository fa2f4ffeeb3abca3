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
    }
}
