/*
 * Message object carrying a sale token and a vehicle id; its Type property tags it as
 * EDataType.Rc2Cl_StartSale.
 */
using System.Xml.Serialization;

namespace MMO.Common.NetData
{
	public class Rc2Cl_StartSale : Data
	{
		public override EDataType Type 
        {
            get { return EDataType.Rc2Cl_StartSale; }
        }
		/// <summary>
		/// Defaults to an empty token and vehicle id 0.
		/// </summary>
		public Rc2Cl_StartSale() : this("", 0)
		{

		}

		public Rc2Cl_StartSale(string token, int vehicleId) 
        {
            m_saleToken = token;
            m_vehicleId = vehicleId;
		}

		public string m_saleToken;
        public int m_vehicleId;
    }
}
