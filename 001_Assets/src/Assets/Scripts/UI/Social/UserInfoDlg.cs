/*
 * Panel for one user's details. SetWait swaps a waiting view for a completed view and shows the
 * add-friend button only when Online is true. Pressing that button sends a friend request for Id.
 */
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using MMO.Common.Operations;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social
{
    public class UserInfoDlg : MonoBehaviour
    {
        public Text               m_name;
        public Text               m_online;
        public Text               m_level;
        public Transform          m_wait;
        public Transform          m_complite;
        public Transform          m_buttonAddFriend;

        public bool              Online { get; set; }
        public int               Id { get; set; }

        public void SetWait(bool bWait)
        {
            m_wait.gameObject.SetActive(bWait);
            m_complite.gameObject.SetActive(!bWait);
            if (Online == true)
                m_buttonAddFriend.gameObject.SetActive(true);
            else
                m_buttonAddFriend.gameObject.SetActive(false);
        }

        public void OnPressExit()
        {
            gameObject.SetActive(false);
        }


        void ActivateAddFriendButton()
        {
            m_buttonAddFriend.gameObject.SetActive(true);
        }

        public void OnPressAddToFriend()
        {
            m_buttonAddFriend.gameObject.SetActive(false);
            MMO.Client.Unity.Operations.Cl2Rc_TryAddFriend.SendRequest(Reseption.RcClient.Instance.Rc, Id);
            // The button stays hidden for 5 seconds after a request is sent. It then returns even
            // if Online has since become false, because ActivateAddFriendButton does not check it.
            Invoke("ActivateAddFriendButton", 5f);
        }
    }
}
