/*
 * Chat moderation dialog. It shows the target user's name and waits for a first press to reveal
 * the ban buttons. A chosen button sends a chat ban built from the channel, user name, message and
 * account id the caller set, and then the dialog hides itself.
 */
using MMO.Client.Unity;
using UnityEngine;
using UnityEngine.UI;

namespace UI.Social.Chat
{
    public class ChatBanHammerDlg : MonoBehaviour
    {
        public int ChannelId { get; set; }
        public int AcclId { get; set; }
        public string UserName { get; set; }
        public string Message { get; set; }

        public Text m_userName;
        public Transform m_buttons;

        /// <summary>
        /// UserName must be set before the dialog is enabled. The buttons are hidden on every
        /// enable, so a ban always takes two presses.
        /// </summary>
        void OnEnable()
        {
            m_userName.text = UserName;
            m_buttons.gameObject.SetActive(false);
        }

        public void OnActivateBanHammer()
        {
            m_buttons.gameObject.SetActive(true);
        }

        /// <summary>
        /// iHours is passed unchanged to TryBanChat. The dialog closes right after sending and does
        /// not wait for a server reply.
        /// </summary>
        public void Ban(int iHours)
        {
            Reseption.RcClient.Instance.Rc.TryBanChat(ChannelId, UserName, Message, iHours, AcclId);
            Exit();
        }

        public void Exit()
        {
            gameObject.SetActive(false);
        }
    }
}
