/*
 * Links a Unity scene object to a network item. AttachItem stores the item before calling
 * OnAttachItem, and DetachItem calls OnDetachItem before clearing it, so both hooks can read Item.
 */
using UnityEngine;

namespace MMO.Client.Unity.Items
{
    public class ItemView : MonoBehaviour {

        // the robot's body, for a robot
        public LevelObjects.TankView m_view;

        public Item Item { get; protected set; }

        public LevelObjects.TankView View { get { return m_view; } }

        public Core.IMovementController MovementCtrl { get; protected set; }

        // the item's "move_speed" property
        public float MoveSpeed
        {
            // Reads 0 when no item is attached or the value is not an int. The local game stores
            // 10, so the speed reads as 10f.
            get { return Item != null && Item.Property["move_speed"] is int ? (int)Item.Property["move_speed"] : 0f; }
        }

        public void SetParachuteMode(bool enable)
        {
            // Does nothing until a subclass sets MovementCtrl.
            if (MovementCtrl != null)
                MovementCtrl.SetParachuteMode(enable);
        }

        public void AttachItem(Item item)
        {
            Item = item;
            OnAttachItem();
        }

        public void DetachItem()
        {
            OnDetachItem();
            Item = null;
        }

        protected virtual void OnAttachItem()
        {
        }

        protected virtual void OnDetachItem()
        {
        }
    }
}
