/*
 * Describes an avatar item built from a replication snapshot. It counts as mine only when the
 * game's current avatar id equals the owning avatar id given to the constructor.
 */
using MMO.Common;
using MMO.Common.NetData;

namespace MMO.Client.Unity.Items
{
    public class ForeignItem : AvatarItem
    {
        public ItemReplicationSnapshot Replication { get; private set; }

        public ForeignItem(int id, EItemType type, NetGame game, int avatarItemId, ItemReplicationSnapshot replication, System.Collections.Generic.Dictionary<int,ItemEquipmentSlotInfo> equip) : base(id, type, game, equip)
        {
            Replication = replication;

            // If no avatar exists yet, m_bIsMine keeps its default of false.
            if (game.Avatar != null)
                m_bIsMine = game.Avatar.Id == avatarItemId; 
        }

        private bool m_bIsMine;
        public override bool IsMine { get { return m_bIsMine; } }
    }
}
