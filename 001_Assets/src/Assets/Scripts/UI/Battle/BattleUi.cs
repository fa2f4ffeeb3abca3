/*
 * Drives the in-battle HUD. Start hides the in-game GUI, subscribes to Game events (game end,
 * local death, player connect, connection result) and to the auto-attack setting, starts a
 * half-second ping loop, and waits for the local player before showing controls and GUI. Update
 * compares the local player's HP fraction with the last seen value to flash a full-screen blood
 * overlay. Damage reports either spawn floating hit numbers, when the local player dealt the
 * damage, or turn a directional marker toward the attacker. Ping average and maximum build up
 * until the game-end event, which sends them to analytics, opens the results dialog and zeroes
 * joystick inputs; OnDestroy removes the five subscriptions Start added.
 */
using Core;
using Fabric.Answers;
using LevelObjects;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.World.Rules;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.Server.World.Objects;
using Rules;
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Utils;
using Utils.Analytics;
using Utils.Joystick;
using Utils.UiAnim;

namespace UI.Battle
{
    public class BattleUi : MonoBehaviour
    {
        public GameFinalDlg m_finalDlgPref;
        public Button m_videorecordBtn;
        public BattleMenuDlg m_battleMenu;
        public Text m_textPing;
        public TextEffectsPlayer m_myScore;
        public TextEffectsPlayer m_enamyScore;
        public Text m_roundTime;
        public Transform m_gameControlls;
        public Transform m_map;
        public Transform m_inGameGui;
        public Image m_blood;
        public Transform m_attackButton;
        public Transform m_reticle;
        public Transform m_sniperReticle;
        public Image m_bloodTarget;
        public Transform m_connectionLostDlg;
        public Image m_autoAttackDisable;
        public Image m_autoAttackEnable;
        public Canvas m_damageViewCanvas;
        public HitText m_hitPrefab;
        public TeamListDlg m_teamListDlg;
        public XpInfoView m_xpInfoView;
        public RespTimeDlg m_respTimeDlg;
        /// <summary>
        /// Value handed to the respawn dialog's timer on every local player death.
        /// </summary>
        public int m_iRespTime;
        /// <summary>
        /// Last HP fraction seen for the local player. It starts at 1.0, so the first drop from
        /// full health can trigger the blood flash.
        /// </summary>
        private float m_oldPlayerHp = 1.0f;
        private float m_fStartBattleTime;
        /// <summary>
        /// Moving average of ping, updated every half second with weight 1/10 per sample.
        /// </summary>
        private float m_fAccumPing;
        private int m_iMaxPing;
        private int m_iAccumFps;
        private int m_iMinFps;
        /// <summary>
        /// Handles for the running fade coroutines, kept so a new hit can stop the old fade before
        /// starting a fresh one.
        /// </summary>
        private Coroutine m_animBlood;
        private Coroutine m_animBloodTarget;

        /// <summary>
        /// The local player's entry from the game-end list. It stays null if no entry matches.
        /// </summary>
        private PlayerInfo m_gameResult;
        public void OnShowBattleMenu()
        {
            // The back-reference is set before activation, so the menu already has it when its own
            // activation callbacks run.
            m_battleMenu.BattleUi = this;
            m_battleMenu.gameObject.SetActive(true);
        }

