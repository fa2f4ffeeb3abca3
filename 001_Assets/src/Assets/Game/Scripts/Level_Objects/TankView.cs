/*
 * Drives the visual side of a tank: its weapon slots, body visibility and the hat in the head
 * slot. SetHat swaps a custom hat from the factory's hat list into the ARMOR_HEAD slot, and
 * HideBody hides or restores the body, some slots and the hats. Both apply the same rule, which
 * hides any default hat that shares the active hat's hat or mask kind. GetWeaponSlot finds slots
 * by type, and IsOwerrideVisual reports when the active hat covers the head slot.
 */
using UnityEngine;
using UnityEngine.Rendering;
using LevelObjects.Game;
using MMO.DbProxy.StaticData;
using Core.Weapon;

namespace LevelObjects
{
    public class TankView : MonoBehaviour
    {
        public Transform m_body;
        public Renderer m_bodyRenderer;
        public AudioClip m_audioMove;
        public Transform m_addBulletEffect;
		public Animator m_animator;		
		public WeaponSlot[] m_weaponSlots;
		public Transform[] m_aimBones;
        public WeaponSlot m_activeWeapon;
		public Transform[] m_bodyView;
        public HatView[] m_defaultHats;

        private Renderer m_viewRenderer;
        private HatView m_activeHat;
		
		public bool IsVisible
        {
            get
            {
                if( m_bodyRenderer == null )
                    return false;
                return m_bodyRenderer.isVisible;
            }
        }
		
		/// <summary>
		/// True only for the ARMOR_HEAD slot while a custom hat with m_isHat is active; a mask on
		/// its own does not count.
		/// </summary>
		public bool IsOwerrideVisual(EWeaponSlotType slot)
        {
            if( slot == EWeaponSlotType.ARMOR_HEAD && m_activeHat != null  && m_activeHat.m_isHat )
                return true;

            return false;
        }
		
        /// <summary>
        /// Ids at or past the end of the factory hat list, and null entries, are ignored. Ids of
        /// zero or below remove the custom hat and show all default hats again.
        /// </summary>
        public void SetHat(int id)
        {
            if( id >= Factory.Instance.m_hats.Length)
                return;

            if( id <= 0)
            {
                if (m_activeHat != null)
                {
                    Destroy(m_activeHat.gameObject);
                }    
                m_activeHat = null;

                foreach (var hat in m_defaultHats)
                {
                    hat.gameObject.SetActive(true);
                }

                return;
            }

            if( Factory.Instance.m_hats[id] == null)
                return;

            WeaponSlot hats = GetWeaponSlot(EWeaponSlotType.ARMOR_HEAD);

            // Deactivates everything already under the head slot, including the current custom
            // hat, before the new hat is parented, so the new hat stays active.
            for (int i = 0; i < hats.transform.childCount; i++)
            {
                hats.transform.GetChild(i).gameObject.SetActive(false);
            }

            HatView newHat = Instantiate(Factory.Instance.m_hats[id]);
            // Assigning parent keeps the world transform, so local scale, rotation and position
            // are reset right afterwards to seat the hat at the slot origin.
            newHat.transform.parent = hats.transform;
            newHat.transform.localScale = Vector3.one;
            newHat.transform.localRotation = Quaternion.identity;
            newHat.transform.localPosition = Vector3.zero;

            if (m_activeHat != null)
            {
                Destroy(m_activeHat.gameObject);
                m_activeHat = null;
            }
            m_activeHat = newHat;

            // Shows every default hat first, then hides the ones that clash with the new hat.
            // Example: a new hat with m_isHat true and m_isMask false hides default hats with
            // m_isHat and leaves default masks visible.
            foreach (var hat in m_defaultHats)
            {
                hat.gameObject.SetActive(true);
            }

            foreach (var hat in m_defaultHats)
            {
                if (hat.m_isHat && m_activeHat.m_isHat)
                {
                    hat.gameObject.SetActive(false);
                }

                if (hat.m_isMask && m_activeHat.m_isMask)
                {
                    hat.gameObject.SetActive(false);
                }

            }
            
        }

        /// <summary>
        /// Hiding moves body parts to layer 9 and turns off the AUTO2 and ARMOR_HEAD slots and all
        /// hats. Showing restores layer 30, the slots and the hats, then reapplies SetHat's clash
        /// rule, here guarding against there being no active hat.
        /// </summary>
        public void HideBody(bool hide)
        {
            foreach (Transform tr in m_bodyView)
            {
                tr.gameObject.layer = hide ? 9 : 30;
                SkinnedMeshRenderer rnd = tr.GetComponent<SkinnedMeshRenderer>();
                m_animator.cullingMode = AnimatorCullingMode.AlwaysAnimate;
            }

            foreach (WeaponSlot slot in m_weaponSlots)
            {
                if( slot.Type == EWeaponSlotType.AUTO2 || slot.Type == EWeaponSlotType.ARMOR_HEAD)
                 slot.gameObject.SetActive(hide ? false : true);
            }


            if (hide)
            {
                foreach (var hat in m_defaultHats)
                {
                    hat.gameObject.SetActive(false);
                }


                if (m_activeHat != null)
                {
                    m_activeHat.gameObject.SetActive(false);
                }
            }
            else
            {
                if (m_activeHat != null)
                {
                    m_activeHat.gameObject.SetActive(true);
                }

                foreach (var hat in m_defaultHats)
                {
                    hat.gameObject.SetActive(true);
                }

                foreach (var hat in m_defaultHats)
                {
                    if (hat.m_isHat && m_activeHat != null && m_activeHat.m_isHat)
                    {
                        hat.gameObject.SetActive(false);
                    }

                    if (hat.m_isMask && m_activeHat != null && m_activeHat.m_isMask)
                    {
                        hat.gameObject.SetActive(false);
                    }

                }
            }
        }

		private void Start()
        {
            m_viewRenderer = m_body.GetComponent<Renderer>();
        }

        public void EnableParticles(bool bEnable)
        {
            // Only direct children are checked; particle systems deeper in the hierarchy are left
            // untouched.
            for (int i = 0; i < transform.childCount; ++i)
            {
                ParticleSystem ps = transform.GetChild(i).GetComponent<ParticleSystem>();
                if (ps != null)
                    ps.gameObject.SetActive(bEnable);
            }
        }

        public WeaponSlot GetWeaponSlot(int type)
        {
            return GetWeaponSlot((EWeaponSlotType) type);
        }

        /// <summary>
        /// Returns the first slot of the given type in m_weaponSlots order, or null when none
        /// matches.
        /// </summary>
        public WeaponSlot GetWeaponSlot(EWeaponSlotType type)
        {
			foreach (WeaponSlot slot in m_weaponSlots)
				if (slot.Type == type)
					return slot;

			return null;
        }
    }
}
