/*
 * Event data identifying the item that jumped, by id and item type.
 */
using System;

namespace MMO.Common.NetData
{
    /// <summary>
    /// Физический объект произвел прыжок
    /// </summary>
    public class ItemJump : Data
    {
        public int m_itemId;
        public byte m_itemType;

        public override EDataType Type
        {
            get { return EDataType.ItemJump; }
        }

        /// <summary>
        /// Parameters go type first, then id, so the default sets m_itemType to 0 and m_itemId to
        /// -1.
        /// </summary>
        public ItemJump()
            : this(0, -1)
        {
        }

        public ItemJump(byte itemType, int itemId)
        {
            m_itemId = itemId;
            m_itemType = itemType;
        }
    }
}
