/*
 * Covers sharing and game services from the garage. The Arsenal stays closed until a Facebook
 * share is made, unless the remote config turns that requirement off. The share button posts a
 * screenshot, achievements connect first, and a Thimble click fires its event. The stubs log to
 * the console, so most checks search m_log.
 */
using UI;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using Xunit;

public class SocialTests : GarageTest
{
    [Fact]
    public void ArsenalAsksForFacebookShareFirst()
    {
        SelectCharacterScreen screen = StartScreen();
        screen.OnOpenArsenal();
        // The first press shares instead of opening: it records shared_social, posts the store
        // link and logs an fb share.
        Assert.False(Shown(screen.m_arsenalPage));
        Assert.Equal(1, PlayerPrefs.GetInt("shared_social", 0));
        Assert.Contains("Facebook share: https://play.google.com/store/apps/details?id=com.example.ClashOfTanks", m_log.ToString());
        Assert.Contains("Answers share: fb", m_log.ToString());
        // The shared button is still shown 4.8 seconds after the press and is gone 0.2 seconds
        // later.
        Engine.Run(4.8f);
        Assert.True(Shown(screen.m_sharedBtn));
        Engine.Run(0.2f);
        Assert.False(Shown(screen.m_sharedBtn));

        // With shared_social now set, a second press opens the page.
        screen.OnOpenArsenal();
        Assert.True(Shown(screen.m_arsenalPage));
    }

    [Fact]
    public void ArsenalOpensAtOnceWhenSharingIsNotRequired()
    {
        // Setting need.share.fb to 0 turns the share requirement off, so the button stays hidden
        // and the page opens at once.
        TrueApi.Core.Instance.m_values["need.share.fb"] = 0;
        SelectCharacterScreen screen = StartScreen();
        Assert.False(Shown(screen.m_sharedBtn));
        screen.OnOpenArsenal();
        Assert.True(Shown(screen.m_arsenalPage));
    }

    [Fact]
    public void SharedBtnSharesScreenSizedShot()
    {
        Button button = new GameObject("Share").AddComponent<Button>();
        button.gameObject.AddComponent<SharedBtn>();
        // One Step lets SharedBtn start before the click, and another lets the screenshot be
        // shared; the logged 1280x720 is the shared texture's size.
        Engine.Step();
        button.onClick.Invoke();
        Engine.Step();
        Assert.Contains("Share: #WarBoxes 1280x720", m_log.ToString());
    }

    [Fact]
    public void AchievementsConnectFirst()
    {
        StartScreen().OnPressShowAchievements();
        // Pressing achievements connects the game service before the UI is shown.
        Assert.True(UM_GameServiceManager.Instance.IsConnected);
        Assert.Contains("Achievements UI", m_log.ToString());
    }

    [Fact]
    public void ThimbleClickInvokesOnClick()
    {
        Thimble thimble = new GameObject("Thimble").AddComponent<Thimble>();
        thimble.onClick = new UnityEvent();
        bool clicked = false;
        thimble.onClick.AddListener(() => clicked = true);
        thimble.OnMouseDown();
        Assert.True(clicked);
    }
}
