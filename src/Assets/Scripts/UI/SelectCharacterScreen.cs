/*
 * Drives the main menu and garage screen: page switching, the preview tank, XP and level display,
 * and the store, reward and options dialogs. It also handles starting a match, either alone or as
 * a group through ready and start-game requests to the server. Start wires the group-state event,
 * which OnDestroy removes, loads the saved vehicle selection, and requests a rewarded-ad token. It
 * then waits for in-app purchasing to initialise and completes pending purchases. Update polls
 * game state every frame to show or hide the options, gift and try-buy elements and to refresh the
 * XP bar.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using LevelObjects;
using Reseption;
using StaticData;
using MMO.Common;
using MMO.Common.NetData;
using MMO.Client.Unity;
using MMO.Client.Unity.Operations;
using UnityEngine.Advertisements;
using Utils;
using SA.Common.Pattern;

namespace UI
{
    public class SelectCharacterScreen : MonoBehaviour
    {
        public Text m_playerName;
        public Text m_levelName;
        public Text m_xpValue;
        public Image m_xpFill;
        public VehicleList m_vehicleList;
        public BuyVehicleDlg m_buyTankDlg;
        public RewardDlg m_rewardDlg;
        public Button m_giftBtn;
        public Button m_tryBuyBtn;
        public Transform m_optionsDlgPref;
        public Transform m_changeNameDlg;
        public ShowAdsBtn m_showAds;
        public BuyCoinsDlg m_buyGoldsDlgPref;
        public Social.SocialDlg m_social;
        public Transform m_header;
        public RewardEndGameDlg m_rewardEndGameDlg;

        public Transform m_mainPage;
        public Transform m_garagePage;
        public Transform m_arsenalPage;
		public Transform m_tankPivot;
		public Transform m_sharedBtn;
		public Transform m_socialDlg;
        public Transform m_gameModeSelectDlg;

        /// <summary>
        /// Backed by m_iSelectedVehicleId. The default of 2 is replaced in Start by the saved
        /// "selected" preference, falling back to the server's selected vehicle id.
        /// </summary>
        public int SelectedVehicle { get { return m_iSelectedVehicleId; } set { m_iSelectedVehicleId = value; } }
        /// <summary>
        /// Set while an options dialog instance exists. Update brings the vehicle list back once
        /// that instance has been destroyed.
        /// </summary>
        bool m_bShowOptions = false;
        Transform m_optionsDlg = null;
        int m_iSelectedVehicleId = 2;
        IAP m_inapp;
        EGarageScreenState m_eState;
        TankView m_currSelectedTankView = null;

        /// <summary>
        /// The previous preview is destroyed before the new one is created, so only one tank sits
        /// under m_tankPivot. Scale is reset to one so the pivot alone controls its size.
        /// </summary>
        public void ChangePreviewTank(int iId)
        {
            if (m_currSelectedTankView != null)
            {
                GameObject.Destroy(m_currSelectedTankView.gameObject);
            }
            m_currSelectedTankView = LevelObjects.Factory.Instance.InstanceTankView(iId, m_tankPivot);
            m_currSelectedTankView.transform.localScale = Vector3.one;
        }

        /// <summary>
        /// Returns to the main page and rebuilds the preview from the stored selection, so it shows
        /// the selected tank again after browsing other pages.
        /// </summary>
        public void OnPressBack()
        {
            m_gameModeSelectDlg.gameObject.SetActive(false);
            m_socialDlg.gameObject.SetActive(false);
            m_mainPage.gameObject.SetActive(true);
            m_garagePage.gameObject.SetActive(false);
            m_arsenalPage.gameObject.SetActive(false);

            m_eState = EGarageScreenState.eMAIN;
            ChangePreviewTank(m_iSelectedVehicleId);
        }

        public void OnOpenGarage()
        {
            m_gameModeSelectDlg.gameObject.SetActive(false);
            m_socialDlg.gameObject.SetActive(false);
            m_mainPage.gameObject.SetActive(false);
            m_garagePage.gameObject.SetActive(true);
            m_arsenalPage.gameObject.SetActive(false);

            m_eState = EGarageScreenState.eGARAGE;
        }

        /// <summary>
        /// The "need.share.fb" config value, defaulting to 1, makes the arsenal require a share. If
        /// sharing is required and the share flag was never saved, the share flow runs instead and
        /// the arsenal stays closed. Because that flow saves the flag, the next press opens the
        /// arsenal. Unlike the garage, this page does not close the game-mode or social dialogs.
        /// </summary>
        public void OnOpenArsenal()
        {
            bool bRequireFbSharing = TrueApi.Core.Instance.GetCfgInt("need.share.fb", 1) != 0;
            if (bRequireFbSharing && PlayerPrefs.GetInt("shared_social", 0) == 0)
            {
                OnPressShareFb();
                return;
            }

            m_mainPage.gameObject.SetActive(false);
            m_garagePage.gameObject.SetActive(false);
            m_arsenalPage.gameObject.SetActive(true);
            m_eState = EGarageScreenState.eARSENAL;
        }

        /// <summary>
        /// The flag is saved before the share call, so the arsenal unlocks whether or not the share
        /// actually completes. WaitUnlock hides the share button five seconds later.
        /// </summary>
        public void OnPressShareFb()
        {
            PlayerPrefs.SetInt("shared_social", 1);
            PlayerPrefs.Save();
            UM_ShareUtility.FacebookShare("https://play.google.com/store/apps/details?id=com.example.ClashOfTanks");
            StartCoroutine(WaitUnlock());
            Fabric.Answers.Answers.LogShare("fb", null, null, null, null);
        }

        public void OnPressOpenFb()
        {
            m_socialDlg.gameObject.SetActive(true);
        }

		IEnumerator WaitUnlock()
		{
			yield return new WaitForSeconds(5.0f);
			m_sharedBtn.gameObject.SetActive(false);
		}

        /// <summary>
        /// The vehicle list, buy-tank and reward dialogs are switched as a set by the handlers
        /// below, so at most one of the three is visible at a time.
        /// </summary>
        public void OnOpenChangeNameDlg()
        {
            m_changeNameDlg.gameObject.SetActive(true);
            m_vehicleList.gameObject.SetActive(false);
            m_buyTankDlg.gameObject.SetActive(false);
            m_rewardDlg.gameObject.SetActive(false);
        }

        public void OnCloseChangeNameDlg()
        {
            m_changeNameDlg.gameObject.SetActive(false);
            m_vehicleList.gameObject.SetActive(true);
            m_buyTankDlg.gameObject.SetActive(false);
            m_rewardDlg.gameObject.SetActive(false);
        }

		public void OnCloseBuyTankDlg()
		{
			m_vehicleList.gameObject.SetActive(true);
			m_buyTankDlg.gameObject.SetActive(false);
			m_rewardDlg.gameObject.SetActive(false);
		}

        /// <summary>
        /// A new options instance is parented to this screen each time. Update detects its
        /// destruction through m_bShowOptions.
        /// </summary>
        public void OnShowOptionsDlg()
        {
            m_optionsDlg = Instantiate(m_optionsDlgPref);
            m_optionsDlg.SetParent(transform, false);
            m_vehicleList.gameObject.SetActive(false);
            m_bShowOptions = true;
        }

        public void OnOpenRewardDlg()
        {
            m_vehicleList.gameObject.SetActive(false);
            m_buyTankDlg.gameObject.SetActive(false);
            m_rewardDlg.gameObject.SetActive(true);
        }

        public void OnCloseRewardDlg()
        {
            m_vehicleList.gameObject.SetActive(true);
            m_buyTankDlg.gameObject.SetActive(false);
            m_rewardDlg.gameObject.SetActive(false);
        }

        public void OnOpenBuyTankDlg()
        {
            m_vehicleList.gameObject.SetActive(false);
            m_buyTankDlg.gameObject.SetActive(true);
            m_rewardDlg.gameObject.SetActive(false);
        }

        public void OnPressShowSocialBtn()
        {
            // Flips the social dialog based on whether it is currently active in the hierarchy.
            m_social.gameObject.SetActive(!m_social.gameObject.activeInHierarchy);
        }

        public void OnPressBackSocialBtn()
        {
            m_vehicleList.gameObject.SetActive(true);
            m_buyTankDlg.gameObject.SetActive(false);
            m_rewardDlg.gameObject.SetActive(false);
            m_header.gameObject.SetActive(true);
            m_social.gameObject.SetActive(false);
        }

        /// <summary>
        /// Acts only inside a group. The loop finds the member entry whose account matches the
        /// local one and requests the opposite of its current server-reported ready flag. The
        /// selection is saved so the lobby scene can read it.
        /// </summary>
        public void OnPressStartReady()
        {
            if (RcClient.Instance.Rc.Group != null)
            {
                Lobby.SelectedVehicle = SelectedVehicle;
                foreach (var p in RcClient.Instance.Rc.Group.Members)
                {
                    if (p == null)
                        continue;
                    if (p.accountId != RcClient.Instance.Rc.AccountId)
                        continue;
                    if (p.ready)
                        Cl2Rc_GroupAction.SendRequest(RcClient.Instance.Rc, MMO.Common.Operations.EGroupAction.eNotReady);
                    else
                        Cl2Rc_GroupAction.SendRequest(RcClient.Instance.Rc, MMO.Common.Operations.EGroupAction.eReady);
                }
                PlayerPrefs.SetInt("selected", SelectedVehicle);
                PlayerPrefs.Save();
            }
        }

        /// <summary>
        /// Subscribed in Start. The lobby scene loads when the server reports that the group has
        /// entered the start-game state.
        /// </summary>
        public void OnChangeGroupState(Rc2Cl_ChangeGroupState data)
        {
            if (data.m_state == (int)EGroupState.eStartGame)
            {

                Application.LoadLevel("Lobby");
            }
        }

        public void OnPressStartBtn()
        {
            m_gameModeSelectDlg.gameObject.SetActive(true);
        }

        /// <summary>
        /// Solo play saves the selection and loads the lobby at once. In a group, only the account
        /// in the first member slot may start the match, and only once any member, including the
        /// leader, reports ready. Example: members [leader not ready, B ready] gives
        /// haveAlreadyReady true, and eStartGame is sent.
        /// </summary>
        public void OnPressStartDeathmatch()
        {
            Lobby.SelectedVehicle = SelectedVehicle;
            if (RcClient.Instance.Rc.Group == null)
            {
                PlayerPrefs.SetInt("selected", SelectedVehicle);
                PlayerPrefs.Save();
                Application.LoadLevel("Lobby");
            }
            else
            {
                bool isLeader = false;
                MMO.Client.Unity.Reseption.Group.MemberInfo[] members = RcClient.Instance.Rc.Group.Members;
                if (members[0].accountId == RcClient.Instance.Rc.AccountId)
                    isLeader = true;
                if (!isLeader)
                    return;

                bool haveAlreadyReady = false;
                foreach (var p in members)
                {
                    if (p == null)
                        continue;
                    if (p.ready)
                        haveAlreadyReady = true;
                }

                if (haveAlreadyReady)
                    Cl2Rc_GroupAction.SendRequest(RcClient.Instance.Rc, MMO.Common.Operations.EGroupAction.eStartGame);
            }
        }

        /// <summary>
        /// Connects to game services first when not already connected, then opens the achievements
        /// UI.
        /// </summary>
        public void OnPressShowAchievements()
        {
            if (!UM_GameServiceManager.Instance.IsConnected)
                UM_GameServiceManager.Instance.Connect();
            UM_GameServiceManager.Instance.ShowAchievementsUI();
        }

        public void OnChangePlayerName()
        {
            m_playerName.text = Core.Game.Instance.LocalizeString(MMO.Client.Unity.Reseption.Rc.Instance.UserName);
        }

        /// <summary>
        /// This and the next handler create the same prefab as a child of this screen. The coins
        /// variant also calls OnPressBuyGold on it straight away.
        /// </summary>
        public void OnPressShowBuyGoldsDlg()
        {
            BuyCoinsDlg bg = Instantiate(m_buyGoldsDlgPref);
            bg.transform.SetParent(transform, false);
        }

        public void OnPressShowBuyCoinsDlg()
        {
            BuyCoinsDlg bg = Instantiate(m_buyGoldsDlgPref);
            bg.transform.SetParent(transform, false);
            bg.OnPressBuyGold();
        }

        /// <summary>
        /// Runs as a coroutine so it can wait for purchasing to initialise. The share button is
        /// hidden when sharing is not required or has already been done.
        /// </summary>
        IEnumerator Start()
        {
            bool bRequireFbSharing = TrueApi.Core.Instance.GetCfgInt("need.share.fb",1) != 0;
            if (!bRequireFbSharing || PlayerPrefs.GetInt("shared_social", 0) == 1)
            {
                m_sharedBtn.gameObject.SetActive(false);
            }

            RcClient.Instance.Rc.OnChangeGroupState += OnChangeGroupState;
            // Entering this screen while in a group resets the local member to not ready.
            if (RcClient.Instance.Rc.Group != null)
                Cl2Rc_GroupAction.SendRequest(RcClient.Instance.Rc, MMO.Common.Operations.EGroupAction.eNotReady);

            System.GC.Collect();
            Application.targetFrameRate = 50;
            m_iSelectedVehicleId = PlayerPrefs.GetInt("selected", MMO.Client.Unity.Reseption.Rc.Instance.SelectedVechicleId);
            ChangePreviewTank(m_iSelectedVehicleId);
            m_playerName.text = Core.Game.Instance.LocalizeString(MMO.Client.Unity.Reseption.Rc.Instance.UserName);

            m_showAds.gameObject.SetActive(false);

            // A rewarded-ad token is requested only when no sales info is present. The reply
            // arrives in Rc_OnStartRevardedAds.
            if (MMO.Client.Unity.Reseption.Rc.Instance.SalesInfo == null)
                Cl2Rc_StartRevardedAds.SendRequest(RcClient.Instance.Rc, Rc_OnStartRevardedAds);

            LevelObjects.Factory.Instance.Cleanup();
            GC.Collect();

            UpdateXpView();

            Fabric.Answers.Answers.LogLogin("guid", true);

            m_inapp = IAP.Instance;

            // Polls every 0.1 seconds until IAP reports it is initialised, then completes all
            // pending purchases once and ends the coroutine.
            while (true)
            {
                if (!m_inapp.IsInitialized())
                {
                    yield return new WaitForSeconds(0.1f);
                }
                else
                {
                    m_inapp.CompliteAllPurchase();
                    break;
                }
            }
        }

        private void OnDestroy()
        {
            RcClient.Instance.Rc.OnChangeGroupState -= OnChangeGroupState;
        }

        /// <summary>
        /// Picks the last levelup entry, in enumeration order, whose xp threshold the player's Xp
        /// reaches; with thresholds rising by key this is the highest level reached. The bar spans
        /// from that threshold to the next key's threshold when one exists. Example: thresholds
        /// 1:0, 2:100, 3:250 with Xp 180 give level 2, need 100, max 250, the text "180 / 250" and
        /// fill 80/150 ≈ 0.53.
        /// </summary>
        private void UpdateXpView()
        {
            long iXpId = 1;
            foreach (var p in StaticDb.Instance.levelup)
            {
                if (MMO.Client.Unity.Reseption.Rc.Instance.Xp >= p.Value.xp.Value)
                {
                    iXpId = p.Key;
                }
            }
            int iNeedXp = StaticDb.Instance.levelup[iXpId].xp.Value;
            int iXpMax = StaticDb.Instance.levelup[iXpId].xp.Value;
            StaticData.levelup pLevelup;
            if (StaticDb.Instance.levelup.TryGetValue(iXpId + 1, out pLevelup))
            {
                iXpMax = pLevelup.xp.Value;
            }
            int iRcXp = MMO.Client.Unity.Reseption.Rc.Instance.Xp;
            // Clamps the displayed XP so the counter never shows more than the upper bound of the
            // bar.
            iRcXp = iRcXp >= iXpMax ? iXpMax : iRcXp;

            m_xpValue.text = iRcXp.ToString() + " / "+ iXpMax.ToString();
            m_xpFill.fillAmount = (float)(iRcXp - iNeedXp) / (iXpMax - iNeedXp);
            m_levelName.text = StaticDb.Instance.levelup[iXpId].name.Value;
        }

        /// <summary>
        /// Handles the reply to the ad-token request. On success it starts waiting for an ad to
        /// become available, carrying the token along.
        /// </summary>
        private void Rc_OnStartRevardedAds(IOperationHandler handler, EOpRet ret)
        {
            if (gameObject == null)
                return;

            Cl2Rc_StartRevardedAds.Handler h = handler as Cl2Rc_StartRevardedAds.Handler;
            if (h != null && h.Response.m_bSuccess)
            {
                StartCoroutine(WaitAds(h.Response.m_token));
            }
        }

        /// <summary>
        /// Checks once per second until ads are supported and the "rewardedVideo" placement is
        /// ready. It then gives the token to the ads button and shows it.
        /// </summary>
        IEnumerator WaitAds(string token)
        {
            yield return new WaitForSeconds(0.1f);
            while (true)
            {
                if (Advertisement.isSupported && Advertisement.IsReady("rewardedVideo"))
                {
                    m_showAds.Token = token;
                    m_showAds.gameObject.SetActive(true);
                    break;
                }

                yield return new WaitForSeconds(1.0f);
            }
        }

        /// <summary>
        /// Runs every frame and keeps the options, XP, try-buy and gift elements in step with
        /// current state.
        /// </summary>
        private void Update()
        {
            if (m_bShowOptions)
            {
                if (m_optionsDlg == null)
                {
                    m_vehicleList.gameObject.SetActive(true);
                    m_bShowOptions = false;
                }
            }

            // True for the whole of each even-numbered second, so the XP view refreshes on every
            // frame during those seconds. For example, times 4.3 and 4.9 refresh, but 5.7 does
            // not.
            if ((int)Time.time % 2 == 0)
            {
                UpdateXpView();
            }

            // The try-buy button is shown only while the player holds at least 100 golds.
            if (RcClient.Instance.Rc.Golds >= 100)
            {
                m_tryBuyBtn.gameObject.SetActive(true);
            }
            else
            {
                m_tryBuyBtn.gameObject.SetActive(false);
            }

            // Gift is set by ShowAdsBtn after a finished rewarded ad, and the gift button stays
            // visible while it is positive.
            if (Core.Game.Instance.Gift > 0)
            {
                m_giftBtn.gameObject.SetActive(true);
            }
            else
            {
                m_giftBtn.gameObject.SetActive(false);
            }
        }
    }
}
