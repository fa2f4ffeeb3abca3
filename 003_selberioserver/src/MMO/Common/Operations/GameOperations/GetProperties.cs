/*
 * GetProperties sends an item id, a byte item type and an integer revision; the response returns a
 * success flag.
 */
namespace MMO.Common.Operations
{
    public class GetProperties : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_itemId;
            //0 - vehicle
            public byte m_itemType;
            public int m_revision;
        }

        public class Response : OperationData
        {
            public bool m_bSuccess;
        }

        public override EType OpType { get { return EType.GetProperties; } }
    }
}
