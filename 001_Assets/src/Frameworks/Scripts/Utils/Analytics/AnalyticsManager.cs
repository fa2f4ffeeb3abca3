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
    }
}
