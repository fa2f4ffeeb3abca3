/*
 * Cl2Sv_CheatsDetected reports an item id, a byte cheat type code and a float position. The
 * response carries a single boolean flag.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_CheatsDetected : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_itemId;
            public byte m_cheatType;
            
            public float m_fPosX;
            public float m_fPosY;
            public float m_fPosZ;
        }

        public class Response : OperationData
        {
            public bool m_bIsCorrect;
        }

        public override EType OpType { get { return EType.Cl2Sv_CheatsDetected; } }
    }
}
