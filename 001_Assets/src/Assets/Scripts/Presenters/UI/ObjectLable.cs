/*
 * Floating name and health label that follows a world anchor on screen. Each LateUpdate projects
 * the anchor through the local player's camera, hides the content when the anchor is behind the
 * camera, picks a near or far view at 30 units, and destroys the label once the anchor is gone.
 * SetHpProgress and LateUpdate share a damage timer: the main bar moves at once, and a second bar
 * catches up a second later through AnimateOldHp. The targeting and emoji methods drive their own
 * images separately.
 */
using System.Collections;
using System.Collections.Generic;
using LevelObjects;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class ObjectLable : MonoBehaviour
    {
        /// <summary>
        /// Target colors at 60% alpha; SetTargetingProgress alternates between them to make the
        /// lock blink.
        /// </summary>
        private static Color RED = new Color(1, 0, 0, 0.6f);
        private static Color WHITE = new Color(1, 1, 1, 0.6f);
        public Text m_name;
        public Transform m_content;
        public Image m_hpProgress;
        public Image m_hp;
        public Image m_OldHpProgress;
        public Color m_friendColor;
        public Color m_enamyColor;
        public Image m_targetMask;
        public Image m_targetLock;
        public Image m_emojiCloud;
        public Image m_emojiView;
        public Transform m_higthDistView;
        public Transform m_lowDistView;
        /// <summary>
        /// Set by SetHpProgress when a change starts; LateUpdate reads them to start the trailing
        /// bar animation one second later, then clears m_inDown.
        /// </summary>
        private float m_beginDamageTime;
        private bool m_inDown;

		public Transform Anchore { get; set; }

		private bool m_bIsEnemy = true;
		public bool LocalPlayer
		{
			set
			{
				m_name.gameObject.SetActive(false);
				m_hpProgress.color = m_friendColor;
			}
		}

        public bool IsEnemy
        {
	        get { return m_bIsEnemy; }
	        set
	        {
		        // Colors change only on a real transition, and the field starts true, so a first
		        // assignment of true leaves the prefab's own colors in place.
		        if (m_bIsEnemy != value)
		        {
			        if (value)
			        {
				        m_name.color = Color.red;
                        m_hpProgress.color = m_enamyColor;
					}
			        else
			        {
				        m_name.color = Color.white;
				        m_hpProgress.color = m_friendColor;
					}
		        }
				m_bIsEnemy = value;
	        }
        }

		

        /// <summary>
        /// Resets the lock to double size and white, ready for SetTargetingProgress to shrink it.
        /// </summary>
        public void StartTargeting()
        {
            m_targetMask.gameObject.SetActive(true);
            m_targetLock.transform.localScale = new Vector3(2, 2, 2);
            m_targetLock.color = WHITE;
            m_targetMask.color = WHITE;
        }

        public void StopTargeting()
        {
            m_targetMask.gameObject.SetActive(false);
        }

        /// <summary>
        /// progress runs from 0 to 1. Above 0.99 the lock sits at full size and flips between red
        /// and white on alternate frames. Otherwise it stays white, is hidden up to 0.05, and
        /// scales from 2 down to 1, e.g. 0.5 gives 1.5.
        /// </summary>
        public void SetTargetingProgress(float progress)
        {
            if (progress > 0.99f)
            {
                m_targetLock.transform.localScale = Vector3.one;
                if (Time.frameCount % 2 == 0)
                {
                    m_targetLock.color = RED;
                    m_targetMask.color = RED;
                }
                else
                {
                    m_targetLock.color = WHITE;
                    m_targetMask.color = WHITE;
                }
            }
            else
            {
                m_targetLock.color = WHITE;
                m_targetMask.color = WHITE;
                if (progress > 0.05f)
                {
                    m_targetLock.gameObject.SetActive(true);
                }
                else
                {
                    m_targetLock.gameObject.SetActive(false);
                }
                m_targetLock.transform.localScale = Vector3.Lerp(new Vector3(2, 2, 2), Vector3.one, progress);
            }
        }

        /// <summary>
        /// The main bar jumps to the new value, but the trailing bar follows at once only when the
        /// value rises, so on damage it keeps the old level. The timer starts only on the first
        /// call since the last catch-up, so a burst of hits is timed from the first hit.
        /// </summary>
        public void SetHpProgress(float fProgress)
        {
            m_hpProgress.fillAmount = fProgress;
            if (m_OldHpProgress.fillAmount < fProgress)
                m_OldHpProgress.fillAmount = fProgress;

            if (!m_inDown)
            {
                m_beginDamageTime = Time.time;
                m_inDown = true;
            }
        }
        /// <summary>
        /// Lerps the trailing bar toward fillTarget over one second, because the elapsed seconds
        /// are the lerp factor; e.g. going from 0.8 to 0.5 reads 0.65 after half a second. Once
        /// past one second it snaps to the target and ends.
        /// </summary>
        IEnumerator AnimateOldHp(float fillTarget)
        {
            float startTime = Time.time;
            float startFill = m_OldHpProgress.fillAmount;
            while (true)
            {
                m_OldHpProgress.fillAmount = Mathf.Lerp(startFill, fillTarget, Time.time - startTime);
                if (Time.time - startTime > 1.0f)
                {
                    m_OldHpProgress.fillAmount = fillTarget;
                    break;
                }
                yield return null;
            }
        }

        /// <summary>
        /// Unknown emoji names are ignored. Cancelling the pending hide first restarts the 4-second
        /// timer, so a new emoji stays up for the full time.
        /// </summary>
        public void OnShowEmoji(string emoji)
        {
            var emo = Factory.Instance.FindEmoji(emoji);
            if (emo.HasValue)
            {
                m_emojiView.sprite = emo.Value.m_sprite;
                m_emojiCloud.gameObject.SetActive(true);
                CancelInvoke("HideEmoji");
                Invoke("HideEmoji", 4);
            }
        }

        void HideEmoji()
        {
            m_emojiCloud.gameObject.SetActive(false);
        }

        void LateUpdate()
        {
            // A destroyed anchor compares equal to null through Unity's overloaded ==, so the
            // label removes itself along with its target.
            if (Anchore == null)
            {
				EntryPoint.AppEntry.DestroyGameObject(gameObject, 0);
                return;
            }
			
            // Without a local player nothing is positioned, and the damage catch-up below is also
            // deferred.
            if (Core.Game.Instance.Rules.LocalPlayer == null)
            {
               return;
            }
            var camera = Core.Game.Instance.Rules.LocalPlayer.Camera3d.Camera;
            if (camera != null)
            {
                var pos = camera.WorldToScreenPoint(Anchore.position);
                // Positive z means the anchor is in front of the camera; behind it the projected
                // point would be mirrored, so the content is hidden.
                if (pos.z > 0)
                {
                    this.m_content.gameObject.SetActive(true);
                    transform.position = pos;
                }
                else
                {
                    this.m_content.gameObject.SetActive(false);
                }


                // Beyond 30 units from the camera, the far view replaces the near one.
                if (Vector3.Distance(camera.transform.position, Anchore.position) > 30)
                {
                    this.m_lowDistView.gameObject.SetActive(false);
                    this.m_higthDistView.gameObject.SetActive(true);

                }
                else
                {
                    this.m_lowDistView.gameObject.SetActive(true);
                    this.m_higthDistView.gameObject.SetActive(false);
                }
            }

            // One second after the first change, animate the trailing bar down to wherever the
            // main bar is now.
            if (m_inDown && Time.time - m_beginDamageTime > 1.0f)
            {
                m_inDown = false;
                StartCoroutine(AnimateOldHp(m_hpProgress.fillAmount));
            }
        }
    }
}
