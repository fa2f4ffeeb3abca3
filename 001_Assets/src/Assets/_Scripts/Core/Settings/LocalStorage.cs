/*
 * Keeps four player settings in one lazily created instance: the first read of Instance loads them
 * from PlayerPrefs, code then changes the public fields in memory, and nothing reaches the device
 * until Save is called.
 */
using UnityEngine;

namespace Core {
    // What the game keeps on the device between runs, in PlayerPrefs
    public class LocalStorage {
        private static LocalStorage s_instance;

        public static LocalStorage Instance {
            get {
                if (s_instance == null) {
                    s_instance = new LocalStorage();
                    // Defaults when a key was never saved: an empty token, mech 0, and -1 for both
                    // hat and parachute.
                    s_instance.m_accessToken = PlayerPrefs.GetString("LS.AccessToken", "");
                    s_instance.m_selectedMech = PlayerPrefs.GetInt("LS.SelectedMech", 0);
                    s_instance.m_hatId = PlayerPrefs.GetInt("LS.HatId", -1);
                    s_instance.m_parachuteId = PlayerPrefs.GetInt("LS.ParachuteId", -1);
                }
                return s_instance;
            }
        }

        // the account's key on the reception server
        public string m_accessToken;
        public int m_selectedMech;
        public int m_hatId;
        public int m_parachuteId;

        /// <summary>
        /// Writes all four values under the same keys Instance reads, then PlayerPrefs.Save flushes
        /// them to storage.
        /// </summary>
        public void Save() {
            PlayerPrefs.SetString("LS.AccessToken", m_accessToken);
            PlayerPrefs.SetInt("LS.SelectedMech", m_selectedMech);
            PlayerPrefs.SetInt("LS.HatId", m_hatId);
            PlayerPrefs.SetInt("LS.ParachuteId", m_parachuteId);
            PlayerPrefs.Save();
        }
    }
}
