/*
 * Message object bundling a level name, a token, a rules id and a parameter string; its Type
 * property tags it as EDataType.Rc2Sv_CreateWorld.
 */
using System.Xml.Serialization;

namespace MMO.Common.NetData
{
	public class Rc2Sv_CreateWorld : Data
	{

		public override EDataType Type 
        {
            get { return EDataType.Rc2Sv_CreateWorld; }
        }
		/// <summary>
		/// The default instance uses empty strings and rules id 0.
		/// </summary>
		public Rc2Sv_CreateWorld() : this("", "", 0, "")
		{

		}

		public Rc2Sv_CreateWorld(string strLevelName, string strToken, int rules, string param) 
        {
			m_levelName = strLevelName;
            m_token = strToken;
            m_rulesId = rules;
            m_params = param;
		}

		public string m_levelName;
        public string m_token;
        public int m_rulesId;
        public string m_params;
}
}
