/*
 * Cl2Rc_TryEndUpgrade names an item, a byte upgrade category and whether money is used. The
 * response returns a byte code and a money value.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_TryEndUpgrade : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_itemId;
            public byte m_upgrateType; //0 - armor, 1 - tower. 2 - track 3 - gun 4 - engine
            public bool m_useMoney;
        }

        public class Response : OperationData
        {
            public byte m_retCode;
            public int m_money;
        }

        public override EType OpType { get { return EType.Cl2Rc_TryEndUpgrade; } }
    }
}
