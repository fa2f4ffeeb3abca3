/*
 * Message object holding one clan id; its Type property tags it as EDataType.Rc2Cl_UpdateClanInfo.
 */
using System.Xml.Serialization;

namespace MMO.Common.NetData
{
	public class Rc2Cl_UpdateClanInfo : Data
	{
		public override EDataType Type 
        {
            get { return EDataType.Rc2Cl_UpdateClanInfo; }
        }
		/// <summary>
		/// The parameterless form sets the clan id to -1, not 0.
		/// </summary>
		public Rc2Cl_UpdateClanInfo() : this(-1)
		{

		}

		public Rc2Cl_UpdateClanInfo(int clanId) 
        {
            m_clanId = clanId;
		}

		public int m_clanId;
    }
}
