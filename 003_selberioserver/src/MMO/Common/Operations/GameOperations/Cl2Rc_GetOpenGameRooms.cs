/*
 * SGameRoomInfo is a serializable row for one game room: guid, name, map, region, current player
 * count, player cap and a privacy flag. Cl2Rc_GetOpenGameRooms answers an empty request with a
 * list of these rows.
 */
using System.Collections.Generic;

namespace MMO.Common.Operations
{
    [System.Serializable]
    public class SGameRoomInfo
    {
        public string m_guid;
        public string m_name;
        public string m_map;
        public string m_region;
        public int m_player;
        public int m_maxPlayer;
        public bool m_isPrivate;
    }

    public class Cl2Rc_GetOpenGameRooms : BaseOperation
    {
        // Request
        public class Request : OperationData
        {
        }

        // Response
        public class Response : OperationData
        {
            public List<SGameRoomInfo> m_rooms;
        }

        public override EType OpType { get { return EType.Cl2Rc_GetOpenGameRooms; } }
    }
}
