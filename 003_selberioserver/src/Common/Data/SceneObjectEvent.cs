/*
 * Message object pairing an object id and an event id with an ItemCustomProperties payload, tagged
 * as EDataType.SceneObjectEvent.
 */
using System.Xml.Serialization;

namespace MMO.Common.NetData
{
	public class SceneObjectEvent : Data
	{
		public override EDataType Type
        {
            get { return EDataType.SceneObjectEvent; }
        }

        /// <summary>
        /// Builds a fresh ItemCustomProperties, so m_params is never null after parameterless
        /// construction.
        /// </summary>
        public SceneObjectEvent() : this(0, 0, new ItemCustomProperties())
		{

		}

		public SceneObjectEvent(int id, int eventId, ItemCustomProperties prop)
        {
            m_id = id;
            m_eventId = eventId;
            m_params = prop;
		}

        public int m_id;
        public int m_eventId;
        public ItemCustomProperties m_params;
    }
}
