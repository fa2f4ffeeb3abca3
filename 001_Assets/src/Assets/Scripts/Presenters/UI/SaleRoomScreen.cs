/*
 * Sale screen for one vehicle. Start takes the pending sale offer from the client singleton and
 * clears it, so each offer is used once. If there is none, it falls back to an empty token and a
 * fixed vehicle id. It then shows the tank model without particles, with its price from the static
 * table. Buying opens the buy-money dialog when money is short; otherwise it sends the purchase
 * with the offer's token and returns to the MechAngar scene.
 */
using Core;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using MMO.Common.Operations;
using UnityEngine;
using UnityEngine.UI;
using MMO.Client.Unity.Operations;

namespace UI
{
    public class SaleRoomScreen : MonoBehaviour
    {
        public Transform m_tankPivot;
        public Text m_price;
        LevelObjects.TankView m_view;
        MMO.Client.Unity.Reseption.SalesInfo m_saleInfo;

        public Transform m_buyMoneyDlgPref;

        public void OnPressExit()
        {
            Application.LoadLevel("MechAngar");
        }

        public void OnPressBuy()
        {
            if (StaticDb.Instance.vehicle[m_saleInfo.vehicleId].price.Value > Reseption.RcClient.Instance.Rc.Money)
            {
                var dlg = Instantiate(m_buyMoneyDlgPref);
                // Passing false keeps the prefab's local layout under this screen rather than its
                // world position.
                dlg.SetParent(transform, false);
                return;
            }

            Reseption.RcClient.Instance.Rc.TryBuyVehicle(m_saleInfo.vehicleId, string.Empty, string.Empty,m_saleInfo.token, (handler, retCode) =>
            {
                var h = handler as MMO.Client.Unity.Operations.TryBuyVehicle.Handler;
                if (h.Response.m_bSuccess)
                {
                    
                }

                // The hangar scene is loaded whatever the purchase outcome.
                Application.LoadLevel("MechAngar");
            });
        }

        void OnDestroy()
        {

        }
        void Start()
        {
            m_saleInfo = MMO.Client.Unity.Reseption.Rc.Instance.SalesInfo;
            MMO.Client.Unity.Reseption.Rc.Instance.SalesInfo = null;
            if (m_saleInfo == null)
            {
                m_saleInfo = new MMO.Client.Unity.Reseption.SalesInfo();
                m_saleInfo.token = string.Empty;
                m_saleInfo.vehicleId = 42;
            }
            m_view = LevelObjects.Factory.Instance.InstanceTankView(m_saleInfo.vehicleId, m_tankPivot);
            m_view.EnableParticles(false);
            m_price.text = (StaticDb.Instance.vehicle[m_saleInfo.vehicleId].price.Value).ToString();
        }
    }
}
