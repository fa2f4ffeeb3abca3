/*
 * Marks a transform as a weapon mount with a slot type and a flag saying whether a weapon view is
 * shown there.
 */
using MMO.DbProxy.StaticData;
using UnityEngine;

namespace Core.Weapon
{

    public class WeaponSlot : MonoBehaviour
    {
        public EWeaponSlotType m_type;

        public bool m_visual;


        public EWeaponSlotType Type { get { return m_type; } }
    }
}
