/*
 * Two-page clan window that switches between a top-clans page and a my-clan page, and enables its
 * buttons according to the player's clan membership. Enabling the window always resets it to the
 * top-clans page.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Clan
{
    public class ClanDlg : MonoBehaviour
    {
        public Transform m_topClansPage;
        public Transform m_myClanPage;
        public Button m_myClanBtn;
        public Button m_createClanBtn;
        public Transform m_createClanDlg;

        public void OnPressExit()
        {
            gameObject.SetActive(false);
        }

        public void OnPressCreateClan()
        {
            m_createClanDlg.gameObject.SetActive(true);
        }

        public void OnPressMyClan()
        {
            m_topClansPage.gameObject.SetActive(false);
            m_myClanPage.gameObject.SetActive(true);

        }

        public void OnPressTopClan()
        {
            m_topClansPage.gameObject.SetActive(true);
            m_myClanPage.gameObject.SetActive(false);
        }

        private void OnEnable()
        {
            m_topClansPage.gameObject.SetActive(true);
            m_myClanPage.gameObject.SetActive(false);

            // A ClanId of zero or more enables My Clan and disables Create. A negative ClanId does
            // the reverse, so only one of the two buttons is clickable at a time.
            if (Reseption.RcClient.Instance.Rc.ClanId >= 0)
            {
                m_myClanBtn.interactable = true;
                m_createClanBtn.interactable = false;
            }
            else
            {
                m_myClanBtn.interactable = false;
                m_createClanBtn.interactable = true;
            }

        }
    }
}