        void Start()
        {
            // Sound is switched off, and the in-game GUI stays hidden until OnLocalPlayerConnected
            // turns it on.
            EntryPoint.AppEntry.Instance.EnableSound = false;
            {
                m_inGameGui.gameObject.SetActive(false);
            }

            m_fStartBattleTime = Time.time;
                AnalyticsManager.Instance.SetCurrentScreen("Battle", "Battle:MAIN");

            Application.targetFrameRate = 30;

            // Each of these subscriptions is removed again in OnDestroy.
            Game.Instance.OnGameEndResult += new Action<int, List<PlayerInfo>>(OnGameEndResult);
            Game.Instance.OnLocalPlayerDeath += new Action(OnLocalPlayerDeath);
            Game.Instance.OnConnectPlayer += OnConnectPlayer;
            // The ping loop has no exit and runs while this component lives.
            StartCoroutine(UpdatePingTime());

            var evt = "BattleStart";
            var parms = new Dictionary<string, object>();
            parms.Add("ping", Core.Game.Instance.NetGame.PingTime);
                Analytics.CustomEvent(evt, parms);

            // The callback runs once the local player exists and reveals the controls hidden
            // above.
            Game.Instance.WaitPlayerConnected(OnLocalPlayerConnected);

            // The attack button and the "disabled" icon show only when auto-attack is off, and the
            // "enabled" icon only when it is on. OnChangeAutoAttack repeats the same mapping.
            m_attackButton.gameObject.SetActive(!GameSettings.AutoAttackEnable);
            m_autoAttackDisable.gameObject.SetActive(!GameSettings.AutoAttackEnable);
            m_autoAttackEnable.gameObject.SetActive(GameSettings.AutoAttackEnable);
            GameSettings.onChangeAutoAttack += OnChangeAutoAttack;

            Game.Instance.OnConnectingResult += OnConnectingResult;
        }

        /// <summary>
        /// Only a failed connection is handled: the last server is reported to analytics and the
        /// connection-lost dialog is shown. A successful result does nothing here.
        /// </summary>
        private void OnConnectingResult(bool connect)
        {
            if (!connect)
            {
                AnalyticsManager.Instance.OnDisconnectFromBattle(Core.Game.Instance.NetGame.LastServer);
                m_connectionLostDlg.gameObject.SetActive(true);
            }
        }

        public void OnPressGameExit()
        {
            // The scene load is requested first, then the client is disconnected if one exists.
            Application.LoadLevel("Start");
            if (Reseption.RcClient.Instance != null)
            {
                Reseption.RcClient.Instance.Disconnect();
            }
        }

        void OnChangeAutoAttack()
        {
            m_attackButton.gameObject.SetActive(!GameSettings.AutoAttackEnable);
            m_autoAttackDisable.gameObject.SetActive(!GameSettings.AutoAttackEnable);
            m_autoAttackEnable.gameObject.SetActive(GameSettings.AutoAttackEnable);
        }

        private void OnLocalPlayerConnected(Item localPlayer)
        {
            localPlayer.PropertyChanged += Item_LocalPlayetPropChanged;
            m_gameControlls.gameObject.SetActive(true);
            m_inGameGui.gameObject.SetActive(true);
        }


        /// <summary>
        /// Hooks weapon switches on a player so the reticle is re-evaluated each time the active
        /// weapon changes.
        /// </summary>
        public void OnCreatePlayer(Player pl) {
            pl.onChangeActiveWeapon += OnLPChangeActiveWeapon;
        }

        void Item_LocalPlayetPropChanged(MMO.Client.Unity.Item item, string property, object value)
        {
        }

        void OnLPChangeActiveWeapon()
        {
            // Weapons with reticle_zoom above 1 (for example 4) swap to the sniper reticle and
            // camera sniper mode only while in first-person view. All other weapons always use the
            // normal reticle with sniper mode off.
            if (Game.Instance.Rules.LocalPlayer.ActiveWeapon.WeaponRecord.reticle_zoom>1)
            {
                m_reticle.gameObject.SetActive(!Game.Instance.Rules.LocalPlayer.FPSCamMode);
                m_sniperReticle.gameObject.SetActive(Game.Instance.Rules.LocalPlayer.FPSCamMode);

                if (Game.Instance.Rules.LocalPlayer.Camera3d != null) {
                    Game.Instance.Rules.LocalPlayer.Camera3d.SetSniperMode(Game.Instance.Rules.LocalPlayer.FPSCamMode);
                }
               
            }
            else
            {
                m_reticle.gameObject.SetActive(true);
                m_sniperReticle.gameObject.SetActive(false);

                if (Game.Instance.Rules.LocalPlayer.Camera3d != null)
                {
                    Game.Instance.Rules.LocalPlayer.Camera3d.SetSniperMode(false);
                }
            }
        }

