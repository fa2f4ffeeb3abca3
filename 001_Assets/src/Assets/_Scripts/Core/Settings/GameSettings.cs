/*
 * Supplies connection defaults for the network settings, plus static helpers that read user
 * preferences from PlayerPrefs, with fallbacks from RemoteSettings, and apply them to render
 * quality and audio. For draw distance, auto attack and camera sensitivity, the Apply methods only
 * invoke static Action callbacks, leaving subscribers to reread the values through the getters.
 */
using System;
using MMO.Client.Unity;
using MMO.Common;
using Core;

using UnityEngine;

namespace Core {
    public class GameSettings : NetSettings {
        public GameSettings() {
            this.ApplicationName = "MMO";
            this.ServerAddress = "23:5040";
            this.WorldName = "Start";
        }

        /// <summary>
        /// PlayerPrefs keys for each stored setting.
        /// </summary>
        public static readonly String PlayerPrefs_Region = "Op2.Region";
        public static readonly String PlayerPrefs_RenderQuality = "Op2.RenderQuality";
        public static readonly String PlayerPrefs_ControlId = "Op2.ControlId";
        public static readonly string PlayerPrefs_Sound = "Op2.Sound";
        public static readonly string PlayerPrefs_AutoAttack = "Op2.AutoAttack";
        public static readonly string PlayerPrefs_MaxDist = "Op2.MaxDist";
        public static readonly string PlayerPrefs_Sens = "Op2.Sens";

        /// <summary>
        /// Inverted flag: a stored 0, or no stored value, means enabled, and any other value
        /// disables it.
        /// </summary>
        public static bool AutoAttackEnable {
            get {
                int enabled = PlayerPrefs.GetInt(PlayerPrefs_AutoAttack, 0);
                return (enabled == 0);
            }
        }

        /// <summary>
        /// Screens 1280 pixels wide or narrower use the low-device remote value (default 2); wider
        /// screens use the default key (default 1).
        /// </summary>
        public static int GetDefaultRenderQuality() {
            int quality = RemoteSettings.GetInt("DefaultQuality", 1);

            if (Screen.width <= 1280) {
                quality = RemoteSettings.GetInt("DefaultQuality_LowDevices", 2);
            }

            return quality;
        }

        /// <summary>
        /// The stored sensitivity is a 0–100 percentage mapped linearly to 16–60; the default of 30
        /// gives 0.3, and 16 + 44 × 0.3 = 29.2. The remote float default is truncated to an int.
        /// </summary>
        public static float GetCameraSens() {
            int udSens = PlayerPrefs.GetInt(PlayerPrefs_Sens, (int)RemoteSettings.GetFloat("DefaultCameraSens", 30));
            float uSens = udSens / 100.0f;
            return 16f + 44f * uSens;
        }

        /// <summary>
        /// Level 0 or any unknown level gives 150, level 1 gives 130 and level 2 gives 100.
        /// </summary>
        public static float GetMaxFar() {
            float selectedFar = 150.0f;
            int maxFarLevel = PlayerPrefs.GetInt(PlayerPrefs_MaxDist, 0);
            if (maxFarLevel == 1) {
                selectedFar = 130.0f;
            } else if (maxFarLevel == 2) {
                selectedFar = 100.0f;
            }

            return selectedFar;
        }

        /// <summary>
        /// The matching Apply method notifies the subscribers; when the field is null, nothing is
        /// called.
        /// </summary>
        public static Action onChangeMaxDist;
        public static Action onChangeAutoAttack;
        public static Action onChangeCameraSens;

        public static void ApplyMaxDist() {
            if (onChangeMaxDist != null) {
                onChangeMaxDist();
            }
        }

        public static void ApplyAutoAttack() {
            if (onChangeAutoAttack != null) {
                onChangeAutoAttack();
            }
        }

        public static void ApplyCameraSens() {
            if (onChangeCameraSens != null) {
                onChangeCameraSens();
            }
        }

        /// <summary>
        /// Uses the stored level, or the screen-based default when none is stored.
        /// </summary>
        public static void ApplyRenderQuality() {
            int renderQuality = PlayerPrefs.GetInt(PlayerPrefs_RenderQuality, GetDefaultRenderQuality());
            QualitySettings.SetQualityLevel(renderQuality);
        }

        /// <summary>
        /// A stored 0, or no stored value, means sound on; any other value mutes and pauses the
        /// listener.
        /// </summary>
        public static void ApplySound() {
            int snd = PlayerPrefs.GetInt(PlayerPrefs_Sound, 0);
            if (snd == 0) {
                AudioListener.volume = 1.0f;
                AudioListener.pause = false;
            }
            else {
                AudioListener.volume = 0.0f;
                AudioListener.pause = true;
            }
        }
    }
}
