/*
 * Tests the starter-pack banner and in-app purchases against the Store stub, which refuses a
 * purchase unless PayNext was called. Banner rows check when each pack is offered, based on
 * account age and owned vehicles. Purchase tests check that the vehicle or golds reach the client
 * and the server only after payment, including a purchase left pending before the screen starts.
 */
using Billing;
using MMO.Common.NetData;
using UI;
using UnityEngine;
using Utils;
using Xunit;

public class StoreTests : GarageTest
{
    static StarterPackBanner BuildBanner()
    {
        Garage.Build();
        return Object.FindObjectsOfType<StarterPackBanner>()[0];
    }

    [Fact]
    public void StarterPackCountsDownAndHidesWhenOver()
    {
        // 172798 seconds is 2 seconds short of 48 hours, so the banner shows 0:02 left, reads 0:01
        // after 1.1 seconds and fades out once 2 more seconds have passed.
        m_rc.AccountCreateSecondsTime = 48 * 3600 - 2;
        StarterPackBanner banner = BuildBanner();
        Engine.Step();
        Assert.Equal(1, banner.m_canvasGroup.alpha);
        Assert.True(banner.m_canvasGroup.interactable);
        Assert.Equal("$1.99", banner.m_price.text);
        Assert.Equal("0:02", banner.m_time.text);
        Engine.Run(1.1f);
        Assert.Equal("0:01", banner.m_time.text);
        Engine.Run(2);
        Assert.Equal(0, banner.m_canvasGroup.alpha);
        Assert.False(banner.m_canvasGroup.interactable);
    }

    /// <summary>
    /// A pack whose vehicle is owned stays hidden with no price set. The starter pack is hidden at
    /// 50 hours though its price is filled in, and the freedom pack shows at 50 hours but not at 10
    /// or 100.
    /// </summary>
    [Theory]
    [InlineData(ESalePackType.eStarterPlusVehicle, 0, (int)EVehicles.eSU_85, 0, null)]
    [InlineData(ESalePackType.eStarterPlusVehicle, 50, 0, 0, "$1.99")]
    [InlineData(ESalePackType.eFreedom, 50, 0, 1, "$4.99")]
    [InlineData(ESalePackType.eFreedom, 10, 0, 0, "$4.99")]
    [InlineData(ESalePackType.eFreedom, 100, 0, 0, "$4.99")]
    [InlineData(ESalePackType.eFreedom, 50, (int)EVehicles.eST_I, 0, null)]
    public void BannerShowsToNewcomersWithoutThePack(ESalePackType pack, int hours, int owned, float alpha, string price)
    {
        // IAP is not yet initialized when each test begins.
        Assert.False(IAP.Instance.Inited);
        Engine.Step();
        m_rc.AccountCreateSecondsTime = hours * 3600;
        // Vehicle id 0 matches no pack, so rows with 0 own nothing that hides the banner.
        m_rc.Items.Add(new user_vehicle { vehicle_id = owned });
        StarterPackBanner banner = BuildBanner();
        // The pack type is set after building and before the Step that evaluates the banner.
        banner.m_packType = pack;
        Engine.Step();
        Assert.Equal(alpha, banner.m_canvasGroup.alpha);
        Assert.Equal(price, banner.m_price.text);
    }

    /// <summary>
    /// Times under an hour print as m:ss; from 3600 on, hours come first and are not wrapped into
    /// days, so 172799 gives 47:59:59.
    /// </summary>
    [Theory]
    [InlineData(9, "0:09")]
    [InlineData(59, "0:59")]
    [InlineData(65, "1:05")]
    [InlineData(3600, "1:00:00")]
    [InlineData(172799, "47:59:59")]
    public void Time2StrPadsMinutesAndSeconds(int seconds, string text)
    {
        Assert.Equal(text, new GameObject("Banner").AddComponent<StarterPackBanner>().Time2Str(seconds));
    }

    [Fact]
    public void StarterPackIsGrantedOnlyWhenPaid()
    {
        StarterPackBanner banner = BuildBanner();
        SelectCharacterScreen screen = banner.m_root;
        Engine.Run(0.2f);
        // Without PayNext the purchase fails, so the banner stays and vehicle 2 remains selected.
        banner.OnPressBuy();
        Assert.Equal(1, banner.m_canvasGroup.alpha);
        Assert.Equal(2, screen.SelectedVehicle);

        Store.Instance.PayNext();
        // After payment the banner hides and the bought vehicle is selected and previewed.
        banner.OnPressBuy();
        Assert.Equal(0, banner.m_canvasGroup.alpha);
        Assert.Equal((int)EVehicles.eSU_85, screen.SelectedVehicle);
        Assert.Equal("TankView_11", PreviewedVehicle());
        // Logging in again reads the account from the server, showing the vehicle was stored there
        // too.
        m_rc.Login(m_server, "Tanker");
        Assert.Contains(m_rc.Items, i => i.vehicle_id.Value == (int)EVehicles.eSU_85);
    }

    [Fact]
    public void GoldsAreGrantedOnlyWhenPaid()
    {
        SelectCharacterScreen screen = StartScreen();
        // The first press buys nothing; after PayNext the same press adds the golds pack's 1000
        // golds.
        screen.OnPressShowBuyCoinsDlg();
        Assert.Equal(0, m_rc.Golds);
        Store.Instance.PayNext();
        screen.OnPressShowBuyCoinsDlg();
        Assert.Equal(1000, m_rc.Golds);
    }

    [Fact]
    public void PendingPurchaseIsDeliveredOnStart()
    {
        // A paid purchase made before any screen exists stays pending; starting the screen
        // delivers its 1000 golds and confirms it, which empties Pending.
        Store.Instance.PayNext();
        Store.Instance.Purchase(IAP.Instance.GOLDS_PACK);
        StartScreen();
        Assert.Equal(1000, m_rc.Golds);
        Assert.Empty(Store.Instance.Pending);
    }
}
