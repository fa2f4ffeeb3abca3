/*
 * LookToPoint sends an item id, a byte item type and a float target point; its response declares
 * no fields.
 */
namespace MMO.Common.Operations
{
    public class LookToPoint : BaseOperation
    {
        public class Request : OperationData
		{
            public int m_itemId;
            public byte m_itemType;
		    public float m_fTargetPosX;
		    public float m_fTargetPosY;
		    public float m_fTargetPosZ;
        }

        public class Response : OperationData
        {

        }

        public override EType OpType { get { return EType.LookToPoint; } }
    }
}
