/*
 * Message object carrying one world name, tagged as EDataType.WorldExited; the default constructor
 * leaves the name empty.
 */
using System.Xml.Serialization;

namespace MMO.Common.NetData
{
	public class WorldExited : Data
	{
		public override EDataType Type 
        {
            get { return EDataType.WorldExited; }
        }
		public WorldExited() : this("")
		{

		}

		public WorldExited(string strWorldName) 
        {
			m_strWorldName = strWorldName;	
		}

		public string m_strWorldName;

	}
}
