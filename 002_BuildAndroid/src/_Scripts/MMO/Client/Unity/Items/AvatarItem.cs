/*
 * Describes avatar items whose inventory of weapon slots is filled from equipment at construction
 * and changed later by messages or property updates. Single property changes and full property
 * sets both go through OnPropChanged. That method turns "$weapon_<slot>" integers into slot
 * changes and "$wpn_atv" integers into the active weapon id, raising onChangeWeapon and
 * onChangeActiveWeapon. MyItem is the locally controlled avatar: it reports IsMine as true and
 * turns look, move, jump, attack and explosion calls into outgoing operations.
 */
using System.Collections.Generic;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;
using MMO.Common.World;
using MMO.Common.World.Rules;
using ExitGames.Client.Photon;
using System;

namespace MMO.Client.Unity.Items
{
    public class AvatarItem : Item
    {
        public Inventory Inventory { get; private set; }

        /// <summary>
        /// A plain avatar is not mine, and ForeignItem and MyItem override this.
        /// </summary>
        public override bool IsMine { get { return false; } }

        public int KillsStats
        {
            get
            {
                // These stats read 0 when the stored value is not an int, which includes null.
                if (Property[Base.Property_ItemKills] is int)
                    return (int)Property[Base.Property_ItemKills];

                return 0;
            }
        }

        public int DeathStats
        {
            get
            {
                if (Property[Base.Property_ItemDeads] is int)
                    return (int)Property[Base.Property_ItemDeads];

                return 0;
            }
        }

        public int Xp
        {
            get
            {
                if (Property[ItemPropertiesName.Xp] is int)
                    return (int)Property[ItemPropertiesName.Xp];

                return 0;
            }
        }

        /// <summary>
        /// Raised after any slot change handled by ChangeWeaponInSlot, including changes that came
        /// in through a "$weapon_" property.
        /// </summary>
        public Action onChangeWeapon;

        public Action<int> onChangeActiveWeapon;

        public int ActiveWeaponId { get; private set; }

        /// <summary>
        /// Handlers are attached before the inventory exists. Each equipment entry adds its slot
        /// and sets its value, which builds that slot's weapon.
        /// </summary>
        public AvatarItem(int id, EItemType type, NetGame game, Dictionary<int, ItemEquipmentSlotInfo> equip) : base(id, type, game)
        {
            PropertyChanged += OnPropChanged;
            SetProperty += OnSetProperty;

            Inventory = new Inventory(this);
            if (equip != null)
            {
                foreach (var eq in equip)
                {
                    Inventory.TryAddSlot(eq.Key);
                    Inventory.GetSlot(eq.Key).SetValue(eq.Value);
                }
            }
        }

        /// <summary>
        /// Replays every current property through OnPropChanged, so a full property set produces
        /// the same slot and active-weapon updates as individual changes. The key is cast to
        /// string, so a key of another type arrives as null.
        /// </summary>
        private void OnSetProperty(Item item)
        {
            foreach (var key in Property.Keys)
            {
                OnPropChanged(item, key as string, Property[key]);
            }
        }

        public override void ChangeWeaponInSlot(ItemChangeWeaponInSlot data)
        {
            // TryAddSlot runs first, so a message for an unknown slot creates it. onChangeWeapon
            // still fires even when the slot lookup returns null.
            Inventory.TryAddSlot(data.m_slot);
            var slot = Inventory.GetSlot(data.m_slot);
            if (slot != null)
                slot.SetValue(data.m_value);

            if (onChangeWeapon != null)
                onChangeWeapon();
        }

        public override void ChangeWeaponState(ItemWeaponChangeState data)
        {
            // Acts only when the slot exists and holds a weapon, and the message's state number is
            // cast to EWeaponState.
            var slot = Inventory.GetSlot(data.m_slot) as InventorySlot;
            if (slot != null && slot.Weapon != null)
                slot.Weapon.ChangeState((EWeaponState)data.m_state);
        }

        /// <summary>
        /// StartsWith is called on name, so name must not be null. For example, "$weapon_3" with
        /// value 14 takes slot 3 from the text after the 8-character prefix and sets weapon 14 with
        /// m_armoredBullets at -1.
        /// </summary>
        private void OnPropChanged(Item item, string name, object val)
        {
            // the local server puts a weapon in a slot with a "$weapon_<slot>" property
            if (name.StartsWith("$weapon_") && val is int)
                ChangeWeaponInSlot(new ItemChangeWeaponInSlot { m_itemId = Id, m_slot = int.Parse(name.Substring(8)), m_value = new ItemEquipmentSlotInfo { m_weaponId = (int)val, m_params = { m_armoredBullets = -1 } } });

            // This uses Contains rather than equality, so any name holding "$wpn_atv" matches. A
            // value that is not an int leaves ActiveWeaponId unchanged and raises no event.
            if (name.Contains("$wpn_atv"))
            {
                var value = val as Int32?;
                if (value != null)
                {
                    ActiveWeaponId = value.Value;

                    if (onChangeActiveWeapon != null)
                        onChangeActiveWeapon(ActiveWeaponId);
                }
            }
        }
    }

    /// <summary>
    /// Represents the avatar this client controls, and each request sends an operation and returns
    /// true immediately.
    /// </summary>
    public class MyItem : AvatarItem
    {
        public override bool IsMine { get { return true; } }

        public MyItem(int id, EItemType type, NetGame game, Dictionary<int, ItemEquipmentSlotInfo> equip) : base(id, type, game, equip)
        {
        }

        public override bool RequestLookToPoint(UnityEngine.Vector3 vTargetPos)
        {
            Operations.LookToPoint.SendRequest(Game, this, vTargetPos);
            return true;
        }

        public override bool RequestMove(float movePower, float rotatePower, UnityEngine.Vector3 pos)
        {
            Operations.Move.SendRequest(Game, movePower, rotatePower, pos);
            return true;
        }

        public override bool RequestJump()
        {
            Operations.Cl2Sv_Jump.SendRequest(Game);
            return true;
        }
        
		/// <summary>
		/// Returns false when the slot is missing, is not a client slot, or is empty. Otherwise the
		/// weapon decides whether to fire.
		/// </summary>
		public bool TryAttack(int iSlotId, UnityEngine.Vector3 vSpawnPos, UnityEngine.Vector3 vDir)
		{
            var slot = Inventory.GetSlot(iSlotId) as InventorySlot;
            if (slot == null)
                return false;
            if (slot.Weapon == null)
                return false;
            return slot.Weapon.TryAttack(vSpawnPos, vDir, iSlotId);
		}

        /// <summary>
        /// Returns true once the request is sent, without waiting for the explosion result.
        /// </summary>
        public bool TryCreateExplosion(UnityEngine.Vector3 vPos, int bulletId, int targetItemId = -1, int weaponId = -1)
        {
            Operations.CreateExplosion.SendRequest(Game, this, vPos, bulletId, targetItemId, weaponId);
            return true;
        }
    }
}
