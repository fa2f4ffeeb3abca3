/*
 * End-of-game reward panel. Each enable asks the server for the next reward. A successful reply of
 * type 0 fills the labels, stores the reward's token and shows the panel; any other outcome leaves
 * the panel hidden. Claiming sends that token without waiting for a reply, then hides the panel
 * and clears the token.
 */
using Core;
using EntryPoint;
using LevelObjects;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Client.Unity.Reseption;
using MMO.Common;
using UnityEngine;
using UnityEngine.UI;

namespace UI
{
    public class RewardEndGameDlg : MonoBehaviour
    {
        public Text m_rewardMoney;
        public Text m_rewardSilver;
        public Text m_rewardXp;
        public Image m_boxIcon;
        public Transform m_allSlotsBusy;
        public Transform m_view;
        public Button m_rewardBtn;

        string m_activeToken = string.Empty;

        public void OnPressGetReward()
        {
			Cl2Rc_GetReward.SendRequest(Reseption.RcClient.Instance.Rc, m_activeToken, null);
			
			m_view.gameObject.SetActive(false);
            m_activeToken = string.Empty;
        }

        void Start()
        {
            m_view.gameObject.SetActive(false);
        }

        void OnEnable()
        {
            Cl2Rc_GetNextRewardInfo.SendRequest(Reseption.RcClient.Instance.Rc, OnResponce_GetNextRewardInfo);

        }


        /// <summary>
        /// Failed requests are dropped without notice, so the panel stays hidden.
        /// </summary>
        void OnResponce_GetNextRewardInfo(IOperationHandler handler, EOpRet retCode)
        {
            if (retCode != EOpRet.Success)
                return;

            var reward = handler.GetResponse() as MMO.Common.Operations.Cl2Rc_GetNextRewardInfo.Response;
            TryShowView(reward);


        }

        void TryShowView(MMO.Common.Operations.Cl2Rc_GetNextRewardInfo.Response reward)
        {

            if (reward.m_type == 0)
            {
                // Re-enabled first because an earlier reward with no money may have hidden it.
                m_rewardMoney.gameObject.SetActive(true);
                m_activeToken = reward.m_token;
                if (reward.m_money == 0)
                {
                    m_rewardMoney.gameObject.SetActive(false);
                }
                else
                {
                    m_rewardMoney.text = (reward.m_money).ToString();
                }
                m_rewardSilver.text = (reward.m_gold).ToString();
                m_rewardXp.text = (reward.m_xp).ToString();

                // A positive box id shows that box's sprite from the factory table, 0 shows no
                // box, and a negative id shows the all-slots-busy notice instead.
                if (reward.m_boxId > 0)
                {
                    m_boxIcon.gameObject.SetActive(true);
                    m_allSlotsBusy.gameObject.SetActive(false);
                    m_boxIcon.sprite = Factory.Instance.m_boxes[reward.m_boxId].sprite;
                }
                else if (reward.m_boxId == 0)
                {
                    m_boxIcon.gameObject.SetActive(false);
                    m_allSlotsBusy.gameObject.SetActive(false);
                }
                else
                {
                    m_boxIcon.gameObject.SetActive(false);
                    m_allSlotsBusy.gameObject.SetActive(true);
                }

                m_view.gameObject.SetActive(true);
            }

        }




    }
}
