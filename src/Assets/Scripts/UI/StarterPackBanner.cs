/*
 * Time-limited sale banner. OnEnable keeps it hidden if the player already owns the pack's
 * vehicle, picks the product for m_packType and fills in its store price. It shows the banner only
 * inside the pack's account-age window and starts a countdown that hides it when the window ends.
 * The starter pack covers the first 48 hours of account age and the other pack the following 48. A
 * purchase updates the selected vehicle and preview on m_root.
 */
using UnityEngine;
using UnityEngine.UI;
using Reseption;
using Utils;

namespace UI
{
    public class StarterPackBanner : MonoBehaviour
    {
        public SelectCharacterScreen m_root;
        public Text m_price;
        public Text m_time;
        public CanvasGroup m_canvasGroup;
        public ESalePackType m_packType;

        /// <summary>
        /// 48 × 3600 = 172800 seconds. The starter window ends here, and the other pack's window
        /// runs from here to twice this.
        /// </summary>
        static int s_promoTime = 48 * 3600;
        IAP m_inapp;
        /// <summary>
        /// Replaced in OnEnable by the product that matches m_packType.
        /// </summary>
        string m_productName = IAP.Instance.STARTER_PACK;

        /// <summary>
        /// Subscribes to IAP completion before starting the purchase, so the result reaches
        /// OnCompleteBuy.
        /// </summary>
        public void OnPressBuy()
        {
            m_inapp.onOperationComplete += OnCompleteBuy;
            m_inapp.TryBuy(m_productName);
        }

        /// <summary>
        /// On a successful reply, the vehicle id from the response becomes the screen's selection
        /// and preview. The banner then turns transparent; only its alpha changes here.
        /// </summary>
        void OnCompleteBuy(MMO.Common.IOperationHandler handler)
        {
            MMO.Client.Unity.Operations.Cl2Sv_BuyGolds.Handler h = handler as MMO.Client.Unity.Operations.Cl2Sv_BuyGolds.Handler;
            if (h != null && h.Response.m_bSuccess)
            {
                m_root.SelectedVehicle = h.Response.m_iVehicleId;
                m_root.ChangePreviewTank(m_root.SelectedVehicle);
                m_canvasGroup.alpha = 0.0f;
            }
        }

        /// <summary>
        /// Starts hidden and non-interactive. If the player already owns the pack's vehicle (SU_85
        /// for the starter-plus-vehicle pack, ST_I otherwise), it returns early, so the banner
        /// stays hidden and no timer runs.
        /// </summary>
        void OnEnable()
        {
            m_canvasGroup.alpha = 0.0f;
            m_canvasGroup.blocksRaycasts = false;
            m_canvasGroup.interactable = false;

            foreach (var p in RcClient.Instance.Rc.Items)
            {
                if (m_packType == ESalePackType.eStarterPlusVehicle)
                {
                    if (p.vehicle_id.Value == (int)EVehicles.eSU_85)
                        return;
                }
                else
                {
                    if (p.vehicle_id.Value == (int)EVehicles.eST_I)
                        return;
                }
            }

            if (m_packType == ESalePackType.eStarterPlusVehicle)
            {
                m_productName = IAP.Instance.STARTER_PACK;
            }
            else
            {
                m_productName = IAP.Instance.FREEDOM_PACK;
            }

            // The price is filled in now if IAP is ready, or otherwise after initialisation
            // succeeds.
            m_inapp = IAP.Instance;
            if(m_inapp.Inited)
            {
                m_price.text = m_inapp.GetPrice(m_productName);
            }
            else
            {
                m_inapp.onInitComplite += (bool sucess) =>
                {
                    if (sucess)
                    {
                        m_price.text = m_inapp.GetPrice(m_productName);
                    }
                };
            }

            // Account age equals AccountCreateSecondsTime plus the seconds elapsed since LoginTime
            // on the Time.time clock. Example: 144000 at login plus 3600 since gives 147600, which
            // is below 172800, so the starter banner shows. The other pack needs an age strictly
            // between 172800 and 345600.
            if (m_packType == ESalePackType.eStarterPlusVehicle)
            {
                int diff = (int)(Time.time - Reseption.RcClient.Instance.Rc.LoginTime);
                if (s_promoTime > Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + diff)
                {
                    m_canvasGroup.alpha = 1.0f;
                    m_canvasGroup.blocksRaycasts = true;
                    m_canvasGroup.interactable = true;
                }
            }
            else
            {
                int diff = (int)(Time.time - Reseption.RcClient.Instance.Rc.LoginTime);
                if (s_promoTime < Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + diff
                    && s_promoTime * 2 > Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + diff)
                {
                    m_canvasGroup.alpha = 1.0f;
                    m_canvasGroup.blocksRaycasts = true;
                    m_canvasGroup.interactable = true;
                }
            }

            StartCoroutine(AnimateTimer());
        }

        /// <summary>
        /// Recomputes account age every second. Once it passes the end of the pack's window, the
        /// banner is hidden and the loop stops; until then m_time shows the seconds left. Example:
        /// 172800 − 147600 = 25200, shown as "7:00:00".
        /// </summary>
        System.Collections.IEnumerator AnimateTimer()
        {
            while (true)
            {
                int timeDiff = (int)(Time.time - Reseption.RcClient.Instance.Rc.LoginTime);
                if (m_packType == ESalePackType.eStarterPlusVehicle)
                {
                    if (s_promoTime < Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + timeDiff)
                    {
                        m_canvasGroup.alpha = 0.0f;
                        m_canvasGroup.blocksRaycasts = false;
                        m_canvasGroup.interactable = false;
                        break;
                    }
                    m_time.text = Time2Str(s_promoTime - (Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + timeDiff));
                }
                else
                {
                    if (s_promoTime * 2 < Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + timeDiff)
                    {
                        m_canvasGroup.alpha = 0.0f;
                        m_canvasGroup.blocksRaycasts = false;
                        m_canvasGroup.interactable = false;
                        break;
                    }
                    m_time.text = Time2Str(s_promoTime*2 - (Reseption.RcClient.Instance.Rc.AccountCreateSecondsTime + timeDiff));
                }
                
                yield return new WaitForSeconds(1.0f);
            }
        }

        /// <summary>
        /// Splits seconds into hours, minutes and seconds. Minutes get two digits only when hours
        /// are present, and seconds always get two. Examples: 25200 gives "7:00:00", 125 gives
        /// "2:05", and 45 gives "0:45".
        /// </summary>
        public string Time2Str(int iTime)
        {
            int iSec = 0;
            int iMin = 0;
            int iHours = 0;
            int iCurr = iTime;
            if(iCurr >= 3600)
            {
                iHours = iCurr / 3600;
                iCurr %= 3600;
            }
            if (iCurr >= 60)
            {
                iMin = iCurr / 60;
                iCurr %= 60;
            }
            iSec = iCurr;

            string strRes = string.Empty;
            if (iHours > 0)
            {
                strRes = iHours.ToString()+":";
            }
            if (iMin < 10 && iHours > 0)
            {
                strRes = strRes + "0"+iMin.ToString() + ":";
            }
            else
            {
                strRes = strRes + iMin.ToString() + ":";
            }
            if (iSec < 10 && (iMin > 0 || iHours > 0))
            {
                strRes = strRes + "0"+iSec.ToString();
            }
            else if(iSec < 10)
            {
                strRes = strRes + "0" + iSec.ToString();
            }
            else
            {
                strRes += iSec.ToString();
            }
            return strRes;
        }
    }
}
