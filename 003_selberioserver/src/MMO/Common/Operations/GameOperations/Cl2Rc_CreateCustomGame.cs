/*
 * Cl2Rc_CreateCustomGame sends the settings for a new game: player limits, region, map, an integer
 * rules value, a password, reserved params and a vehicle id. It gets back a success flag and a
 * guid string.
 */
namespace MMO.Common.Operations
{
    public class Cl2Rc_CreateCustomGame : BaseOperation
    {
        // Request - create custom game
        public class Request : OperationData
        {
            public int m_maxPlayers;
            public int m_minPlayersToStart;
            public string m_region;
            public string m_map;
            public int m_rules;
            public string m_password;
            public string m_reservedParams;
            public int m_vehicleId;
        }

        // Response - create custom game
        public class Response : OperationData
        {
            public bool m_success;
            public string m_gameGuid;
        }

        public override EType OpType { get { return EType.Cl2Rc_CreateCustomGame; } }
    }
}
