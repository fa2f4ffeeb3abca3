/*
 * Builds the in-match scoreboard. TeamListDlg creates one InGameTeamListElement per connecting
 * non-AI player and fades the list in or out. Each element listens to its item's destroy and
 * property events and to the rules' local-team change. It keeps its labels current, moves itself
 * under the own-team or enemy list, and reorders its siblings by kills.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using MMO.Client.Unity;
using MMO.Client.Unity.Items;
using EntryPoint;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class InGameTeamListElement : MonoBehaviour
    {
        public Text           m_name;
        public Text           m_kills;
        public Text           m_death;
        public Text           m_level;

        /// <summary>
        /// Null until Init, and reset to null when the item is destroyed; OnEnable and OnDestroy
        /// check it before use.
        /// </summary>
        private Item          m_item;
        public int           Kills { get; private set; }

        private RectTransform m_myTeamList;
        private RectTransform m_enamyTeamList;

        void OnEnable()
        {
            if (m_item == null)
                return;

            AvatarItem itemAvatar = m_item as AvatarItem;
            if (itemAvatar != null)
            {
                m_name.text = Core.Game.Instance.LocalizeString(m_item.Name);
                m_kills.text = itemAvatar.KillsStats.ToString();
                m_death.text = itemAvatar.DeathStats.ToString();
                m_level.text = Core.Game.Xp2LevelName(itemAvatar.Xp);
            }
        }
        void OnDestroy()
        {
            if (Core.Game.Instance.Rules != null)
            {
                Core.Game.Instance.Rules.onChangeLocalPlayerTeam -= OnLocalPlayerChangeTeam;
            }
            if(m_item != null)
            {
                m_item.OnDestroy -= OnItemDestroy;
                m_item.PropertyChanged -= OnPropChanged;
                m_item.SetProperty -= OnSetProperty;
            }
        }
        public void Init(Item item, RectTransform myTeam, RectTransform enamyTeam)
        {
            m_item = item;
            m_item.OnDestroy += OnItemDestroy;
            m_item.PropertyChanged += OnPropChanged;
            m_item.SetProperty += OnSetProperty;

            m_myTeamList = myTeam;
            m_enamyTeamList = enamyTeam;
            // OnEnable returns early while m_item is null, so it is called again here once the
            // item is set, filling the labels.
            OnEnable();

            Core.Game.Instance.Rules.onChangeLocalPlayerTeam += OnLocalPlayerChangeTeam;

            // Placement compares against the local player's item, so it is only done now if that
            // item exists; otherwise it waits for the team-change event.
            if (Core.Game.Instance.Rules.LocalPlayer != null && Core.Game.Instance.Rules.LocalPlayer.Item != null)
                OnLocalPlayerChangeTeam();
        }

        private void OnSetProperty(Item item)
        {
            if (item.IsServerAiUser)
                Destroy(gameObject);
        }
        private void OnPropChanged(Item item, string name, object val)
        {
            if (MMO.Common.ItemPropertiesName.Xp == name)
            {
                AvatarItem itemAvatar = m_item as AvatarItem;
                m_level.text = Core.Game.Xp2LevelName(itemAvatar.Xp);
            }
            else if (MMO.Common.ItemPropertiesName.Name == name)
            {
                m_name.text = Core.Game.Instance.LocalizeString(m_item.Name);
            }
            else if (MMO.Common.World.Rules.Base.Property_ItemDeads == name)
            {
                AvatarItem itemAvatar = m_item as AvatarItem;
                m_death.text = itemAvatar.DeathStats.ToString();
            }
            else if(MMO.Common.World.Rules.Base.Property_ItemTeam == name)
            {
                OnLocalPlayerChangeTeam();
            }
            else if (MMO.Common.World.Rules.Base.Property_ItemKills == name)
            {
                AvatarItem itemAvatar = m_item as AvatarItem;  
                Kills = itemAvatar.KillsStats;
                m_kills.text = itemAvatar.KillsStats.ToString();

                // After a kill change, every element under the same parent is reordered with most
                // kills first. Ordering by 10000 - kills ascending puts 7 kills (9993) before 3
                // kills (9997).
                int idx = 0;
                var childLists = transform.parent.GetComponentsInChildren<InGameTeamListElement>();
                var sortChildrenIterator = from child in childLists let kills = child.Kills orderby 10000 - kills select child;
                foreach(var child in sortChildrenIterator)
                {
                    child.transform.SetSiblingIndex(idx);
                    idx++;
                }
            }
            else if (MMO.Common.ItemPropertiesName.ServerAi == name)
            {
                Destroy(gameObject);
            }
        }
        public void OnLocalPlayerChangeTeam()
        {
            if(Core.Game.Instance.Rules.HaveEnamyTeam)
            {
                // In team modes, placement waits for a local player item; without an enemy team,
                // every element goes to the own-team list.
                if (Core.Game.Instance.Rules.LocalPlayer == null || Core.Game.Instance.Rules.LocalPlayer.Item == null)
                    return;
                if (m_item.Team == Core.Game.Instance.Rules.LocalPlayer.Item.Team)
                    transform.SetParent(m_myTeamList, false);
                else
                    transform.SetParent(m_enamyTeamList, false);
            }
            else
                transform.SetParent(m_myTeamList, false);
        } 

        void OnItemDestroy(Item item)
        {
            m_item = null;
            // Clearing m_item first means OnDestroy skips unsubscribing from this item.
            AppEntry.DestroyGameObject(gameObject, 0f);
        }
    }
    
    public class TeamListDlg : MonoBehaviour
    {
        public CanvasGroup       m_group;

        public RectTransform     m_myTeamList;
        public RectTransform     m_enamyTeamList;
        public InGameTeamListElement m_elementPref;
        public RectTransform     m_enamyTeam;

        // Use this for initialization
        void Start()
        {
        }

        void OnDestroy()
        {
        }

        /// <summary>
        /// Only non-AI items get a row, and Init parents it by team, so the dialog keeps no list of
        /// its elements.
        /// </summary>
        public void OnConnectPlayer(Item item)
        {
            if(item.IsServerAiUser)
                return;

            var el = Instantiate(m_elementPref);
            el.Init(item, m_myTeamList, m_enamyTeamList);
        }

        public void Show(bool bShow)
        {
            if (bShow == true)
                gameObject.SetActive(true);

            // The object is activated before the coroutine starts, since Unity runs coroutines
            // only on active objects. Hiding leaves it active until the fade ends.
            StartCoroutine(AnimateShow(bShow));

            // Every element already under the dialog is re-placed by team on each call, and the
            // enemy list shows only when the rules have an enemy team.
            var childLists = GetComponentsInChildren<InGameTeamListElement>();
            foreach (var child in childLists)
                child.OnLocalPlayerChangeTeam();

            m_enamyTeam.gameObject.SetActive(Core.Game.Instance.Rules.HaveEnamyTeam);
        }
        IEnumerator AnimateShow(bool bShow)
        {
            while (true)
            {
                // Alpha moves by 0.1 every 0.05 s, so fading in from 0 takes about nine steps
                // before it snaps to 1. Fading out stops at 0.1 or below and then deactivates the
                // dialog.
                yield return new WaitForSeconds(0.05f);
                if (bShow == true)
                {
                    m_group.alpha += 0.1f;
                    if (m_group.alpha >= 0.9f)
                        break;
                }
                else
                {
                    m_group.alpha -= 0.1f;
                    if (m_group.alpha <= 0.1f)
                        break;
                }
            }
            if (bShow == true)
                m_group.alpha = 1;
            else
                gameObject.SetActive(false);
        }
    }

    public class Top10 : MonoBehaviour
    {
        /// <summary>
        /// Start and Update are empty; the component holds only these two label arrays.
        /// </summary>
        public Text[]           m_names;
        public Text[]           m_points;
        // Use this for initialization
        void Start()
        {

        }

        // Update is called once per frame
        void Update()
        {

        }
    }
}
