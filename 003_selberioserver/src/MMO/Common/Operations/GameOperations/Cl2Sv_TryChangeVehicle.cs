/*
 * Cl2Sv_TryChangeVehicle sends a vehicle id and gets back only a success flag in its response.
 */
namespace MMO.Common.Operations
{
    public class Cl2Sv_TryChangeVehicle : BaseOperation
    {
        public class Request : OperationData
        {
            public int m_vehicleId;
        }

        public class Response : OperationData
        {
            public bool m_success;
        }

        public override EType OpType { get { return EType.Cl2Sv_TryChangeVehicle; } }
    }
}
