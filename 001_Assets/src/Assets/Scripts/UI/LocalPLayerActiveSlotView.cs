/*
 * Copies the local player's active weapon icon onto the image every frame. The previous sprite
 * stays when there is no local player or active weapon.
 */
using Core;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class LocalPLayerActiveSlotView : MonoBehaviour
    {
        public Image m_icon;

        void Update()
        {
            if (Game.Instance.Rules.LocalPlayer != null && Game.Instance.Rules.LocalPlayer.ActiveWeapon != null)
            {
                m_icon.sprite = Game.Instance.Rules.LocalPlayer.ActiveWeapon.m_icon;
            }
        }
    }
}
