/*
 * Describes a weapon item lying in the world. It loads its static record by the snapshot's weapon
 * id and reports team -1, so it belongs to no team.
 */
using MMO.Common;
using MMO.Common.NetData;
using MMO.Common.Operations;

namespace MMO.Client.Unity.Items
{
    public class Weapon : ForeignItem
    {
        private StaticData.weapon m_record;

        public Weapon(int id, EItemType type, NetGame game, int avatarItemId, ItemReplicationSnapshot replication)
            : base(id, type, game, avatarItemId, replication, null)
        {
            m_record = StaticDb.Instance.weapon[replication.m_weaponId];
        }

        public override int Team { get { return -1; } }

        public StaticData.weapon DbRecord { get { return m_record; } }
    }
}
