/*
 * Message object carrying an object id and two separate ItemCustomProperties sets, m_properties
 * and m_compaund, tagged as EDataType.SceneObjectReplication.
 */
using System.Xml.Serialization;

namespace MMO.Common.NetData
{
	public class SceneObjectReplication : Data
	{
		public override EDataType Type
        {
            get { return EDataType.SceneObjectReplication; }
        }

        /// <summary>
        /// Each property set gets its own new instance, so the two fields never share one object
        /// after default construction.
        /// </summary>
        public SceneObjectReplication() : this(0, new ItemCustomProperties(), new ItemCustomProperties())
		{

		}

		public SceneObjectReplication(int id, ItemCustomProperties prop, ItemCustomProperties comp)
        {
            m_id = id;
            m_properties = prop;
            m_compaund = comp;
		}

        public int m_id;
        public ItemCustomProperties m_properties;
        public ItemCustomProperties m_compaund;
    }
}
