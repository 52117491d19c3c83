/*
 * Button handler that starts a gold-pack purchase through IAP.
 */
using UnityEngine;
using Utils;

namespace UI
{
    public class BuyCoinsDlg : MonoBehaviour
    {
        public void OnPressBuyGold()
        {
            IAP.Instance.TryBuy(IAP.Instance.GOLDS_PACK);
        }
    }
}
