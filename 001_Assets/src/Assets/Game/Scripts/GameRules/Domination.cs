/*
 * Creates on-screen views for the domination points under this rules object once the local player
 * exists.
 */
using UnityEngine;
using UI.Battle;

namespace Rules
{
    public class Domination : GameRules
    {
        public RectTransform m_uiLableParant;
        public RectTransform m_dominationPointsParentInUi;

        public DominationPointView m_dominationPointsPref;

        protected override void Init()
        {

        }

        /// <summary>
        /// After the base sets LocalPlayer, builds two views for each active DominationPoint child:
        /// a label under m_uiLableParant and a copy with UiMode set under
        /// m_dominationPointsParentInUi. Passing false to SetParent keeps the prefab's local layout
        /// instead of its world position.
        /// </summary>
        public override void OnCreatePlayer(LevelObjects.Player pl)
        {
            base.OnCreatePlayer(pl);

            MMO.Server.World.Objects.DominationPoint[] points = GetComponentsInChildren<MMO.Server.World.Objects.DominationPoint>();
            foreach (MMO.Server.World.Objects.DominationPoint p in points)
            {
                DominationPointView view = Instantiate<DominationPointView>(m_dominationPointsPref);
                view.DominationPoint = p;
                view.transform.SetParent(m_uiLableParant, false);

                DominationPointView uiView = Instantiate<DominationPointView>(m_dominationPointsPref);
                uiView.DominationPoint = p;
                uiView.UiMode = true;
                uiView.transform.SetParent(m_dominationPointsParentInUi, false);
            }
        }

        protected override void OnUpdate()
        {

        }
    }

}
