using UnityEngine;
using LevelObjects.Game;
using Core.Weapon;

namespace LevelObjects
{
    // The level's prefabs and art: the robots, a dropped weapon, the weapons, hats, parachutes, vehicles
    // (their views and icons), bundles' icons and boxes by their static-data ids, the item grades, and the
    // emojis by name
    public class Factory : MonoBehaviour
    {
        [System.Serializable]
        public struct Emoji
        {
            public string m_name;
            public Sprite m_sprite;
        }

        // an item grade's name and colour (MMO.DbProxy.StaticData.EItemGrade)
        [System.Serializable]
        public struct Grade
        {
            public string m_name;
            public Color m_color;
        }

        // a box, closed and open
        [System.Serializable]
        public struct Box
        {
            public Sprite sprite;
            public Sprite openSprite;
        }

        public Player m_playerPref;
        public ForeignPlayer m_foreignPlayerPref;
        public Weapon m_weaponPref;
        public UI.ObjectLable m_lablePref;
        public WeaponController[] m_weapons;
        public HatView[] m_hats;
        public Emoji[] m_emojis;
        public Grade[] m_grades;
        public Box[] m_boxes;
        public Sprite[] m_vehicleSprites;
        public TankView[] m_vehicles;
        public Texture[] m_parachutes;
        public Sprite[] m_bundleSprites;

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

        public Sprite GetVehicleSprite(int id)
        {
            return id >= 0 && id < m_vehicleSprites.Length ? m_vehicleSprites[id] : null;
        }

        public Sprite GetWeaponSprite(int id)
        {
            return id >= 0 && id < m_weapons.Length && m_weapons[id] != null ? m_weapons[id].m_icon : null;
        }

        // a hat's icon (a parachute has none: its texture shows)
        public Sprite GetCustomItemSprite(int id)
        {
            return id >= 0 && id < m_hats.Length && m_hats[id] != null ? m_hats[id].m_icon : null;
        }

        public Texture GetParashuteSprite(int id)
        {
            return id >= 0 && id < m_parachutes.Length ? m_parachutes[id] : null;
        }

        public Sprite GetBundleSprite(int id)
        {
            return id >= 0 && id < m_bundleSprites.Length ? m_bundleSprites[id] : null;
        }

        // A vehicle's view, under the parent
        public TankView InstanceTankView(int vehicleId, Transform parent)
        {
            return Instantiate(m_vehicles[vehicleId], parent, false);
        }

        // Unloads the art no view uses any more
        public void Cleanup()
        {
            Resources.UnloadUnusedAssets();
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
