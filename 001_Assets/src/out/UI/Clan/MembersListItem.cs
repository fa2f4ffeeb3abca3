/*
 * One row of the clan member list, holding the member's Id and its MembersList parent. Kicking
 * disables the button, sends the kick, and then re-requests clan info whatever the kick result.
 * The parent then rebuilds the list, which destroys and recreates this row.
 */
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common.Operations;
using UnityEngine;
using UnityEngine.UI;


namespace UI.Clan
{
    public class MembersListItem : MonoBehaviour
    {
        public Text m_name;
        public Text m_online;
        public Button m_kick;
        public int Id { get; set; }
        public MembersList Parent { get; set; }

        public void OnPressKick()
        {
            m_kick.interactable = false;
            MMO.Client.Unity.Operations.Cl2Rc_KickFromClan.SendRequest(Reseption.RcClient.Instance.Rc, Id, Reseption.RcClient.Instance.Rc.ClanId, Responce_KickFromClan);
        }

        void Responce_KickFromClan(MMO.Common.IOperationHandler handler, MMO.Common.EOpRet retCode)
        {
            MMO.Client.Unity.Operations.Cl2Rc_GetClanInfo.SendRequest(Reseption.RcClient.Instance.Rc, Reseption.RcClient.Instance.Rc.ClanId, Responce_GetClanInfo);
        }

        void Responce_GetClanInfo(MMO.Common.IOperationHandler handler, MMO.Common.EOpRet retCode)
        {
            // Runs whatever retCode is.
            Parent.UpdateList();
        }
    }
}
