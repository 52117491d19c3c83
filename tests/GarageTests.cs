/*
 * Exercises the garage screen that Garage.Build creates, using the shared Rc and the in-memory
 * server. The tests cover header text and XP fill, the vehicle preview, buttons that follow golds
 * and gifts, handlers that switch pages and dialogs, buy dialogs, starting a solo deathmatch and
 * the console example. Most tests read state after Engine.Step or StartScreen, so changes show up
 * only once the engine has run.
 */
using System.Linq;
using UI;
using UnityEngine;
using Xunit;

public class GarageTests : GarageTest
{
    /// <summary>
    /// Tanker at 0 XP is a Recruit at 0 / 100 with an empty bar. guest is shown as Guest and at 200
    /// XP reads 200 / 300 with fill 0.5, since 200 lies halfway between 100 and 300.
    /// </summary>
    [Theory]
    [InlineData("Tanker", 0, "Tanker", "0 / 100", 0f, "Recruit")]
    [InlineData("guest", 200, "Guest", "200 / 300", 0.5f, "Private")]
    public void StartShowsPlayerXpAndVehicle(string login, int xp, string name, string xpText, float fill, string level)
    {
        // Logs in again so the row's login replaces the fixture's Tanker before the screen is
        // built.
        m_rc.Login(m_server, login);
        m_rc.Xp = xp;
        SelectCharacterScreen screen = Garage.Build();
        Engine.Step();
        Assert.Equal(name, screen.m_playerName.text);
        Assert.Equal(xpText, screen.m_xpValue.text);
        Assert.Equal(fill, screen.m_xpFill.fillAmount);
        Assert.Equal(level, screen.m_levelName.text);
        // The preview is vehicle 2, the vehicle a new account in the stub server starts with and
        // selects.
        Assert.Equal("TankView_2", PreviewedVehicle());
        Assert.False(Shown(screen.m_showAds));
        // Building the screen leaves the frame rate target at 50.
        Assert.Equal(50, Application.targetFrameRate);
    }

    [Fact]
    public void TopLevelCapsXpAtItsThreshold()
    {
        // 1500 is past the top threshold, so the text caps at 1000 / 1000 instead of showing 1500.
        m_rc.Xp = 1500;
        SelectCharacterScreen screen = StartScreen();
        Assert.Equal("1000 / 1000", screen.m_xpValue.text);
        Assert.Equal("Lieutenant", screen.m_levelName.text);
    }

    [Fact]
    public void PreviewFollowsSavedThenSelectedVehicle()
    {
        // A saved selected value of 11 takes precedence over the account's vehicle 2 when the
        // screen starts.
        PlayerPrefs.SetInt("selected", 11);
        SelectCharacterScreen screen = StartScreen();
        Assert.Equal("TankView_11", PreviewedVehicle());
        screen.SelectedVehicle = 12;
        // The preview is checked after OnPressBack, which redraws it with the vehicle set just
        // before.
        screen.OnPressBack();
        Assert.Equal("TankView_12", PreviewedVehicle());
    }

    [Fact]
    public void UpdateFollowsGoldsGiftAndOptionsDialog()
    {
        SelectCharacterScreen screen = StartScreen();
        // At 99 golds and no gift both buttons stay hidden; one Step after golds reach 100 and
        // Gift becomes 1, both are shown.
        m_rc.Golds = 99;
        Engine.Step();
        Assert.False(Shown(screen.m_tryBuyBtn));
        Assert.False(Shown(screen.m_giftBtn));
        m_rc.Golds = 100;
        Core.Game.Instance.Gift = 1;
        Engine.Step();
        Assert.True(Shown(screen.m_tryBuyBtn));
        Assert.True(Shown(screen.m_giftBtn));

        // The options dialog hides the vehicle list, and the list comes back only on the Step
        // after the dialog's Clone copy is destroyed.
        screen.OnShowOptionsDlg();
        Engine.Step();
        Assert.False(Shown(screen.m_vehicleList));
        Object.Destroy(Object.FindObjectsOfType<Transform>().Single(t => t.name == "m_optionsDlgPref(Clone)").gameObject);
        Engine.Step();
        Assert.True(Shown(screen.m_vehicleList));
    }

