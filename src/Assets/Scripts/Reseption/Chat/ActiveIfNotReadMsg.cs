/*
 * Keeps m_content hidden at start, then every 0.2 seconds shows it only while the client's
 * unread-message collection is non-empty.
 */
using UnityEngine;
using UnityEngine.UI;
using Reseption;

namespace UI.Social.Chat
{
    public class ActiveIfNotReadMsg : MonoBehaviour
    {
        public Transform m_content;

        private void Start()
        {
            m_content.gameObject.SetActive(false);
            InvokeRepeating("OnUpdate", 0.2f, 0.2f);
        }

        void OnUpdate()
        {
            m_content.gameObject.SetActive(RcClient.Instance.Rc.NotReadedMessages.Count > 0);
        }
    }
}
