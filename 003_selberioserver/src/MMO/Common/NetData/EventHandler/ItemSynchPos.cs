/*
 * Event data with a bare position and rotation; unlike the other item events here, it carries no
 * item id or type.
 */
using System;

namespace MMO.Common.NetData
{
    public class ItemSynchPos : Data
    {
        public float m_x;
        public float m_y;
        public float m_z;
        public float m_r;
        public override EDataType Type
        {
            get { return EDataType.ItemSynchPos; }
        }

        /// <summary>
        /// The default is the origin with zero rotation.
        /// </summary>
        public ItemSynchPos()
            : this(0f, 0f, 0f, 0f)
        {
        }

        public ItemSynchPos(float x, float y, float z, float fRotate)
        {
            m_x = x;
            m_y = y;
            m_z = z;
            m_r = fRotate;
        }
    }
}
