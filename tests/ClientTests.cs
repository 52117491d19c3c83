using MMO.Common.Operations;
using UI;
using UI.Social.Chat;
using UnityEngine;
using UnityEngine.Advertisements;
using UnityEngine.UI;
using Xunit;

public class ClientTests : GarageTest
{
    [Fact]
    public void RewardedAdButtonBlinksAndGivesGift()
    {
        SelectCharacterScreen screen = StartScreen();
        Image image = screen.m_showAds.GetComponent<Image>();
        Sprite normal = image.sprite;
        Assert.True(Shown(screen.m_showAds));
        // StartScreen has already run 0.2 s, so the blink frame is checked at 0.7 s and the normal
        // sprite at 1.2 s.
        Engine.Run(0.5f);
        Assert.Same(screen.m_showAds.m_animSprite, image.sprite);
        Engine.Run(0.5f);
        Assert.Same(normal, image.sprite);

        // Finishing while ads are unsupported must grant nothing; the flag is restored so the
        // click below takes the normal path.
        Advertisement.isSupported = false;
        screen.m_showAds.OnAddWatchRevardedVideo();
        Advertisement.isSupported = true;
        Assert.Equal(0, Core.Game.Instance.Gift);
        screen.m_showAds.GetComponent<Button>().onClick.Invoke();
        // 50 is ADS_GOLDS on the server, and the ad button hides once the reward is given.
        Assert.Equal(50, Core.Game.Instance.Gift);
        Assert.False(Shown(screen.m_showAds));
        // The gift button appears only on the next update, not during the click.
        Engine.Step();
        Assert.True(Shown(screen.m_giftBtn));
    }

    [Fact]
    public void ForgedAdTokenGivesNoGift()
    {
        SelectCharacterScreen screen = StartScreen();
        // The server pays only when the token matches the one it issued, so a made-up token yields
        // no gift.
        screen.m_showAds.Token = "forged";
        screen.m_showAds.OnAddWatchRevardedVideo();
        Assert.Equal(0, Core.Game.Instance.Gift);
    }

    [Fact]
    public void BuyerIsNotOfferedAds()
    {
        // The sale is recorded on the server account, so logging in again lets the client see that
        // Tanker is a buyer.
        m_server.BuyGolds(m_rc.AccountId, "golds_pack");
        m_rc.Login(m_server, "Tanker");
        SelectCharacterScreen screen = StartScreen();
        Assert.False(Shown(screen.m_showAds));
    }

    [Fact]
    public void GroupLeaderStartsOnceSomeoneIsReady()
    {
        m_server.MakeGroup("Tanker", "Friend");
        // Account 1 is Tanker from the base login; building the screen clears this ready flag, as
        // the next assert shows.
        m_server.GroupAction(1, EGroupAction.eReady);
        SelectCharacterScreen screen = StartScreen();
        Assert.False(m_rc.Group.Members[0].ready);
        screen.OnPressStartReady();
        Assert.True(m_rc.Group.Members[0].ready);
        screen.OnPressStartReady();
        Assert.False(m_rc.Group.Members[0].ready);

        // While no one is ready nothing loads; once account 2 (Friend) is ready, the leader's
        // start loads the lobby.
        screen.OnPressStartDeathmatch();
        Assert.Null(Application.loadedLevelName);
        m_server.GroupAction(2, EGroupAction.eReady);
        screen.OnPressStartDeathmatch();
        Assert.Equal("Lobby", Application.loadedLevelName);
    }

    [Fact]
    public void GroupMemberCannotStart()
    {
        // Friend is listed first here, so Tanker is a member rather than leader and cannot start
        // even when ready.
        m_server.MakeGroup("Friend", "Tanker");
        SelectCharacterScreen screen = StartScreen();
        screen.OnPressStartReady();
        screen.OnPressStartDeathmatch();
        Assert.Null(Application.loadedLevelName);
    }

    [Fact]
    public void BanHammerStopsTheAuthorsMessages()
    {
        // Posted before the ban, this is the one message still expected at the end.
        m_server.PostChat(1, "Troll", "spam");
        ChatBanHammerDlg dlg = new GameObject("BanHammer").AddComponent<ChatBanHammerDlg>();
        Garage.Wire(dlg);
        // Account 2 is Troll, created by the PostChat above after Tanker (1).
        dlg.AcclId = 2;
        dlg.UserName = "Troll";
        // The dialog fills in the user name only on its next update.
        Engine.Step();
        Assert.Equal("Troll", dlg.m_userName.text);
        Assert.False(Shown(dlg.m_buttons));
        dlg.OnActivateBanHammer();
        Assert.True(Shown(dlg.m_buttons));

        // The ban ends 24 hours ahead, and PostChat delivers only when the author's ban end has
        // passed, so the later post is dropped.
        dlg.Ban(24);
        Assert.False(Shown(dlg));
        m_server.PostChat(1, "Troll", "more spam");
        Assert.Single(m_rc.NotReadedMessages);
    }

    [Fact]
    public void UnreadIndicatorShowsPushedMessage()
    {
        ActiveIfNotReadMsg unread = new GameObject("Unread").AddComponent<ActiveIfNotReadMsg>();
        Garage.Wire(unread);
        // Nothing is posted during the first 0.3 s, so the indicator stays hidden; after the post
        // it shows within 0.2 s.
        Engine.Run(0.3f);
        Assert.False(Shown(unread.m_content));
        m_server.PostChat(1, "Friend", "hello");
        Engine.Run(0.2f);
        Assert.True(Shown(unread.m_content));
    }
}
