using UnityEngine;
using LevelObjects.Game;
using Core.Weapon;

namespace LevelObjects
{
    // The level's prefabs and art: the robots, a dropped weapon, the weapons and hats by their
    // static-data ids, and the emojis by name
    public class Factory : MonoBehaviour
    {
        [System.Serializable]
        public struct Emoji
        {
            public string m_name;
            public Sprite m_sprite;
        }

        public Player m_playerPref;
        public ForeignPlayer m_foreignPlayerPref;
        public Weapon m_weaponPref;
        public UI.ObjectLable m_lablePref;
        public WeaponController[] m_weapons;
        public HatView[] m_hats;
        public Emoji[] m_emojis;

        public static Factory Instance { get; private set; }

        public Emoji? FindEmoji(string name)
        {
            foreach (Emoji emoji in m_emojis)
            {
                if (emoji.m_name == name)
                    return emoji;
            }
            return null;
        }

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
