/*
 * Shows another player's robot as the game server reports it. Init attaches the item, places the
 * robot at the item's position and hands the item's move and jump events to a ForeignMovement,
 * which Update and LateUpdate then pump each frame. A teleport snaps both the transform and the
 * movement's target, and the item's destroy event destroys the object. OnDestroy removes the same
 * five handlers Init added.
 */
using Core;
using MMO.Client.Unity;
using MMO.Client.Unity.Items;
using UnityEngine;

namespace LevelObjects
{
    // Another robot: it follows its item's moves from the game server
    public class ForeignPlayer : ItemView
    {
        public CharacterController m_controller;

        private ForeignMovement m_movement;

        // its label over it, which shows our missile's lock-on
        public UI.ObjectLable Lable { get; set; }

        public void Init(Item item)
        {
            AttachItem(item);
            transform.position = item.Position;
            m_movement = new ForeignMovement();
            m_movement.Init(this, m_controller);
            // The movement's target starts at the spawn point, the same call a teleport makes.
            m_movement.SetServerMoveTarget(item.Position, 0f);
            MovementCtrl = m_movement;

            item.Moved += m_movement.OnItemMoved;
            item.Jumped += m_movement.OnItemJump;
            item.LookedToPoint += OnItemLookedToPoint;
            item.OnDestroy += OnItemDestroy;
            item.Teleported += OnItemTeleported;
        }

        private void OnItemTeleported()
        {
            transform.position = Item.Position;
            m_movement.SetServerMoveTarget(Item.Position, 0f);
        }

        private void Update()
        {
            // Until Init runs there is no movement, so nothing is pumped.
            if (m_movement != null)
                m_movement.Update();
        }

        private void LateUpdate()
        {
            if (m_movement != null)
                m_movement.LateUpdate();
        }

        private void OnItemLookedToPoint()
        {
            m_movement.RequestLoock(Item.LookTarget);
        }

        private void OnItemDestroy(Item item)
        {
            Destroy(gameObject);
        }

        private void OnDestroy()
        {
            // Returns early when no item is attached, since there are then no handlers to remove.
            if (Item == null)
                return;
            Item.Moved -= m_movement.OnItemMoved;
            Item.Jumped -= m_movement.OnItemJump;
            Item.LookedToPoint -= OnItemLookedToPoint;
            Item.OnDestroy -= OnItemDestroy;
            Item.Teleported -= OnItemTeleported;
        }
    }
}
