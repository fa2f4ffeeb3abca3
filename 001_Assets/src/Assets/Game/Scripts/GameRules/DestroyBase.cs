/*
 * Shows the health of two destroyable flags on two UI fill bars and raises an alert when one bar
 * drops. Each frame OnUpdate writes hp/hpMax of both flags into the bars, choosing which flag goes
 * to which bar by the local player's team. When the watched bar shrinks, it plays a sound and
 * starts the AnimateBaseHp flash, at most once every 5 seconds.
 */
using System.Collections;
using System.Collections.Generic;
using MMO.Client.Unity;
using MMO.Client.Unity.World.Objects;
using UnityEngine;
using UnityEngine.UI;
using LevelObjects;


namespace Rules
{
    public class DestroyBase : GameRules
    {
        public Destroyable m_redFlag;
        public Destroyable m_blueFlag;

        public Image m_redFlagHpView;
        public Image m_blueFlagHpView;

        public AudioSource m_audioBaseAttaked;
        /// <summary>
        /// Time of the last alert. It starts at 0, so no alert can fire during the first 5 seconds
        /// of play time.
        /// </summary>
        float m_fOldAttackTime;

        protected override void Init()
        {
        
        }

        /// <summary>
        /// Waits one frame, then switches the blue bar between a pink tint and white every 0.3 s
        /// while less than 4 s have passed. The check runs every 0.6 s, so the flash lasts about
        /// seven cycles (about 4.2 s), shorter than the 5 s throttle, so two flashes never overlap.
        /// </summary>
        IEnumerator AnimateBaseHp()
        {

            yield return null;
            float fStartTime = Time.time;
            while (Time.time - fStartTime < 4)
            {
                m_blueFlagHpView.color = new Color(1,0.4f,0.5f);
                yield return new WaitForSeconds(0.3f);
                m_blueFlagHpView.color = Color.white;
                yield return new WaitForSeconds(0.3f);
            }

            m_blueFlagHpView.color = Color.white;
        }

        protected override void OnUpdate()
        {
            bool bPlayAudio = false;
            if (Core.Game.Instance.Rules.LocalPlayer != null)
            { 
                if (Core.Game.Instance.Rules.LocalPlayer.Item.Team == 2)
                {
                    // Saved before the bar is overwritten so a drop since the last frame can be
                    // detected. Example: hp 300 of hpMax 500 gives a fill of 0.6.
                    float fOldBlueValue = m_blueFlagHpView.fillAmount;
                    m_redFlagHpView.fillAmount = m_redFlag.hp / (float)m_redFlag.hpMax;
                    m_blueFlagHpView.fillAmount = m_blueFlag.hp / (float)m_blueFlag.hpMax;

                    if (m_blueFlagHpView.fillAmount < fOldBlueValue)
                        bPlayAudio = true;
                }
                else
                {
                    // For any team other than 2 the flags swap bars: the blue bar shows m_redFlag
                    // and the red bar shows m_blueFlag.
                    float fOldBlueValue = m_blueFlagHpView.fillAmount;
                    m_redFlagHpView.fillAmount = m_blueFlag.hp / (float)m_blueFlag.hpMax;
                    m_blueFlagHpView.fillAmount = m_redFlag.hp / (float)m_redFlag.hpMax;

                    if (m_blueFlagHpView.fillAmount < fOldBlueValue)
                        bPlayAudio = true;
                }
            }

            if (bPlayAudio && Time.time - m_fOldAttackTime  > 5)
            {
                m_fOldAttackTime = Time.time;
                m_audioBaseAttaked.Play();
                StartCoroutine(AnimateBaseHp());
            }

        }
    }
}
