/*
 * Cl2Rc_TryBuyWeapon uses the same shape as the custom item purchase but for weapons. A weapon id
 * goes in; a success flag, golds, money, an item id, the weapon id and a count come out.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryBuyWeapon : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_weaponId;
        }

        public class Response : OperationData
        {
            public bool m_success;
            public int m_golds;
            public int m_money;
            public int m_itemId;
            public int m_weaponId;
            public int m_count;
        }

        public override EType OpType { get { return EType.Cl2Rc_TryBuyWeapon; } }
    }
}
