/*
 * EnterToWorld's request carries an account id, a token string, and parachute and hat ids. The
 * response returns an item id, a float position and rotation, and a world description. That
 * description covers a world name, bottom-right and top-left corner points, per-axis tile
 * dimensions and an equipment dictionary.
 */
using System.Collections.Generic;
using MMO.DbProxy;

namespace MMO.Common.Operations
{
	public class EnterToWorld : BaseOperation
	{
        public class Request : OperationData
        {
			// connection token
			public int m_iAccountId;
			public string m_strToken;
			public int m_parachuteId;
			public int m_hatId;
		}

		public class Response : OperationData
		{
			public int m_itemId;

			public float m_fPositionX;
			public float m_fPositionY;
			public float m_fPositionZ;
			public float m_rotate;

			// world data
			public string m_strWorldName;
			public float m_fBottomRightX;
			public float m_fBottomRightY;
			public float m_fBottomRightZ;

			public float m_fTopLeftX;
			public float m_fTopLeftY;
			public float m_fTopLeftZ;

			public float m_fTileDimensionsX;
			public float m_fTileDimensionsY;
			public float m_fTileDimensionsZ;

            /// <summary>
            /// Keyed by integer with ItemEquipmentSlotInfo values, unlike the byte-to-int equipment
            /// dictionary in the Login response.
            /// </summary>
            public Dictionary<int, ItemEquipmentSlotInfo> m_equip;
		}

        public override EType OpType { get { return EType.EnterToWorld; } }
	}
}
