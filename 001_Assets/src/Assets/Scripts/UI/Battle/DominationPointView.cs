/*
 * Shows one domination point as a HUD marker. Assigning DominationPoint subscribes to the point's
 * progress and team events and applies their current values immediately, so the property must be
 * set before those handlers run. The progress bar is coloured friend or enemy by comparing the
 * local avatar's team with the owning team, or with the capturing team while the point is neutral.
 * Unless UiMode is set, LateUpdate pins the marker to the point's screen position, clamped to the
 * centre of the view, and shows an arrow when the point lies outside that region.
 */
using Core;
using MMO.Client.Unity;
using MMO.Common.NetData;
using MMO.Server.World.Objects;
using System;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Battle
{
    public class DominationPointView : MonoBehaviour
    {
        public Color m_friendColor;
        public Color m_enamyColor;
        public Color m_neutralColor;

        public Transform m_arrow;
        public Text m_pointName;
        public Image m_bg;
        public Image m_progress;

        /// <summary>
        /// Serialized radius value. It is not read by the shown methods.
        /// </summary>
        public float m_rad;
        private DominationPoint m_domPoint;

        public bool UiMode { get; set; }

        public DominationPoint DominationPoint
        {
            get { return m_domPoint; }
            // Each assignment adds handlers to the new point, and the current progress and team
            // are pushed through them at once.
            set
            {
                m_domPoint = value;
                m_domPoint.onChangeCaptureProgress += OnChangeProgress;
                m_domPoint.onChangeTeam += OnChangeTeam;
                OnChangeProgress(m_domPoint.captureProgress);
                OnChangeTeam(m_domPoint.teamId);

                m_pointName.text = m_domPoint.m_name;
            }
        }

        void Start()
        {
            if (UiMode)
            {
                m_arrow.gameObject.SetActive(false);
            }

            // The initial colour waits for the local avatar, because the team comparison needs
            // NetGame.Instance.Avatar.
            Game.Instance.WaitPlayerConnected((MMO.Client.Unity.Item obj) =>
            {
                if (NetGame.Instance.Avatar.Team == m_domPoint.teamId)
                {
                    m_progress.color = m_friendColor;
                }
                else if (m_domPoint.teamId == 0)
                {
                    m_progress.color = m_neutralColor;
                }
                else
                {
                    m_progress.color = m_enamyColor;
                }
            });
        }

        void OnChangeProgress(float progress)
        {
            // While the point is neutral (teamId 0), the colour follows whoever is capturing it.
            // Once it is owned, the colour follows the owner.
            if (m_domPoint.teamId == 0)
            {
                if (NetGame.Instance.Avatar.Team == m_domPoint.captureTeam)
                {
                    m_progress.color = m_friendColor;
                }
                else
                {
                    m_progress.color = m_enamyColor;
                }
            }
            else
            {
                if (NetGame.Instance.Avatar.Team == m_domPoint.teamId)
                {
                    m_progress.color = m_friendColor;
                }
                else
                {
                    m_progress.color = m_enamyColor;
                }
            }

            m_progress.fillAmount = progress;
        }

        void OnChangeTeam(int team)
        {
            // A neutral point gets the neutral background colour. An owned point shows a full
            // progress bar.
            if (team == 0)
            {
                m_bg.color = m_neutralColor;
            }
            else
            {
                m_progress.fillAmount = 1.0f;
            }


        }

        void LateUpdate()
        {
            if (UiMode)
            {
                return;
            }

            Camera cam = Camera.main;


            if (cam != null)
            {
                float screenDist = 0.3f;
                Vector3 localPos = cam.transform.InverseTransformPoint(DominationPoint.transform.position) ;
                // Points behind the camera have local z forced up to 1, so they project in front
                // of it instead of appearing mirrored.
                localPos.z = Mathf.Max(localPos.z, 1f);

                Vector3 relativePos = cam.WorldToViewportPoint(cam.transform.TransformPoint(localPos));

                // With screenDist 0.3, the marker stays inside viewport 0.3–0.7 on both axes. A
                // point at viewport x 0.9 shows the arrow and is placed at x 0.7.
                if (relativePos.x < screenDist || relativePos.x > (1f - screenDist) || relativePos.y < screenDist || relativePos.y > (1f - screenDist))
                {
                    m_arrow.gameObject.SetActive(true);
                    // Calculating the angle of the arrow
                    Vector3 tempVector = relativePos - new Vector3(0.5f, 0.5f, 0f);
                    tempVector.z = 0;
                    tempVector.Normalize();
                    // The angle is measured from screen centre: a point to the right gives 0°, and
                    // a point above gives 90°.
                    float arrowAngle = Mathf.Atan2(tempVector.y, tempVector.x) * Mathf.Rad2Deg;

                    m_arrow.rotation = Quaternion.AngleAxis(arrowAngle, Vector3.forward);
                }
                else
                {
                    m_arrow.gameObject.SetActive(false);
                }

                relativePos = new Vector3(Mathf.Clamp(relativePos.x, screenDist, 1f - screenDist), Mathf.Clamp(relativePos.y, screenDist, 1f - screenDist), relativePos.z);
                transform.position = cam.ViewportToScreenPoint(relativePos);
            }
        }
    }
}
