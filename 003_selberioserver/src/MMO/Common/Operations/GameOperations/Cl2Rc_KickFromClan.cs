/*
 * Cl2Rc_KickFromClan names both a player id and a clan id in the request; the response is empty.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_KickFromClan : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_playerId;
            public int m_clanId;
        }

        public class Response : OperationData
        {

        }

        public override EType OpType { get { return EType.Cl2Rc_KickFromClan; } }
    }
}
