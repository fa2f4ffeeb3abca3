/*
 * Move's request holds a packed movement power, a rotation and a Vec3 position; the response is
 * empty.
 */
using MMO.Common.Mathv;

namespace MMO.Common.Operations
{
	public class Move : BaseOperation
	{
		public class Request : OperationData {
			public sbyte m_movePower;
            public float m_rotation;
            public Vec3 m_pos;

            /// <summary>
            /// The getter and setter convert through Flt.UnPackSByte and Flt.PackSByte. Callers
            /// work in float while the stored field stays a single sbyte; RotationPower is a plain
            /// alias of m_rotation.
            /// </summary>
            public float MovePower { get { return Flt.UnPackSByte(m_movePower); } set { m_movePower = Flt.PackSByte(value); } }
            public float RotationPower { get { return m_rotation; } set { m_rotation = value; } }
        }

        public class Response : OperationData
        {

        }

        public override EType OpType { get { return EType.Move; } }
    }
}
