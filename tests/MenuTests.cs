/*
 * Each test drives the menus through a whole scenario: it builds a fresh Game, feeds input and
 * waits through Do, then checks scales, texts, sprites and static game state at set moments.
 * Hidden shows two ways: an inactive object makes Find return null, while buttons and holders sit
 * at scale 1 when shown and 0 when hidden. Waits add up, so each check sits at the total time
 * since the Game was built. NoErrors at the end fails a test when any script threw, even if every
 * assertion held.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MenuTests {
    /// <summary>
    /// Reads only x; since Host.Click refuses a button with a zero lossy scale axis, 0 here also
    /// means it cannot be clicked.
    /// </summary>
    static float Scale(Game g, string path) => g.Find(path).transform.localScale.x;

    [Fact]
    public void SplashFadesShowsNameThenLoadsTheGame() {
        // The timeline is cumulative: fade clear at 1.3 s, Tile_11 full at 2.9 s, shrunk with the
        // loading text up and no game scene yet at 4.6 s, game loaded by 6.1 s.
        Game g = new Game(0);
        Assert.Null(g.Find("Loading"));
        g.Do("wait 1.3");
        Assert.Equal(0, g.Get<Image>("FadePanel").color.a);
        g.Do("wait 1.6");
        // Rounded to two decimals before comparing, so a scale just short of 1 still passes.
        Assert.Equal(1, Scale(g, "Tile_11"), 2);
        g.Do("wait 1.7");
        Assert.Equal(0, Scale(g, "Tile_11"));
        Assert.Equal("Please wait...", g.Text("Loading"));
        Assert.Null(g.Find("GameController"));
        g.Do("wait 1.5");
        Assert.Null(g.Find("Splash"));
        Assert.NotNull(g.Find("GameController"));
        g.NoErrors();
    }

    [Theory]
    [InlineData("key Space")]
    [InlineData("tap")]
    public void SplashSkipsOnInputOnlyAfterTimeToSkip(string input) {
        // Input at 0.5 s is ignored, as Loading is still absent at 0.6 s; the same input at 1.1 s
        // starts loading, and 1.3 s more reach the game.
        Game g = new Game(0);
        g.Do("wait 0.5", input, "wait 0.1");
        Assert.Null(g.Find("Loading"));
        g.Do("wait 0.5", input);
        Assert.Equal("Please wait...", g.Text("Loading"));
        g.Do("wait 1.3");
        Assert.NotNull(g.Find("GameController"));
        g.NoErrors();
    }

    [Theory]
    [InlineData(SystemLanguage.ChineseSimplified, "ChineseSimplified", "请稍候……", "总尝试: 0")]
    [InlineData(SystemLanguage.ChineseTraditional, "ChineseTraditional", "請稍候……", "總嘗試: 0")]
    public void ChineseSystemLanguageGivesChineseLabelsFontsAndSprites(SystemLanguage language, string sprite, string wait, string attempts) {
        // A Chinese system language swaps the logo and slide sprites by suffix, the label texts
        // and the TextMeshPro fonts.
        Game g = new Game(0, language);
        g.Do("wait 0.1");
        Assert.Equal("Logo" + sprite, g.Get<Image>("Logo").sprite.name);
        g.Do("wait 1", "key Space");
        Assert.Equal(wait, g.Text("Loading"));
        g.Do("wait 3.5");
        Assert.Equal(attempts, g.Text("AttemptText"));
        Assert.Equal("地球", g.Text("BestText"));
        ChangeWorld cw = ChangeWorld.change;
        Assert.Equal("ChineseWhite SDF", cw.scoreTextMesh.font.name);
        Assert.Equal("ChineseBlack SDF", cw.lockTextMesh.font.name);
        // Hitting the first obstacle's body brings up SlidePanel, checked for its localised
        // sprite.
        g.Do("click StartButton", "wait 1.2", "hit Obj_1(Clone)/Body", "wait 1");
        Assert.Equal("Slide" + sprite, g.Get<Image>("SlidePanel").sprite.name);
        g.NoErrors();
    }

    [Fact]
    public void StartMenuShowsLabelsButtonsAndWorldPanel() {
        // Started at scene 1, so after 2 s the start menu is up with every counter at zero.
        Game g = new Game();
        g.Do("wait 2");
        Assert.Equal(0, g.Get<Image>("FadeInPanel").color.a);
        Assert.Equal("All attempts: 0", g.Text("AttemptText"));
        Assert.Equal("All jumps: 0", g.Text("JumpText"));
        Assert.Equal("0", g.Text("StarText"));
        Assert.Equal("0", g.Text("KeyText"));
        foreach (string b in new[] { "StartButton", "SettingButton", "LikeButton", "CreditsButton", "StoreButton", "NoAdsButton", "BuyLifeButton" })
            Assert.Equal(1, Scale(g, b));
        Assert.Equal(0, Scale(g, "VideoButton"));
        Assert.True(g.Get<Button>("StartButton").interactable);
        Assert.Equal(1, Scale(g, "WorldPanel"));
        Assert.Equal("Welcome to", g.Text("ScoreText"));
        Assert.Equal("The Earth", g.Text("BestText"));
        Assert.Null(g.Find("LockPanel"));
        Assert.Null(g.Find("SlidePanel"));
        g.NoErrors();
    }

    [Fact]
    public void StartTopsUpLivesBelowTheMaximum() {
        // The second Game reuses the first one's data folder, so it loads the saved life of 1,
        // which the start raises to 5.
        Game g = new Game();
        GameMaster.life = 1;
        GameMaster.gameMaster.Save();
        g = new Game(data: g.Data);
        Assert.Equal(5, GameMaster.life);
        g.NoErrors();
    }

    [Fact]
    public void ChangingWorldByArrowsAndDrag() {
        Game g = new Game();
        // Hitting Obj_1's Score and then its Body gives the run whose 1 later shows as Last and
        // Best.
        g.Do("wait 2", "click StartButton", "wait 1.2", "hit Obj_1(Clone)/Score", "hit Obj_1(Clone)/Body", "wait 2");
        Assert.NotNull(g.Find("SlidePanel"));
        Assert.False(GameMaster.isSlideYet);
        // Two presses in one Do reach only world 1, the Moon, which is locked, so Start stays
        // disabled during and after the change.
        g.Do("key RightArrow", "key RightArrow");
        Assert.Equal(1, ChangeWorld.change.worldIndex);
        Assert.False(g.Get<Button>("StartButton").interactable);
        g.Do("wait 1.5");
        Assert.True(GameMaster.isSlideYet);
        Assert.Null(g.Find("SlidePanel"));
        Assert.Equal("Moon", g.Get<Renderer>("World").sharedMaterial.name);
        Assert.Null(g.Find("ScorePanel"));
        Assert.Contains(">2</font> more stars to discover\nThe Moon", g.Text("LockText"));
        Assert.False(g.Get<Button>("StartButton").interactable);
        // A drag of 50 leaves the world; 200 goes back one world and -200 forward one.
        g.Do("drag 50", "wait 1.5");
        Assert.Equal(1, ChangeWorld.change.worldIndex);
        g.Do("drag 200");
        Assert.Equal(0, ChangeWorld.change.worldIndex);
        Assert.False(g.Get<Button>("StartButton").interactable);
        g.Do("wait 1.5");
        Assert.Null(g.Find("LockPanel"));
        Assert.Equal("Last: <font=\"PixelSplitter-Bold SDF\">1", g.Text("ScoreText"));
        Assert.Equal("Best: <font=\"PixelSplitter-Bold SDF\">1", g.Text("BestText"));
        Assert.True(g.Get<Button>("StartButton").interactable);
        g.Do("drag -200", "wait 1.5");
        Assert.Equal(1, ChangeWorld.change.worldIndex);
        g.NoErrors();
    }

    [Fact]
    public void WorldIndexWrapsBothWays() {
        Game g = new Game();
        g.Do("wait 2", "key LeftArrow", "wait 1.5");
        // Left from world 0 wraps to 6, the last of the seven, a coming-soon world with Start
        // disabled; right from 6 wraps to 0.
        Assert.Equal(6, ChangeWorld.change.worldIndex);
        Assert.Equal("ComingSoon", g.Get<Renderer>("World").sharedMaterial.name);
        Assert.NotNull(g.Find("UnderConstructionPanel"));
        Assert.Equal("To be continued...", g.Text("AttemptText"));
        Assert.False(g.Get<Button>("StartButton").interactable);
        g.Do("key RightArrow", "wait 1.5");
        Assert.Equal(0, ChangeWorld.change.worldIndex);
        Assert.Equal("Earth", g.Get<Renderer>("World").sharedMaterial.name);
        g.NoErrors();
    }

    [Fact]
    public void WorldsSidePanelOpensClosesAndBadgesANewWorld() {
        Game g = new Game();
        WorldsSidePanelScript wsp = WorldsSidePanelScript.wsp;
        // Opening the side panel from settings leaves isSetting false; 0.6 s brings the panel to
        // openPos.
        g.Do("wait 2", "click SettingButton", "click SidePanelButton", "wait 0.6");
        Assert.True(wsp.openState);
        Assert.False(GameController.gc.isSetting);
        Assert.Equal(wsp.openPos, wsp.recPosition);
        Assert.Equal(new[] { "Earth", "Moon", "CandyLand", "Ice", "NewTech", "FireBall", "ComingSoon" },
            g.Find("SideHolder").transform.Cast<Transform>().Select(t => t.name));
        Assert.Null(g.Find("SideHolder/Earth/Lock"));
        Assert.NotNull(g.Find("SideHolder/Moon/Lock"));
        Assert.Null(g.Find("NotiPoint"));
        g.Do("click SidePanelButton", "wait 0.6");
        Assert.False(wsp.openState);
        Assert.Null(g.Find("SideHolder"));
        Assert.Equal(wsp.closePos, wsp.recPosition);
        // The stars on Obj_1 and Obj_3 unlock the Moon, whose icon then badges NotiPoint; starting
        // a run there clears the badge.
        g.Do("click StartButton", "wait 1.2", "hit Obj_1(Clone)/StarHolder/Star", "wait 3",
            "hit Obj_3(Clone)/StarHolder/Star", "hit Obj_3(Clone)/Body", "wait 1.5");
        Assert.Equal("WorldIcon_1", g.Get<Image>("NotiPoint/NotiWorld").sprite.name);
        g.Do("click SidePanelButton", "wait 0.6");
        Assert.Null(g.Find("SideHolder/Moon/Lock"));
        g.Do("key RightArrow", "wait 1.5", "click StartButton");
        Assert.Null(g.Find("NotiPoint"));
        g.NoErrors();
    }

    [Fact]
    public void SettingsToggleMusicAndSound() {
        Game g = new Game();
        AudioSource music = g.Get<AudioSource>("Music"), sounds = g.Get<AudioSource>("AudioLibrary");
        // Settings are closed, so this click lands on a hidden button and music stays on.
        g.Do("wait 2", "click MusicButton");
        Assert.True(GameMaster.music);
        g.Do("click SettingButton", "wait 0.6");
        Assert.Equal("musicOnSprite", g.Get<Image>("MusicButton").sprite.name);
        Assert.Equal("sfxOnSprite", g.Get<Image>("SfxButton").sprite.name);
        g.Do("click MusicButton", "click SfxButton");
        Assert.Equal("musicOffSprite", g.Get<Image>("MusicButton").sprite.name);
        Assert.Equal("sfxOffSprite", g.Get<Image>("SfxButton").sprite.name);
        Assert.True(music.mute);
        // With sound off, changing world plays nothing, so lastPlayed stays null.
        g.Do("key RightArrow", "wait 1.5");
        Assert.Null(sounds.lastPlayed);
        g.Do("click SfxButton", "key LeftArrow");
        Assert.Equal("changeWorldSound", sounds.lastPlayed.name);
        g.Do("click MusicButton");
        Assert.False(music.mute);
        g.Do("click SettingButton", "wait 1");
        Assert.Equal(0, Scale(g, "MusicButton"));
        g.NoErrors();
    }

    [Fact]
    public void CreditsOpenCloseAndLinks() {
        Game g = new Game();
        g.Do("wait 2", "click CreditsButton", "wait 0.6");
        Assert.Equal(1, Scale(g, "CreditHolder"));
        // Application.OpenURL prints each link; the arrow key does not change world while credits
        // are open.
        g.Do("click FacebookButton", "click WebsiteButton", "click InstagramButton", "key RightArrow", "wait 0.1");
        Assert.Equal(new[] { "OpenURL https://www.facebook.com/examplestudio", "OpenURL http://www.studio.example",
            "OpenURL https://www.instagram.com/examplestudio" }, g.Out.Where(l => l.StartsWith("OpenURL")));
        Assert.Equal(0, ChangeWorld.change.worldIndex);
        g.Do("click CloseCreditsButton", "wait 0.6");
        Assert.Null(g.Find("CreditsPanel"));
        // Escape closes the credits without also opening the quit prompt.
        g.Do("click CreditsButton", "wait 0.6", "key Escape", "wait 0.6");
        Assert.Null(g.Find("CreditsPanel"));
        Assert.Null(g.Find("QuitPanel"));
        g.NoErrors();
    }

    [Fact]
    public void QuitPromptAtGameOver() {
        Game g = new Game();
        // Escape on the start menu opens the quit prompt; No closes it, Yes calls
        // Application.Quit, which prints its name.
        g.Do("wait 2", "key Escape", "wait 0.6");
        Assert.Equal(1, Scale(g, "QuitHolder"));
        g.Do("click QuitNoButton", "wait 0.6");
        Assert.Null(g.Find("QuitPanel"));
        Assert.False(g.Printed("Application.Quit"));
        g.Do("key Escape", "wait 0.6", "click QuitYesButton");
        Assert.True(g.Printed("Application.Quit"));
        g.NoErrors();
    }
}