        void Update()
        {
            // U hides this whole HUD object, and Escape opens the battle menu.
            if (Input.GetKeyDown(KeyCode.U))
            {
                gameObject.SetActive(false);
            }

            if (Input.GetKeyDown(KeyCode.Escape))
            {
                OnShowBattleMenu();
            }

            if (Game.Instance.Rules != null && Game.Instance.Rules.LocalPlayer != null)
            {
                // A drop of more than 0.01 (for example 0.80 to 0.75) stores the new value and
                // restarts the flash. Smaller drops keep the old value, so they add up until they
                // pass the threshold. Any rise, such as healing, raises the stored value without a
                // flash.
                if (m_oldPlayerHp - Game.Instance.Rules.LocalPlayer.HpProgress > 0.01f)
                {
                    m_oldPlayerHp = Game.Instance.Rules.LocalPlayer.HpProgress;
                    m_blood.gameObject.SetActive(true);
                    if (m_animBlood != null)
                    {
                        StopCoroutine(m_animBlood);
                    }
                    m_animBlood = StartCoroutine(AnimBlood());
                }
                else if (Game.Instance.Rules.LocalPlayer.HpProgress > m_oldPlayerHp)
                {
                    m_oldPlayerHp = Game.Instance.Rules.LocalPlayer.HpProgress;
                }
            }
        }

        /// <summary>
        /// Lowers alpha by 0.05 every 0.05 seconds starting from 1. After about 21 steps (roughly
        /// one second) alpha goes negative and the overlay is hidden.
        /// </summary>
        IEnumerator AnimBlood()
        {
            float alpha = 1.0f;
            m_blood.color = new Color(m_blood.color.r, m_blood.color.g, m_blood.color.b, alpha);
            do
            {
                yield return new WaitForSeconds(0.05f);
                alpha -= 0.05f;
                if (alpha < 0f)
                {
                    m_blood.gameObject.SetActive(false);
                    break;
                }
                m_blood.color = new Color(m_blood.color.r, m_blood.color.g, m_blood.color.b, alpha);
                m_blood.gameObject.SetActive(true);
            } while (true);
        }

