/*
 * Builds a client-side bullet item from a replication snapshot. The constructor loads the static
 * bullet record by the snapshot's id, copies the caster, weapon and slot, and resolves the target
 * avatar once. Team and Caster are looked up from the game on every read, so they track the
 * caster's current state. They fall back to -1 and null when that avatar is no longer found.
 */
using MMO.Common;
using MMO.Common.World;
using MMO.Common.NetData;

namespace MMO.Client.Unity.Items
{
    public class Bullet : ForeignItem
    {
        private StaticData.bullet m_record;
        private int m_casterId;

        /// <summary>
        /// The type argument is not used, because the base always receives EItemType.Bullet. The
        /// equipment passed to the base is null, so the bullet's inventory gets no slots.
        /// </summary>
        public Bullet(int id, EItemType type, NetGame game, int avatarItemId, ItemReplicationSnapshot replication)
            : base(id, EItemType.Bullet, game, avatarItemId, replication, null)
        {
            // -1 marks no target, and it stays that way when the snapshot's target id is negative.
            TargetItemId = -1;

            m_record = StaticDb.Instance.bullet[replication.m_id];
            m_casterId = replication.m_casterId;
            WeaponDbId = replication.m_weaponId;
            SlotId = replication.m_slotId;

            if (replication.m_targetId >= 0)
            {
                TargetItemId = replication.m_targetId;
                Item item;
                // Target is set only if the avatar already exists when the bullet is built.
                // Otherwise TargetItemId is kept but Target stays null, since its setter is
                // private and only used here.
                if (Game.TryGetItem(EItemType.Avatar, TargetItemId, out item))
                    Target = item;
            }
        }

        public override int Team
        {
            get
            {
                Item item;
                if (Game.TryGetItem(EItemType.Avatar, m_casterId, out item))
                    return item.Team;

                return -1;
            }
        }

        public Item Caster
        {
            get
            {
                Item item;
                if (Game.TryGetItem(EItemType.Avatar, m_casterId, out item))
                    return item;

                return null;
            }
        }

        public StaticData.bullet DbRecord { get { return m_record; } }

        public int WeaponDbId { get; private set; }

        public int SlotId { get; private set; }

        public int TargetItemId { get; private set; }

        public Item Target { get; private set; }
    }
}
