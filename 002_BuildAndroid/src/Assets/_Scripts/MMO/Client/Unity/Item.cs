/*
 * Holds the client's copy of one world item and turns the game server's updates into C# events.
 * Each public update method first stores the new value and then raises its event, so a handler
 * already reads the updated item. Properties live in a Hashtable keyed by name; the typed
 * accessors read from it and fall back to a default when a key is missing or holds another type.
 */
using System;
using System.Collections;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.World.Rules;
using UnityEngine;

namespace MMO.Client.Unity
{
    // An item of the battle's world as the game server replicates it: position, state and properties
    public class Item
    {
        public NetGame              Game { get; private set; }
        public int                  Id { get; private set; }
        public EItemType            Type { get; private set; }
        public EItemStates          State { get; private set; }
        public Vector3              Position { get; private set; }
        public float                Rotation { get; private set; }
        public Vector3              LookTarget { get; private set; }
        public Hashtable            Property { get; private set; }

        public event Action<Item, string, object>   PropertyChanged;
        public event Action<Item>                   SetProperty;
        public event Action<Item>                   StateChanged;
        public event Action<Item>                   OnDestroy;
        public event Action<ItemMoved>              Moved;
        public event Action                         Jumped;
        public event Action                         LookedToPoint;
        public event Action                         Teleported;
        public event Action<string>                 EmojiShown;

        public Item(int id, EItemType type, NetGame game)
        {
            Id = id;
            Type = type;
            Game = game;
            // Starts empty so the property readers work before the first SetProperties; a missing
            // key reads as null from a Hashtable.
            Property = new Hashtable();
        }

        public virtual int Team
        {
            // Gives -1 when the team property is absent or not an int.
            get { return Property[Base.Property_ItemTeam] is int ? (int)Property[Base.Property_ItemTeam] : -1; }
        }

        public virtual bool IsMine { get { return false; } }

        public string Name { get { return Property[ItemPropertiesName.Name] as string; } }

        /// <summary>
        /// False unless the property is present and is a bool set to true.
        /// </summary>
        public bool IsServerAiUser { get { return Property[ItemPropertiesName.ServerAi] is bool && (bool)Property[ItemPropertiesName.ServerAi]; } }

        // the multiplier of the weapons' reload time, in thousandths
        public int AttackSpeed
        {
            // Gives 1000 when the property is missing or not an int.
            get { return Property["attack_speed"] is int ? (int)Property["attack_speed"] : 1000; }
        }

        public virtual void ChangeWeaponInSlot(ItemChangeWeaponInSlot data)
        {
        }

        public virtual void ChangeWeaponState(ItemWeaponChangeState data)
        {
        }

        /// <summary>
        /// The base returns false for each request, so an item accepts no control requests unless a
        /// subclass overrides them.
        /// </summary>
        public virtual bool RequestLookToPoint(Vector3 vTargetPos)
        {
            return false;
        }

        public virtual bool RequestMove(float movePower, float rotatePower, Vector3 pos)
        {
            return false;
        }

        public virtual bool RequestJump()
        {
            return false;
        }

        // ---- the game server's events, handed on by NetGame ----

        public void SetProperties(Hashtable properties)
        {
            // Replaces the whole table with the one passed in, keeping a reference to it, and
            // raises SetProperty once rather than PropertyChanged for each key.
            Property = properties;
            if (SetProperty != null)
                SetProperty(this);
        }

        public void ChangeProperties(Hashtable values)
        {
            foreach (DictionaryEntry pair in values)
            {
                // Merges key by key: each value is written before its PropertyChanged fires, and a
                // key that is not a string reaches handlers as null.
                Property[pair.Key] = pair.Value;
                if (PropertyChanged != null)
                    PropertyChanged(this, pair.Key as string, pair.Value);
            }
        }

        public void ChangeState(EItemStates state)
        {
            State = state;
            if (StateChanged != null)
                StateChanged(this);
        }

        public void Move(ItemMoved data)
        {
            // Rebuilds a Unity Vector3 from the message's position fields; Moved then receives the
            // raw message, not the item.
            Position = new Vector3(data.m_position.x, data.m_position.y, data.m_position.z);
            Rotation = data.m_rotation;
            if (Moved != null)
                Moved(data);
        }

        public void Jump()
        {
            if (Jumped != null)
                Jumped();
        }

        public void LookToPoint(Vector3 target)
        {
            LookTarget = target;
            if (LookedToPoint != null)
                LookedToPoint();
        }

        public void Teleport(Vector3 position, float rotation)
        {
            // Sets position and rotation as Move does but raises Teleported, not Moved, with no
            // payload; listeners read Position and Rotation from the item.
            Position = position;
            Rotation = rotation;
            if (Teleported != null)
                Teleported();
        }

        public void ShowEmoji(string emoji)
        {
            if (EmojiShown != null)
                EmojiShown(emoji);
        }

        public void Destroy()
        {
            // Only notifies listeners; the item's data and subscriptions stay as they are.
            if (OnDestroy != null)
                OnDestroy(this);
        }
    }
}
