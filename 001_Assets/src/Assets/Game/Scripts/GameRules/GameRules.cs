/*
 * Base rules component that installs itself as the game's active rules in Start, removes itself in
 * OnDestroy, and forwards Unity's Update to OnUpdate. It records the local player when one is
 * created, passes damage and round-timer events to the battle canvas, and tells listeners and the
 * minimap when the local team changes. Subclasses override Init, OnUpdate and OnGameRulerEvent,
 * and read event values with TryReadValue.
 */
using System.Collections;
using MMO.Common.NetData;
using UnityEngine;
using LevelObjects;
using UI.MiniMap;
using UI.Battle;

namespace Rules
{
    public class GameRules : MonoBehaviour
    {
        public View m_miniMap;
        public BattleUi m_canvas;
        public RectTransform m_lablesRoot;
        public Map m_map;

        /// <summary>
        /// Raised with no arguments by OnCangePlayerTeam before the minimap is updated, so
        /// subscribers must look up any team data themselves.
        /// </summary>
        public System.Action onChangeLocalPlayerTeam;

        public Player LocalPlayer
        {
            get;
            private set;
        }

        public Map Map
        {
            get
            {
                return m_map;
            }
        }
        public View MiniMap
        {
            get
            {
                return m_miniMap;
            }
        }

        public virtual bool HaveEnamyTeam { get { return false; } }
        void Start()
        {
            // Registered before Init runs, so Init and any later lookup of the rules through the
            // game core find this instance.
            Core.Game.Instance.Rules = this;
            Init();
        }

        void OnDestroy()
        {
            // Clears the shared reference; other components check it for null during teardown.
            Core.Game.Instance.Rules = null;
        }

        void Update()
        {
            OnUpdate();
        }

        protected virtual void Init()
        {
        }

        protected virtual void OnUpdate()
        {
        }

        public virtual void OnCreatePlayer(Player pl)
        {
            LocalPlayer = pl;
            m_canvas.OnCreatePlayer(pl);
        }

        /// <summary>
        /// Values arrive boxed in the Hashtable. The "as int?" cast gives null for entries that are
        /// not boxed ints, so a timer sent as another numeric type is ignored.
        /// </summary>
        public virtual void OnGameRulerEvent(int iEventId, Hashtable param)
        {
            switch ((GameRulerEvents)iEventId)
            {
                case GameRulerEvents.UPDATE_TIMER:
                    if (param.ContainsKey("timer"))
                    {
                        int? iTimer = param["timer"] as int?;
                        if (iTimer != null)
                            m_canvas.SetRoundTimer(iTimer.Value);
                    }
                    break;
            }
        }

        public void OnPlayerDamageInfo(MMO.Client.Unity.Item caster, Sv2Cl_DamageInfo data)
        {
             m_canvas.OnPlayerDamageInfo(caster, data);
        }

        public virtual void OnCangePlayerTeam(Player pl, int iNewTeam)
        {
            if (onChangeLocalPlayerTeam != null)
                onChangeLocalPlayerTeam();

            // Unity object test: false when no minimap is assigned or the minimap has been
            // destroyed.
            if (MiniMap)
            {
                MiniMap.SetTeam(iNewTeam);
            }
        }

        /// <summary>
        /// Leaves value unchanged and returns false when the key is missing or the entry is not a
        /// boxed int.
        /// </summary>
        protected bool TryReadValue(string name, Hashtable table, ref int value)
        {
            if (!table.ContainsKey(name))
                return false;

            int? iValue = table[name] as int?;
            if (iValue == null)
                return false;

            value = iValue.Value;
            return true;
        }
    }
}
