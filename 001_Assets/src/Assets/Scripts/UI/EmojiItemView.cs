/*
 * Each emoji button closes its owning dialog, sends its name to the server, locks the dialog
 * against reuse and logs a "UseEmoji" event. Owner must be set, which EmojiDlg.Start does, before
 * the first click.
 */
using Core;
using Fabric.Answers;
using MMO.Client.Unity.Operations;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UI
{
    [RequireComponent(typeof(Button))]
    public class EmojiItemView : MonoBehaviour
    {
        public EmojiDlg Owner
        {
            get; set;
        }
        public string m_name;
        public Image m_emoji;

        /// <summary>
        /// The emoji sent to the server and logged is the configured m_name.
        /// </summary>
        public string Emoji { get { return m_name; } }

        void Start()
        {
            var but = GetComponent<Button>();
            but.onClick.AddListener(OnClick);
        }

        private void OnClick()
        {
            Owner.CloseDlg();
            Cl2Sv_SendEmojiMessage.SendRequest(Core.Game.Instance.NetGame, Emoji);
            Owner.Lock();

            var customEvent = new Dictionary<string, object>();
            customEvent.Add("name", Emoji);
            Answers.LogCustom("UseEmoji", customEvent);
        }

    }
}
