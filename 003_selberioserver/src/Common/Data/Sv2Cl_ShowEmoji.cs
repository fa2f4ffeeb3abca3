/*
 * Message object holding an item id and an emoji string, tagged as EDataType.Sv2Cl_ShowEmoji.
 */
using System.Xml.Serialization;

namespace MMO.Common.NetData
{
	public class Sv2Cl_ShowEmoji : Data
	{
		public override EDataType Type
        {
            get { return EDataType.Sv2Cl_ShowEmoji; }
        }

        /// <summary>
        /// Defaults to item id 0 and an empty emoji string.
        /// </summary>
        public Sv2Cl_ShowEmoji() : this(0, "")
		{

		}

		public Sv2Cl_ShowEmoji(int itemId, string emoji)
        {
            m_itemId = itemId;
            m_emoji = emoji;
		}

        public int m_itemId;
        public string m_emoji;
    }
}
