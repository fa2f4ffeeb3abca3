/*
 * Requests the top clans each time the view is enabled. On success, it replaces its children with
 * one row per clan showing rank, name, member count and respect score.
 */
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common;
using MMO.Common.Operations;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Clan
{
    public class TopClansView : MonoBehaviour
    {
        public TopClansViewItem m_listItem;

        private void OnEnable()
        {
            MMO.Client.Unity.Operations.Cl2Rc_GetTopClans.SendRequest(Reseption.RcClient.Instance.Rc, Responce_GetTopClans);
        }

        void Responce_GetTopClans(IOperationHandler handler, EOpRet retCode)
        {
            if (retCode != EOpRet.Success)
            {
                return;
            }

            // Old rows are destroyed at the end of the frame, so childCount does not shrink while
            // the loop runs.
            for(int i  = 0; i < transform.childCount; i++)
            {
                Destroy(transform.GetChild(i).gameObject);
            }
            int iConter = 0;
            foreach (var clan in Reseption.RcClient.Instance.Rc.TopClans)
            {
                iConter++;
                var itm = Instantiate(m_listItem, transform);
                // Rank is the 1-based position in the TopClans order; odd ranks get alpha 0.7 and
                // even ranks 0.4.
                itm.m_position.text = iConter.ToString();
                itm.m_name.text = clan.m_name;
                itm.m_mambers.text = clan.m_members.ToString();
                itm.m_respect.text = clan.m_score.ToString();

                Image bg = itm.GetComponent<Image>();
                bg.color = new UnityEngine.Color(bg.color.r, bg.color.g, bg.color.b, iConter % 2 == 0 ? 0.4f : 0.7f);
            }

        }
    }
}
