/*
 * Requests the player's clan info each time the panel is enabled. Once it arrives, the panel
 * refreshes the member list and a summary line with the clan name, respect score and leader name.
 * It also lets the player leave the clan.
 */
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common.Operations;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Clan
{
    public class MyClanInfo : MonoBehaviour
    {
        public Text m_info;
        public MembersList m_members;
        public ClanDlg m_parent;

        private void OnEnable()
        {
            MMO.Client.Unity.Operations.Cl2Rc_GetClanInfo.SendRequest(Reseption.RcClient.Instance.Rc, Reseption.RcClient.Instance.Rc.ClanId, Responce_GetClanInfo);
        }

        void Responce_GetClanInfo(MMO.Common.IOperationHandler handler, MMO.Common.EOpRet retCode)
        {
            // A non-success result leaves both the list and the text unchanged.
            if (retCode != MMO.Common.EOpRet.Success)
            {
                return;
            }
            m_members.UpdateList();
            string strLeaderName = string.Empty;
            // The leader's name is found by matching m_leaderId against member ids; if nothing
            // matches, it stays empty.
            foreach (var item in Reseption.RcClient.Instance.Rc.ClanInfo.m_members)
            {
                if (item.m_id == Reseption.RcClient.Instance.Rc.ClanInfo.m_leaderId)
                {
                    strLeaderName = item.m_name;
                }
            }
            m_info.text = Reseption.RcClient.Instance.Rc.ClanInfo.m_name + $"    Level: {1}\nRespect: {Reseption.RcClient.Instance.Rc.ClanInfo.m_score}\nLeader: {strLeaderName}";
        }

        public void OnPressLeave()
        {
            // Leaving is sent as a kick of the player's own account with no callback, and the
            // whole clan window closes at once without waiting for a reply.
            MMO.Client.Unity.Operations.Cl2Rc_KickFromClan.SendRequest(Reseption.RcClient.Instance.Rc, Reseption.RcClient.Instance.Rc.AccountId, Reseption.RcClient.Instance.Rc.ClanId, null);
            m_parent.gameObject.SetActive(false);
        }

    }
}
