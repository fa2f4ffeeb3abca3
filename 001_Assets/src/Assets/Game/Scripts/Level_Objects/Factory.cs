using UnityEngine;
using LevelObjects.Game;
using Core.Weapon;

namespace LevelObjects
{
    // The level's prefabs and art: the robots, and the weapons and hats by their static-data ids
    public class Factory : MonoBehaviour
    {
        public Player m_playerPref;
        public ForeignPlayer m_foreignPlayerPref;
        public WeaponController[] m_weapons;
        public HatView[] m_hats;

        public static Factory Instance { get; private set; }

        private void Awake()
        {
            Instance = this;
        }

        private void OnDestroy()
        {
            if (Instance == this)
                Instance = null;
        }
    }
}
