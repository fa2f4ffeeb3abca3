/*
 * CreateExplosion sends the ids of an item, a bullet item, a target item and a weapon database
 * entry, together with a float position. The response is empty.
 */
namespace MMO.Common.Operations
{
    public class CreateExplosion : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_itemId;
            public int m_bulletItemId;
            public int m_targetItemId;
            public int m_weaponDbId;

            public float m_fPosX;
            public float m_fPosY;
            public float m_fPosZ;
        }

        public class Response : OperationData
        {

        }

        public override EType OpType { get { return EType.CreateExplosion; } }
    }
}