    /// <summary>
    /// Each row names the parts a handler should show and those it should hide. The loop first sets
    /// every part to the opposite state, so a handler that leaves a part alone fails.
    /// </summary>
    [Theory]
    [InlineData("OnPressBack", "m_mainPage", "m_gameModeSelectDlg m_socialDlg m_garagePage m_arsenalPage")]
    [InlineData("OnOpenGarage", "m_garagePage", "m_gameModeSelectDlg m_socialDlg m_mainPage m_arsenalPage")]
    [InlineData("OnOpenArsenal", "m_arsenalPage", "m_mainPage m_garagePage")]
    [InlineData("OnOpenChangeNameDlg", "m_changeNameDlg", "m_vehicleList m_buyTankDlg m_rewardDlg")]
    [InlineData("OnCloseChangeNameDlg", "m_vehicleList", "m_changeNameDlg m_buyTankDlg m_rewardDlg")]
    [InlineData("OnOpenBuyTankDlg", "m_buyTankDlg", "m_vehicleList m_rewardDlg")]
    [InlineData("OnOpenRewardDlg", "m_rewardDlg", "m_vehicleList m_buyTankDlg")]
    [InlineData("OnPressShowSocialBtn", "m_social", "")]
    [InlineData("OnPressBackSocialBtn", "m_vehicleList m_header", "m_buyTankDlg m_rewardDlg m_social")]
    [InlineData("OnPressStartBtn", "m_gameModeSelectDlg", "")]
    public void HandlerShowsAndHidesItsParts(string handler, string shown, string hidden)
    {
        // With the share already recorded, OnOpenArsenal opens the page at once instead of asking
        // for a Facebook share.
        PlayerPrefs.SetInt("shared_social", 1);
        SelectCharacterScreen screen = StartScreen();
        // RemoveEmptyEntries turns an empty hidden list into no parts rather than one empty name.
        string[] hiddenParts = hidden.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        string[] parts = shown.Split(' ').Concat(hiddenParts).ToArray();
        foreach (string part in parts)
        {
            Part(screen, part).SetActive(hiddenParts.Contains(part));
        }
        // GetMethod with only a name finds public methods alone, so each handler must be public
        // and take no arguments.
        typeof(SelectCharacterScreen).GetMethod(handler).Invoke(screen, null);
        Assert.All(parts, part => Assert.Equal(!hiddenParts.Contains(part), Part(screen, part).activeSelf));
    }

    static GameObject Part(SelectCharacterScreen screen, string field)
    {
        // Looks up a public field by name and casts it to Component, so parts of any component
        // type yield their GameObject.
        return ((Component)typeof(SelectCharacterScreen).GetField(field).GetValue(screen)).gameObject;
    }

    [Fact]
    public void BuyDialogsAreCopiedUnderTheScreen()
    {
        SelectCharacterScreen screen = StartScreen();
        screen.OnPressShowBuyGoldsDlg();
        screen.OnPressShowBuyCoinsDlg();
        // Both the golds and the coins dialogs are BuyCoinsDlg copies placed directly under the
        // screen's transform.
        Assert.Equal(2, Object.FindObjectsOfType<BuyCoinsDlg>().Count(d => d.transform.parent == screen.transform));
    }

    [Fact]
    public void SoloDeathmatchLoadsLobbyWithVehicle()
    {
        SelectCharacterScreen screen = StartScreen();
        screen.SelectedVehicle = 11;
        // Starting saves the chosen vehicle both to PlayerPrefs and to Lobby, and loads the Lobby
        // scene.
        screen.OnPressStartDeathmatch();
        Assert.Equal(11, PlayerPrefs.GetInt("selected", 0));
        Assert.Equal(11, Lobby.SelectedVehicle);
        Assert.Equal("Lobby", Application.loadedLevelName);
    }

    [Fact]
    public void ChangedPlayerNameIsShownLocalized()
    {
        SelectCharacterScreen screen = StartScreen();
        // The name is read from Rc when the handler runs, and guest is shown as Guest.
        m_rc.UserName = "guest";
        screen.OnChangePlayerName();
        Assert.Equal("Guest", screen.m_playerName.text);
    }

    [Fact]
    public void ExampleLogsInAndPrintsTheGarage()
    {
        Program.Main(new[] { "Tanker" });
        // The expected text starts with the Fabric stub's login line, then four garage lines with
        // the XP fill written to two decimals.
        Assert.Contains("Answers login: guid True\nPlayer: Tanker\nLevel: Recruit\nXP: 0 / 100 (fill 0.00)\nVehicle: TankView_2\n", m_log.ToString());
    }
}
