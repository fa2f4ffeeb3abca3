/*
 * GameRequest sends a single vehicle id and expects a response class with no fields.
 */
namespace MMO.Common.Operations
{
	public class GameRequest : BaseOperation {

        public class Request : OperationData
        {
			public int m_iVehicleId;
		}

        public class Response : OperationData
        {

		}

        public override EType OpType { get { return EType.GameRequest; } }
	}
}
