/*
 * Rebuilds the clan member list from the client's cached ClanInfo, with one item per member. Each
 * item shows the name and the local last-online time, plus a kick button that is shown only when
 * the player is the clan leader.
 */
using MMO.Client.Unity;
using MMO.Common.Operations;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Clan
{
    public class MembersList : MonoBehaviour
    {
        public MembersListItem m_memListPref;

        public void UpdateList()
        {
            // Destroy is deferred to the end of the frame, so childCount stays stable during the
            // loop and the old rows disappear only after the new ones are added.
            for (int i = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            int iConter = 0;
            foreach (var item in Reseption.RcClient.Instance.Rc.ClanInfo.m_members)
            {
                iConter++;
                MembersListItem itm = Instantiate(m_memListPref, transform);
                itm.Id = item.m_id;
                itm.Parent = this;
                itm.m_name.text = item.m_name;
                itm.m_online.text = item.m_onlineUtf.ToLocalTime().ToString();
                if (Reseption.RcClient.Instance.Rc.AccountId == Reseption.RcClient.Instance.Rc.ClanInfo.m_leaderId)
                {
                    itm.m_kick.gameObject.SetActive(true);
                }
                else
                {
                    itm.m_kick.gameObject.SetActive(false);
                }

                Image bg = itm.GetComponent<Image>();
                // Rows alternate alpha by 1-based index: row 1 gets 0.7, row 2 gets 0.4, and row 3
                // gets 0.7 again.
                bg.color = new UnityEngine.Color(bg.color.r, bg.color.g, bg.color.b, iConter % 2 == 0 ? 0.4f : 0.7f);
            }
        }
    }
}
