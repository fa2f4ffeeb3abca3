/*
 * Cl2Sv_AiRequest sends an item id, a byte type, and two float triples: a target point and a from
 * point. The response is empty.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_AiRequest : BaseOperation
    {
        /// <summary>
        /// Byte-backed, so the implicit values 0 to 3 fit the request's byte-sized m_type.
        /// </summary>
        public enum EAiReqType : byte
        {
            eATTACK,
            eMOVE,
            eALT_ATTACK,
            eEXPLOSION
        }

        public class Request : OperationData
        {
            public int m_itemId;
            public byte m_type;

            public float m_x, m_y, m_z;
            public float m_fromX, m_fromY, m_fromZ;
        }

        public class Response : OperationData
        {

        }

        public override EType OpType { get { return EType.Cl2Sv_AiRequest; } }

    }
}
