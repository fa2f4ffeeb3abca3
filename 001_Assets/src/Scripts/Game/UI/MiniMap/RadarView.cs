/*
 * Draws nearby players as friend or enemy markers on a radar. Two coroutines start on enable: one
 * repositions markers every 0.3s, and one removes markers of avatars that no longer exist once a
 * second. Both share m_cash, which maps avatar id to its marker.
 */
using System.Collections;
using System.Collections.Generic;
using MMO.Client.Unity;
using MMO.Common;
using UnityEngine;

namespace UI.MiniMap
{
    public class RadarView : MonoBehaviour
    {
        public RectTransform m_friendPref;
        public RectTransform m_enamyPref;
        
        public LayerMask m_layerMask;

        public RectTransform m_elementsRoot;

        public float m_size;

        /// <summary>
        /// Markers keyed by avatar id, created on demand by GetElement and removed by either
        /// coroutine.
        /// </summary>
        private Dictionary<int, RectTransform> m_cash = new Dictionary<int, RectTransform>();

        /// <summary>
        /// Returns the cached marker for the id. Otherwise it instantiates the prefab under the
        /// root and caches it, so a given id keeps the prefab it was first created with.
        /// </summary>
        private RectTransform GetElement(int itemId, RectTransform pref)
        {
            RectTransform element = null;
            if (!m_cash.TryGetValue(itemId, out element))
            {
                element = Instantiate(pref);
                element.SetParent(m_elementsRoot, false);
                m_cash.Add(itemId, element);
            }

            return element;
        }

        private void OnEnable()
        {
            StartCoroutine(UpdateRadar());
            StartCoroutine(ClearUpRadar());
        }

        IEnumerator ClearUpRadar()
        {
            while (true)
            {
                yield return new WaitForSeconds(1.0f);
                // Removing from the dictionary invalidates its enumerator, hence the break. At
                // most one stale marker is removed per second.
                foreach (var kv in m_cash)
                {
                    Item item = null;
                    if (!NetGame.Instance.TryGetItem(MMO.Common.EItemType.Avatar, kv.Key, out item))
                    {
                        Destroy(kv.Value.gameObject);
                        m_cash.Remove(kv.Key);
                        break;
                    }
                }
            }
        }

        IEnumerator UpdateRadar()
        {
            while(true)
            {
                yield return new WaitForSeconds(0.3f);
                
                // Waits for the next tick while the item table or the avatar category is missing.
                if (Core.Game.Instance.NetGame.Items == null)
                    continue;

                if (!Core.Game.Instance.NetGame.Items.ContainsKey(MMO.Common.EItemType.Avatar))
                    continue;
                
                foreach (var it in Core.Game.Instance.NetGame.Items[EItemType.Avatar])
                {
                    bool bFind = false;
                    // Server AI users and avatars with team 0 or less are skipped entirely, so
                    // their existing markers are kept.
                    if (it.Value.IsServerAiUser)
                    {
                        continue;
                    }


                    if (it.Value.Team <= 0)
                    {
                        continue;
                    }

                    if (it.Value.State == EItemStates.Alive)
                    {
                        var pos = it.Value.Position - Core.Game.Instance.LocalPlayerPos;
                        var magn = pos.sqrMagnitude;
                        // Only alive avatars within 200 units get a marker (squared distance under
                        // 40000).
                        if (magn < 200f * 200f)
                        {
                            RectTransform el = null;
                            if (it.Value.Team == Core.Game.Instance.Rules.LocalPlayer.Item.Team)
                            {
                                el = GetElement(it.Value.Id, m_friendPref);
                            }
                            else
                            {
                                el = GetElement(it.Value.Id, m_enamyPref);
                            }
                            // Scales the offset so 200 units maps to m_size; at 100 units the
                            // marker sits at m_size/2. The next line moves world x/z into UI x/y.
                            el.localPosition = pos.normalized * m_size * pos.magnitude / 200f;
                            el.localPosition = new Vector3(el.localPosition.x, el.localPosition.z, 0);
                            bFind = true;
                        }
                    }

                    // Avatars that are dead or out of range lose their marker immediately.
                    if (!bFind && m_cash.ContainsKey(it.Value.Id))
                    {
                        Destroy(m_cash[it.Value.Id].gameObject);
                        m_cash.Remove(it.Value.Id);
                    }
                }
            }
        }
    }
}
