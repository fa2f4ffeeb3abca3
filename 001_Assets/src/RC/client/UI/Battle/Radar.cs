/*
 * Rotates and scrolls a minimap image around the local player and places safe-zone and death-zone
 * circles, refreshing every 0.1 s from a coroutine. The coroutine starts when the local player
 * connects, if the object is active. It also starts on enable when big-map mode is on or the radar
 * has not been started. It waits for Game.Instance.Rules, reads the local player and the scene's
 * GameZone once, then loops. World x/z map to UI units by a factor of 1.24, with a 100-unit shift
 * on x.
 */
using UnityEngine;
using System.Collections;
using Core;
using LevelObjects;
using Core.Weapon;
using System.Collections.Generic;
using MMO.Client.Unity;

namespace UI
{
    public class Radar : MonoBehaviour
    {
        public UnityEngine.UI.Image m_view;
        public RectTransform m_safeZone;
        public RectTransform m_deathZone;

        bool m_inited = false;
        void Start()
        {
            Game.Instance.WaitPlayerConnected(OnLocalPlayerConnected);
        }

        void OnLocalPlayerConnected(Item player)
        {
            if(gameObject.activeInHierarchy)
            {
                m_inited = true;
                StartCoroutine(UpdateRadar());
            }
            else
            {
                m_inited = false;
            }
        }

        /// <summary>
        /// Switches the loop to the big-map mapping and makes OnEnable start a coroutine every
        /// time.
        /// </summary>
        public bool m_bigMapMode = false;
        public void OnEnable()
        {
            if (m_bigMapMode || !m_inited)
                StartCoroutine(UpdateRadar());
        }

        /// <summary>
        /// Clearing the flag lets the next OnEnable start a fresh coroutine.
        /// </summary>
        public void OnDisable()
        {
            m_inited = false;
        }

        IEnumerator UpdateRadar()
        {
            yield return new WaitForSeconds(0.5f);
            while (true)
            {
                if (Game.Instance.Rules != null)
                    break;
                yield return new WaitForSeconds(0.1f);
            }
            m_inited = true;
            // GameZone is looked up once; if none exists, the zone circles are never moved.
            var gameZone = FindObjectOfType<MMO.Server.World.Objects.GameZone>();

            Player pl = Core.Game.Instance.Rules.LocalPlayer;

            while (true)
            {
                yield return new WaitForSeconds(0.1f);
                if (!m_bigMapMode)
                {
                    // Minimap mode rotates by the player's yaw and moves the map opposite to the
                    // player, e.g. a player at x=10, z=0 with yaw 0 gives local position (87.6,
                    // 0).
                    m_view.transform.rotation = Quaternion.Euler(0, 0, pl.transform.rotation.eulerAngles.y);
                    m_view.transform.localPosition = Quaternion.Euler(0, 0, pl.transform.rotation.eulerAngles.y) * new Vector3(-pl.transform.position.x * 1.24f + 100, -pl.transform.position.z * 1.24f, 0);
                }
                else
                {
                    // Big-map mode places the map at the player's scaled position and turns it by
                    // -yaw-180.
                    m_view.transform.rotation = Quaternion.Euler(0, 0, -pl.transform.rotation.eulerAngles.y - 180);
                    m_view.transform.localPosition = new Vector3(pl.transform.position.x * 1.24f - 100, pl.transform.position.z * 1.24f, 0);
                }

                if (gameZone != null)
                {
                    // Circle diameter is 2 * radius * 1.24, e.g. radius 50 gives 124 UI units.
                    m_safeZone.localPosition = new Vector3(gameZone.targetCenterX * 1.24f - 100, gameZone.targetCenterY * 1.24f, 0);
                    m_safeZone.sizeDelta = new Vector2(gameZone.targetRadius * 2 * 1.24f, gameZone.targetRadius * 2 * 1.24f);

                    m_deathZone.localPosition = new Vector3(gameZone.centerX * 1.24f - 100, gameZone.centerY * 1.24f, 0);
                    m_deathZone.sizeDelta = new Vector2(gameZone.radius * 2 * 1.24f, gameZone.radius * 2 * 1.24f);
                }
            }
        }
    }
}
