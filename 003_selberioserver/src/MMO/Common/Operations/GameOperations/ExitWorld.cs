/*
 * ExitWorld has empty request and response payloads and is identified only by its EType.
 */
namespace MMO.Common.Operations
{
	public class ExitWorld : BaseOperation
	{
        public class Request : OperationData
        {

		}

		public class Response : OperationData
		{

		}

        public override EType OpType { get { return EType.ExitWorld; } }
	}
}
