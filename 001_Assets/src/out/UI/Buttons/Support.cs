/*
 * Opens a mailto link to the support address with a preset subject and a body. The body holds the
 * preset text, the app log, and the device model and operating system.
 */
using UnityEngine;
using UnityEngine.UI;

namespace UI.Buttons
{
    [RequireComponent(typeof(Button))]
    public class Support : MonoBehaviour
    {
        public string m_strSubject;
        public string m_strBody;
        public readonly string Mail = "support@mail.example";

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(OnClick);
        }

        private void OnDestroy()
        {
            GetComponent<Button>().onClick.RemoveListener(OnClick);
        }

        private void OnClick()
        {
            string strSubject = MyEscapeURL(m_strSubject);
            string strBody = MyEscapeURL(m_strBody + "\n" + EntryPoint.AppEntry.Instance.Log + " FROM:" + SystemInfo.deviceModel + " " + SystemInfo.operatingSystem + "\n What happened?: ");
            Application.OpenURL("mailto:" + Mail + "?subject=" + strSubject + "&body=" + strBody);
        }

        private string MyEscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }
    }
}
