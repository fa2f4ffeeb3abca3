/*
 * Runs the weapon upgrade dialog for one weapon. Init shows the waiter and hides every WUElement
 * row, then sends a start-upgrade request with VIP type, item -1 and a true flag. The response,
 * whatever its result, shows and initialises all rows. The rows call UpdateView after a start or
 * end succeeds, so every row recomputes its state together.
 */
using UnityEngine;
using UnityEngine.UI;
using MMO.Client.Unity.Operations;
using StaticData.Upgrades;
using MMO.Common;
using Reseption;

namespace UI.WeaponsUpgrades
{
	public class WUDialog : MonoBehaviour 
    {
        /// <summary>
        /// One row for each upgrade type; each row gets the same weapon item and this dialog as its
        /// parent.
        /// </summary>
        public WUElement[] m_elements;

        public Image    m_icon;
        
        public Image    m_waiter;

        StaticData.item m_weaponItem;

        //--------------------------------------------------------------------------------
	    public void Init(StaticData.item weaponItem)
	    {
            m_waiter.gameObject.SetActive(true);

            m_weaponItem = weaponItem;

            foreach (var item in m_elements)
            {
                item.gameObject.SetActive(false);
            }

            m_icon.sprite = LevelObjects.Factory.Instance.GetWeaponSprite(m_weaponItem.weapon_id.Value);

            Cl2Rc_TryStartUpgrade.SendRequest(RcClient.Instance.Rc, StaticData.Upgrades.EUpgradeType.VIP, -1, true, Responce_TryStartUpgrade);
	    }

        //--------------------------------------------------------------------------------
        void Responce_TryStartUpgrade(IOperationHandler handler, EOpRet retCode)
        {
            foreach (var item in m_elements)
            {
                item.gameObject.SetActive(true);
                item.Init(m_weaponItem, this);
            }
            // The waiter is hidden only after every row has been initialised.
            m_waiter.gameObject.SetActive(false);
        }

        //--------------------------------------------------------------------------------
	    public void UpdateView()
	    {
            // Used by the rows after an upgrade starts or ends, because one active upgrade changes
            // the state of every row.
            foreach (var item in m_elements)
            {
                item.UpdateState();
            }    
	    }

        //--------------------------------------------------------------------------------
        public void OnCloseDlg()
        {
            gameObject.SetActive(false);
        }
	}
}
