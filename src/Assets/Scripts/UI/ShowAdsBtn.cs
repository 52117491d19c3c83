/*
 * Button for watching a rewarded video. It blinks while enabled and plays the "rewardedVideo"
 * placement when pressed. If the video finishes, it reports to the server with the token that
 * SelectCharacterScreen assigned. The server reply stores the granted gold in
 * Core.Game.Instance.Gift and hides the button.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Reseption;
using MMO.Common;
using MMO.Client.Unity.Operations;

namespace UI
{
    [RequireComponent(typeof(Button))]
    public class ShowAdsBtn : MonoBehaviour
    {
        public Sprite m_animSprite;

        bool m_bPressed = false;

        static int s_iAdsShowCounter = 0;

        /// <summary>
        /// Token is assigned by SelectCharacterScreen from the ad-start reply before the button is
        /// shown, and it is sent back when an ad finishes.
        /// </summary>
        public string Token { get; set; }

        void Start()
        {
            GetComponent<Button>().onClick.AddListener(OnAddWatchRevardedVideo);
        }

        void OnDestroy()
        {
        }

        /// <summary>
        /// Unity stops coroutines when the object is deactivated, so the blink is restarted on each
        /// enable.
        /// </summary>
        private void OnEnable()
        {
            StartCoroutine(AnimateBtn());
        }

        /// <summary>
        /// Swaps between m_animSprite and the sprite captured at start every half second.
        /// </summary>
        System.Collections.IEnumerator AnimateBtn()
        {
            var im = GetComponent<Image>();
            Sprite def = im.sprite;
            while (true)
            {
                yield return new WaitForSeconds(0.5f);
                im.sprite = m_animSprite;
                yield return new WaitForSeconds(0.5f);
                im.sprite = def;
            }
        }

        /// <summary>
        /// Does nothing unless ads are supported and the placement is ready. Only a Finished result
        /// reports to the server. A skipped or failed video leaves the button visible so it can be
        /// pressed again.
        /// </summary>
        public void OnAddWatchRevardedVideo()
        {
            if (Advertisement.isSupported)
            {
                if (Advertisement.IsReady("rewardedVideo"))
                {
                    var options = new ShowOptions();
                    options.resultCallback = (ShowResult sr) =>
                    {
                        if (sr == ShowResult.Finished)
                        {
                            Cl2Rc_FinishRevardedAds.SendRequest(RcClient.Instance.Rc, Token, Rc_OnFinishRevardedAds);
                            gameObject.SetActive(false);
                        }
                    };
                    Advertisement.Show("rewardedVideo", options);

                }
            }
        }

        /// <summary>
        /// The button is hidden whatever the outcome. On success, the granted gold goes into Gift,
        /// which makes the select screen's Update show the gift button.
        /// </summary>
        private void Rc_OnFinishRevardedAds(IOperationHandler handler, EOpRet ret)
        {
            gameObject.SetActive(false);
            Cl2Rc_FinishRevardedAds.Handler h = handler as Cl2Rc_FinishRevardedAds.Handler;
            if (h.Response.m_bSuccess)
            {
                Debug.Log("Gift gold:" + h.Response.m_iGolds.ToString());
                Core.Game.Instance.Gift = h.Response.m_iGolds;
            }
        }
    }
}
