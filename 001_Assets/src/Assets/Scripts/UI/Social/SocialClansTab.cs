/*
 * Each frame, reads which of three grid buttons is active and shows the matching panel: top clans,
 * own clan info or clan creation. It also sets a matching header. Any other id leaves the panels
 * and header as they were.
 */
using UI.Clan;
using UnityEngine;
using UnityEngine.UI;
using Utils.UiControls;

namespace UI.Social
{
    public class SocialClansTab : MonoBehaviour
    {
        public ButtonsGrid              m_buttons;
        public MyClanInfo               m_clanInfo;
        public CreateClanDlg            m_createClan;
        public Transform                m_topClans;
        public Text                     m_header;
        /// <summary>
        /// Polled every frame rather than on button events, so the header also follows clan changes
        /// made elsewhere while this tab stays open.
        /// </summary>
        void Update()
        {
            if(m_buttons.ActiveButtonId == 0)
            {
                m_header.text = "Top 100 clans";
                m_topClans.gameObject.SetActive(true);
                m_clanInfo.gameObject.SetActive(false);
                m_createClan.gameObject.SetActive(false);
            }
            else if(m_buttons.ActiveButtonId == 1)
            {
                // With no clan, the own-clan panel is still shown, but the header says the player
                // has none.
                if (Reseption.RcClient.Instance.Rc.ClanInfo != null)
                    m_header.text = Reseption.RcClient.Instance.Rc.ClanInfo.m_name;
                else
                    m_header.text = "You are not in a clan.";
                m_topClans.gameObject.SetActive(false);
                m_clanInfo.gameObject.SetActive(true);
                m_createClan.gameObject.SetActive(false);
            }
            else if (m_buttons.ActiveButtonId == 2)
            {
                m_header.text = "Create clan";
                m_topClans.gameObject.SetActive(false);
                m_clanInfo.gameObject.SetActive(false);
                m_createClan.gameObject.SetActive(true);
            }
        }
    }
}
