/*
 * Component that gives a scene object a sequential id and the game rules of its nearest SceneRules
 * ancestor.
 */
using MMO.Common;
using MMO.Client.Unity.World.Rules;
using MMO.Common.World.Rules;
using UnityEngine;

namespace MMO.Client.Unity.World.Objects
{
    public class UniqueId : MonoBehaviour
    {
        /// <summary>
        /// Shared by every instance and starting at 0, so the first rebuilt id is 1 and each later
        /// one is one higher.
        /// </summary>
        static int s_oldId;

        public int id;
        public EGameRules rulesId;

        public void RebuildId()
        {
            s_oldId += 1;
            id = s_oldId;
            rulesId = FindGameRulesId(transform.parent);
        }

        /// <summary>
        /// Checks ancestors upward from the parent, so a SceneRules on this object itself is not
        /// used. Returns FIGHT when no ancestor has SceneRules.
        /// </summary>
        EGameRules FindGameRulesId(Transform pr)
        {
            if (pr == null)
            {
                return EGameRules.FIGHT;
            }
            SceneRules rules = pr.GetComponent<SceneRules>();
            if (rules != null)
            {
                return rules.GameRules;
            }
            else
            {
                return FindGameRulesId(pr.parent);
            }
        }
    }
}