        /// <summary>
        /// Opens the respawn dialog and starts its countdown from m_iRespTime.
        /// </summary>
        private void OnLocalPlayerDeath()
        {
            m_respTimeDlg.gameObject.SetActive(true);
            m_respTimeDlg.ShowTimer(m_iRespTime);
        }
        void OnDestroy()
        {
            Game.Instance.OnConnectingResult -= OnConnectingResult;
            Game.Instance.OnConnectPlayer -= OnConnectPlayer;
            Game.Instance.OnLocalPlayerDeath -= OnLocalPlayerDeath;
            Game.Instance.OnGameEndResult -= OnGameEndResult;
            GameSettings.onChangeAutoAttack -= OnChangeAutoAttack;
        }
        private void OnConnectPlayer(Item item)
        {
            m_teamListDlg.OnConnectPlayer(item);
        }
        /// <summary>
        /// Samples instantaneous fps (1 / deltaTime) every half second. It adds each sample to a
        /// running sum and keeps the lowest one.
        /// </summary>
        IEnumerator UpdateFrameTime()
        {
            m_iAccumFps = (int)(1 / Time.deltaTime);
            m_iMinFps = m_iAccumFps;
            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                int iFps = (int)(1 / Time.deltaTime);
                m_iAccumFps += iFps;
                if (iFps < m_iMinFps)
                {
                    m_iMinFps = iFps;
                }
            }
        }
        /// <summary>
        /// Every half second this refreshes the ping/fps label and updates the ping average and
        /// maximum. The maximum starts from the ping at the moment the loop begins.
        /// </summary>
        IEnumerator UpdatePingTime()
        {
            m_iMaxPing = Game.Instance.NetGame.PingTime;
            m_fAccumPing = 0;
            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                m_textPing.text = "Ping: " + Game.Instance.NetGame.PingTime.ToString() + "ms | fps:" + ((int)(1 / Time.deltaTime)).ToString();

                // Exponential average: starting at 0, a steady 100 ms ping gives 10, then 19, then
                // 27.1, approaching 100.
                m_fAccumPing += (Game.Instance.NetGame.PingTime - m_fAccumPing) / 10;
                if (Game.Instance.NetGame.PingTime > m_iMaxPing)
                {
                    m_iMaxPing = Game.Instance.NetGame.PingTime;
                }
            }
        }

        public void DumpStats()
        {
        }

        public void SetRoundTimer(int timeFromSv)
        {
            // At 10 seconds or less, the number goes through the text-effect player for an
            // animated countdown. Longer times are formatted by Time2Str, for example 75 becomes
            // "1:15".
            if (timeFromSv <= 10)
            {
                var textEffectPlayer = m_roundTime.GetComponent<TextEffectsPlayer>();
                textEffectPlayer.ChangeText(timeFromSv.ToString());
            }
            else
            {
                m_roundTime.text = Time2Str(timeFromSv);
            }
            m_roundTime.gameObject.SetActive(true);
        }

        public void SetTeamScores(int myScore, int enemyScore)
        {
            m_myScore.ChangeText(myScore.ToString());
            m_enamyScore.ChangeText(enemyScore.ToString());
        }

        public void OnShowCommandsInfoDlg()
        {
            // Toggles the team list based on whether it is currently active in the hierarchy.
            if (!m_teamListDlg.gameObject.activeInHierarchy)
            {
                m_teamListDlg.Show(true);
            }
            else
            {
                m_teamListDlg.Show(false);
            }
        }

        public void OnHoldSprintBtn()
        {
            // Sets the shared joystick "sprint" input to one. OnGameEndResult resets it to zero,
            // together with jump, attack and move.
            Joystick.SetValue("sprint", Vector4.one);
        }
        public void OnPressReload()
        {
            // Asks the server to put the active weapon into the Reload state. The weapon is
            // identified by its id and its slot type cast to a byte.
            MMO.Client.Unity.Operations.Cl2Sv_ChangeWeaponState.SendRequest(MMO.Client.Unity.NetGame.Instance, Core.Game.Instance.Rules.LocalPlayer.ActiveWeapon.Id, (byte)Core.Game.Instance.Rules.LocalPlayer.ActiveWeapon.Slot.Type, EWeaponState.Reload);
        }

        public void OnChangeViewBtn()
        {
            // The reticle check is run again because the sniper reticle depends on FPSCamMode,
            // which the view change just altered.
            Core.Game.Instance.Rules.LocalPlayer.OnChangeViewMode();
            OnLPChangeActiveWeapon();
        }

        public void OnPressShowMap()
        {
            m_map.gameObject.SetActive(true);
        }

        public void OnPressAutoAttack()
        {
            // Flips the stored flag between 0 and 1, writes it under both the plain key and the
            // "OptionsDlg"-prefixed key, saves, and then applies the setting.
            int value = PlayerPrefs.GetInt(GameSettings.PlayerPrefs_AutoAttack, 0);
            value = 1 - value;
            PlayerPrefs.SetInt(GameSettings.PlayerPrefs_AutoAttack, value);
            PlayerPrefs.SetInt("OptionsDlg" + GameSettings.PlayerPrefs_AutoAttack, value);
            PlayerPrefs.Save();
            GameSettings.ApplyAutoAttack();
        }

        public void OnHoldJumpBtn()
        {
            Joystick.SetValue("jump", Vector4.one);
        }

        public void OnPlayerDamageInfo(Item caster, Sv2Cl_DamageInfo data)
        {
            // Reports with no caster are ignored.
            if (caster == null) return;

            if (caster.Id == Core.Game.Instance.Rules.LocalPlayer.Item.Id)
            {
                // The hit number is anchored 100 units in front of the local camera and destroyed
                // after 1.5 seconds.
                Vector3 hitPos = Core.Game.Instance.Rules.LocalPlayer.Camera3d.Camera.transform.position + 100.0f * Core.Game.Instance.Rules.LocalPlayer.Camera3d.Camera.transform.forward;

                var hit = Instantiate(m_hitPrefab,m_damageViewCanvas.transform,false);
                hit.SetText(hitPos, data.damage.ToString());
                Destroy(hit.gameObject, 1.5f);

                m_xpInfoView.ShowDamageInfo(data);
            }
            else
            {
                // Both vectors are flattened onto the ground plane. targetDir points from the
                // attacker to the player, and the sign of the cross product with up tells left
                // from right.
                Vector3 forward = Core.Game.Instance.Rules.LocalPlayer.transform.forward;
                Vector3 targetDir = (Core.Game.Instance.Rules.LocalPlayer.transform.position - caster.Position).normalized;
                forward.y = 0;
                targetDir.y = 0;
                float direction = 0.0f, angleDir = 0.0f;

                float dotX = Vector3.Dot(Vector3.Cross(forward, targetDir), Vector3.up);
                if (dotX > 0)
                    direction = 1;
                else
                    direction = -1;

               
                angleDir = direction * Vector3.Angle(forward, targetDir);


                // For an attacker straight ahead, targetDir is opposite forward: the angle is 180
                // and the marker rotation is 0. For an attacker straight behind, the angle is 0
                // and the rotation is 180.
                m_bloodTarget.transform.rotation = Quaternion.Euler(0, 0, 180 - angleDir);

                if (m_animBloodTarget != null)
                {
                    StopCoroutine(m_animBloodTarget);
                }
                m_animBloodTarget = StartCoroutine(AnimateBloodTarget());
            }
        }
        /// <summary>
        /// Removes alpha by deltaTime each frame, so the marker fades over about one second before
        /// it is hidden.
        /// </summary>
        IEnumerator AnimateBloodTarget()
        {
            m_bloodTarget.gameObject.SetActive(true);
            float alpha = 1f;
            do
            {
                yield return null;
                m_bloodTarget.color = new Color(m_bloodTarget.color.r, m_bloodTarget.color.g, m_bloodTarget.color.b, alpha);
                alpha -= Time.deltaTime;
                if (alpha < 0.0f)
                {
                    break;
                }
            } while (true);
            m_bloodTarget.gameObject.SetActive(false);
        }

        /// <summary>
        /// Splits seconds into hours, minutes and seconds. Minutes get a leading zero only when
        /// hours are shown; seconds always get one below 10. For example, 3725 gives "1:02:05", 65
        /// gives "1:05" and 9 gives "0:09".
        /// </summary>
        public string Time2Str(int iTime)
        {
            int iSec = 0;
            int iMin = 0;
            int iHour = 0;
            int iVal = iTime;
            if (iVal >= 3600)
            {
                iHour = iVal / 3600;
                iVal %= 3600;
            }
            if (iVal >= 60)
            {
                iMin = iVal / 60;
                iVal %= 60;
            }
            iSec = iVal;

            var strTime = string.Empty;
            if (iHour > 0)
            {
                strTime = iHour.ToString() + ":";
            }

            if (iMin < 10 && iHour > 0)
                strTime += "0" + iMin.ToString() + ":";
            else
                strTime += iMin.ToString() + ":";

            if (iSec < 10 && (iMin > 0 || iHour > 0))
                strTime += "0" + iSec.ToString();
            else if (iSec < 10)
                strTime += "0" + iSec.ToString();
            else
                strTime += iSec.ToString();

            return strTime;
        }

        private void OnGameEndResult(int iWinnerTeam, List<PlayerInfo> arInfo)
        {
            DumpStats();
            // Finds the local player's entry by matching AvatarId to the local player's item id.
            // If several entries match, the last one wins.
            foreach (var info in arInfo)
            {
                if (info.AvatarId == Core.Game.Instance.Rules.LocalPlayer.Item.Id)
                {
                    m_gameResult = info;
                }
            }

            m_inGameGui.gameObject.SetActive(false);
            // The results dialog is created as a child of this HUD and filled with the winner team
            // and all player entries.
            var final = Instantiate(m_finalDlgPref);
            final.transform.SetParent(transform, false);
            final.Init(iWinnerTeam, arInfo);
            var myId = Core.Game.Instance.NetGame.Avatar.Id;
           
                // Sends the local result along with the peak ping and the average ping truncated
                // to an int.
                AnalyticsManager.Instance.OnBattleEnd(m_gameResult, m_iMaxPing, (int)m_fAccumPing);

            // All joystick inputs are zeroed so no held sprint, jump, attack or move value carries
            // past the end of the game.
            Joystick.SetValue("sprint", Vector4.zero);
            Joystick.SetValue("jump", Vector4.zero);
            Joystick.SetValue("attack", Vector4.zero);
            Joystick.SetValue("move", Vector4.zero);
        }
    }
}
