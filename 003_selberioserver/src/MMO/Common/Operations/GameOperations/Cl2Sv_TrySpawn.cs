/*
 * Cl2Sv_TrySpawn declares empty request and response classes, so only its EType identifies it.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_TrySpawn : BaseOperation
    {
        public class Request : OperationData
        {

        }

        public class Response : OperationData
        {
           
        }

        public override EType OpType { get { return EType.Cl2Sv_TrySpawn; } }
    }
}
