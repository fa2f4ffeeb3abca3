using MMO.Client.Unity.World.Objects;
using StaticData.Bonuses;
using UnityEngine;

namespace MMO.Server.World.Objects
{
    // A place of the level where a bonus weapon lies; the server picks which
    public class BonusGenerator : SceneObjectWrapper
    {
        public int bonusId = -1;

        public void GenRandomBonus()
        {
            bonusId = BonusDb.m_bonuses.Count > 0 ? Random.Range(0, BonusDb.m_bonuses.Count) : -1;
        }
    }
}
