// The flight level's interface, sound, language, interface base, social buttons, fade.
using System.Linq;
using UnityEngine;
using Xunit;

public class InterfaceTests
{
    [Fact]
    public void EscapePausesAndResumesTheFlightLevel()
    {
        Game.Load(1);
        Assert.NotNull(Game.Drawn("PauseButton"));
        // Escape pauses the game: the time scale becomes PauseTimeScale and the game menu draws
        // its three buttons. A second Escape restores scale 1 and Game mode without needing a
        // frame.
        Host.Tap(KeyCode.Escape);
        Host.Frames(1);
        Assert.Equal(UserInterface.Instance.PauseTimeScale, Time.timeScale);
        Assert.Equal(InterfaceMode.GameMenu, UserInterface.Instance.Mode);
        Assert.NotNull(Game.Drawn("MenuButton"));
        Assert.NotNull(Game.Drawn("RestartButton"));
        Assert.NotNull(Game.Drawn("PlayButton"));
        Host.Tap(KeyCode.Escape);
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(InterfaceMode.Game, UserInterface.Instance.Mode);
    }

    [Fact]
    public void PauseMenuButtonsResumeRestartAndLeave()
    {
        Game.Load(1);
        // The centre text set here must appear on the pause screen together with the banner.
        UserInterface.Instance.CenterText = "Centre";
        Game.ClickOn("PauseButton");
        // Game.ClickOn looks buttons up in what the last frame drew, so a frame runs after each
        // mode change before the next click.
        Host.Frames(1);
        Assert.Contains("speaker: click", Host.Output);
        Vector3 paused = GameObject.Find("Warplane").transform.position;
        // Ten frames while paused must leave the warplane exactly where it was.
        Host.Frames(10);
        Assert.Equal(paused, GameObject.Find("Warplane").transform.position);
        Assert.NotNull(Game.Drawn("Centre"));
        Assert.NotNull(Game.Drawn("banner"));
        Game.ClickOn("PlayButton");
        Assert.Equal(1, Time.timeScale);
        Assert.Equal(InterfaceMode.Game, UserInterface.Instance.Mode);
        // So far there have been two clicks, pause and play, and each plays the click sound once.
        Assert.Equal(2, Host.Output.Count(line => line == "speaker: click"));
        UserInterface old = UserInterface.Instance;
        Host.Frames(1);
        Game.ClickOn("PauseButton");
        Host.Frames(1);
        // Restart reloads level 1 with a new UserInterface, so a reference held from before the
        // restart points to the old instance.
        Game.ClickOn("RestartButton");
        Assert.Equal(1, Application.loadedLevel);
        Assert.NotSame(old, UserInterface.Instance);
        Host.Frames(1);
        Game.ClickOn("PauseButton");
        Host.Frames(1);
        Game.ClickOn("MenuButton");
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void WinningShowsTheScreenSavesProgressAndPlaysTheSoundOnce()
    {
        Game.Load(1);
        UserInterface ui = UserInterface.Instance;
        // Win is called twice to show that a second call neither restarts the win screen nor plays
        // the win sound again.
        ui.WinTimeScale = 0.5f;
        ui.Win();
        ui.Win();
        Host.Frames(1);
        Assert.NotNull(Game.Drawn("You won!"));
        Assert.Equal(0.5f, Time.timeScale);
        Assert.Single(Host.Output, line => line == "speaker: win");
        // Winning level 1 stores 1 under "completed". A later frame must not write it again, so
        // the 5 set afterwards survives. Next from level 1 then loads level 2.
        Assert.Equal(1, PlayerPrefs.GetInt("completed"));
        PlayerPrefs.SetInt("completed", 5);
        Host.Frames(1);
        Assert.Equal(5, PlayerPrefs.GetInt("completed"));
        Game.ClickOn("PlayButton");
        Assert.Equal(2, Application.loadedLevel);
    }

    [Fact]
    public void NextGoesToTheGarageSceneByNameOrIsAbsentOnTheLastLevel()
    {
        Game.Load(1);
        // GarageScene names the scene that Next loads, and "Lobby" is level 0. With
        // CompletedLevelStore off, the win leaves "completed" at 0.
        UserInterface.Instance.GarageScene = "Lobby";
        UserInterface.Instance.CompletedLevelStore = false;
        UserInterface.Instance.Mode = InterfaceMode.Win;
        Host.Frames(1);
        Assert.Equal(0, PlayerPrefs.GetInt("completed"));
        Game.ClickOn("PlayButton");
        Assert.Equal(0, Application.loadedLevel);
        Game.Load(1);
        // LevelNumber 2 is treated as the last level: no Next button is drawn, and Escape leaves
        // for level 0.
        UserInterface.Instance.LevelNumber = 2;
        UserInterface.Instance.Mode = InterfaceMode.Win;
        Host.Frames(1);
        Assert.Null(Game.Drawn("PlayButton"));
        Host.Tap(KeyCode.Escape);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void WinFireworksBurstAndRemoveThemselvesAndTheCupHoldsOnItsLastFrame()
    {
        Game.Load(1);
        UserInterface.Instance.Mode = InterfaceMode.Win;
        Host.Frames(1);
        // Shadowed text is drawn twice (see the "0/3" pair in the helper test), so the cup's frame
        // text counts 2. It starts at "0000" and after 60 frames holds at "0003".
        Assert.Equal(2, Host.Screen.Count(d => d.text == "0000"));
        int most = 0;
        for (int i = 0; i < 60; i++)
        {
            Host.Frames(1);
            // Only parented fireworks are counted. Each must hang from the main camera and carry
            // three sprites, and at most eight may be alive at once.
            SalutSprite[] saluts = Object.FindObjectsOfType(typeof(SalutSprite)).Cast<SalutSprite>().Where(s => s.transform.parent != null).ToArray();
            most = System.Math.Max(most, saluts.Length);
            Assert.All(saluts, s => Assert.Same(Camera.main.transform, s.transform.parent));
            Assert.All(saluts, s => Assert.Equal(3, s.sprites.Length));
        }
        Assert.InRange(most, 1, 8);
        Assert.Equal(2, Host.Screen.Count(d => d.text == "0003"));
        // With ShowFireworks off, 60 frames must let the existing fireworks remove themselves
        // while no new ones appear.
        UserInterface.Instance.ShowFireworks = false;
        Host.Frames(60);
        Assert.Empty(Object.FindObjectsOfType(typeof(SalutSprite)));
    }

    [Fact]
    public void GameOverShowsItsScreenAndLeaves()
    {
        Game.Load(1);
        UserInterface.Instance.GameOverTimeScale = 0.25f;
        // Calling Loose twice still plays the lose sound once. Restart returns to Game mode, Menu
        // loads level 0, and Escape on the game-over screen does the same.
        UserInterface.Instance.Loose();
        UserInterface.Instance.Loose();
        Host.Frames(1);
        Assert.NotNull(Game.Drawn("Game Over!"));
        Assert.Equal(0.25f, Time.timeScale);
        Assert.Single(Host.Output, line => line == "speaker: loose");
        Game.ClickOn("RestartButton");
        Host.Frames(1);
        Assert.Equal(InterfaceMode.Game, UserInterface.Instance.Mode);
        UserInterface.Instance.Loose();
        Host.Frames(1);
        Game.ClickOn("MenuButton");
        Assert.Equal(0, Application.loadedLevel);
        Host.LoadLevel(1);
        Host.Frames(1);
        UserInterface.Instance.Loose();
        Host.Tap(KeyCode.Escape);
        Assert.Equal(0, Application.loadedLevel);
    }

    [Fact]
    public void MusicFollowsFromTheLobbyAndDisabledSoundSilencesEverything()
    {
        Game.Load(0);
        // The lobby's MusicPlayer instance survives loading level 1 and starts a track there.
        MusicPlayer music = MusicPlayer.Instance;
        Host.LoadLevel(1);
        Assert.Same(music, MusicPlayer.Instance);
        Assert.Contains(Host.Output, line => line.StartsWith("speaker: track"));
        Host.Output.Clear();
        // SoundPlayer.Enabled is static and outlives this test, so the finally block turns it back
        // on even when an assertion fails.
        SoundPlayer.Enabled = false;
        try
        {
            Host.LoadLevel(1);
            Host.Frames(1);
            // With sound off every AudioSource is disabled. Pause clicks, a fired rocket and a win
            // must then log no speaker line at all.
            Assert.All(Object.FindObjectsOfType(typeof(AudioSource)), a => Assert.False(((AudioSource)a).enabled));
            Game.ClickOn("PauseButton");
            Host.Tap(KeyCode.Space);
            UserInterface.Instance.Win();
            Host.Frames(30);
            Assert.DoesNotContain(Host.Output, line => line.StartsWith("speaker"));
        }
        finally
        {
            SoundPlayer.Enabled = true;
        }
    }

    [Fact]
    public void TextsComeInTheSystemLanguageOrAsTheKey()
    {
        Game.Load(1);
        // Russian text comes from its translation. German has none, so the key "You won!" is drawn
        // instead, and the switch shows on the next frame.
        Host.SetLanguage(SystemLanguage.Russian);
        UserInterface.Instance.Win();
        Host.Frames(1);
        Assert.NotNull(Game.Drawn("Вы победили!"));
        Host.SetLanguage(SystemLanguage.German);
        Host.Frames(1);
        Assert.NotNull(Game.Drawn("You won!"));
        Host.SetLanguage(SystemLanguage.Korean);
        // Korean gets a font named "font" only after Reinit. English after Reinit sets no font,
        // leaving the style's default.
        Interface.Reinit();
        Assert.Equal("font", Interface.TextStyle.font.name);
        Host.SetLanguage(SystemLanguage.English);
        Interface.Reinit();
        Assert.Null(Interface.TextStyle.font);
    }

    [Fact]
    public void TheInterfaceReadsBannerAndBundleAndSizesFromTheScreen()
    {
        Game.Load(1);
        // With the banner file present, the banner shows and the game area is cut to 405 px. The
        // banner fills the remaining 75 px strip at the bottom of the 480 px screen.
        Assert.True(Interface.BannerShow);
        Assert.Equal("com.example.warplanes", Interface.BundleID);
        Assert.Equal(405, Interface.FullScreen.height);
        Assert.Equal(new Rect(0, 405, 800, 75), Interface.bannerRect);
        Files.With("banner.txt", null, () =>
        {
            Host.Reset();
            Interface.Reinit();
            // Without the banner file, Reinit logs an error, hides the banner and gives the full
            // 480 px height back to the game.
            Assert.Contains("error: Banner file not found", Host.Output);
            Assert.False(Interface.BannerShow);
            Assert.Equal(480, Interface.FullScreen.height);
        });
    }

    [Fact]
    public void InterfaceHelpersStylesTexturesButtonsAndFinders()
    {
        Game.Load(1);
        GUIStyle before = Interface.TextStyle;
        // Setting FontColor replaces the TextStyle object instead of changing it, so a style
        // fetched earlier keeps the old colour.
        Interface.FontColor = Color.red;
        Assert.NotSame(before, Interface.TextStyle);
        Assert.Equal(Color.red, Interface.TextStyle.normal.textColor);
        Interface.ShadowColor = Color.blue;
        Assert.Equal(Color.blue, Interface.ShadowTextStyle.normal.textColor);
        // These colours are static, and putting them back keeps later assertions and tests on the
        // defaults.
        Interface.FontColor = Color.white;
        Interface.ShadowColor = Color.black;
        Assert.Equal(4, Interface.GetTextures("00").Length);
        Assert.Equal("MenuButton", Interface.GetTexture("MenuButton").name);
        Assert.True(Interface.IsClosable());
        // Closing is allowed by default but not on iPhone. There the accelerometer setting loads
        // as on, and a stored 0 turns it off after LoadControlsSettings.
        Host.SetPlatform(RuntimePlatform.IPhonePlayer);
        Assert.False(Interface.IsClosable());
        Interface.LoadControlsSettings();
        Assert.True(Interface.UseAccelerometer);
        PlayerPrefs.SetInt("UseAccelerometer", 0);
        Interface.LoadControlsSettings();
        Assert.False(Interface.UseAccelerometer);

        UserInterface ui = UserInterface.Instance;
        // Object lookups accept a partial name: "Warp" finds the warplane and "Target" returns
        // Target1. A name with no match gives false.
        Assert.True(ui.FindObject("Warp"));
        Assert.Equal("Target1", ui.GetObject("Target").name);
        Assert.False(ui.FindObject("Submarine"));
        // The point (100, 450) lies inside the banner strip from y 405 to 480, and GetMouseCoords
        // returns it unchanged.
        Host.Hold(100, 450);
        Assert.True(ui.OnBanner());
        Assert.Equal(new Vector2(100, 450), ParentInterface.GetMouseCoords());
        Host.Drop();

        // Shadowed text is drawn as two copies, and the first copy is offset 2.4 px in x and 1.44
        // px in y from the second.
        Host.Drawn[] shadow = Host.Screen.Where(d => d.text == "0/3").ToArray();
        Assert.Equal(shadow[1].rect.x + 2.4f, shadow[0].rect.x, 3);
        Assert.Equal(shadow[1].rect.y + 1.44f, shadow[0].rect.y, 3);
    }

    /// <summary>
    /// Draws both button helpers on each GUI pass. parted is OR-ed so that a click stays recorded
    /// after its pass, while repeat is overwritten and reflects only the current pass.
    /// </summary>
    class HelperScene : MonoBehaviour
    {
        public bool parted, repeat;

        void OnGUI()
        {
            Texture2D part = Interface.GetTexture("banner");
            parted |= Interface.DrawPartedButton(new Rect(300, 200, 100, 50), part, part, part, "Parted", 10);
            repeat = Interface.RepeatButton(new Rect(600, 100, 50, 50), part);
        }
    }

    [Fact]
    public void PartedAndRepeatButtonsTakeClicksAndTouches()
    {
        Host.Reset();
        Interface.Reinit();
        HelperScene scene = new GameObject("Helpers").AddComponent<HelperScene>();
        Host.Frames(1);
        Assert.NotNull(Game.Drawn("Parted"));
        Host.Click(230, 220);
        Assert.True(scene.parted);
        Assert.False(scene.repeat);
        // Touch positions count y from the bottom, so 480 − 120 is GUI y 120. That point is inside
        // the repeat button at (600, 100, 50, 50), the same point the mouse hold uses next.
        Host.SetTouches(new Touch { position = new Vector2(620, 480 - 120) });
        Host.Frames(1);
        Assert.True(scene.repeat);
        Host.SetTouches();
        Host.Hold(620, 120);
        Host.Frames(1);
        Assert.True(scene.repeat);
        // Once both touch and mouse are released, repeat must read false on the next pass.
        Host.Drop();
        Host.Frames(1);
        Assert.False(scene.repeat);
    }

    [Fact]
    public void InterfaceChildExampleDrawsItsTestButtonInTheCentreThird()
    {
        Host.Reset();
        new GameObject("Child").AddComponent<InterfaceChildExample>();
        Host.Frames(1);
        // At 800×480 the button is the middle third: 800/3 truncated to 266, and 480/3 = 160.
        // Clicking it logs nothing.
        Assert.Equal(new Rect(266, 160, 266, 160), Game.Drawn("TEST").rect);
        Game.ClickOn("TEST");
        Assert.Empty(Host.Output);
        try
        {
            // At 900×600 the thirds become 300 and 200, and the default button width follows to
            // 75. The finally block restores 800×480 and reinitialises the interface for later
            // tests.
            Screen.SetResolution(900, 600, false);
            Host.Frames(2);
            Assert.Equal(new Rect(300, 200, 300, 200), Game.Drawn("TEST").rect);
            Assert.Equal(75, Interface.defaultButtonSizeX);
        }
        finally
        {
            Screen.SetResolution(800, 480, false);
            Interface.Reinit();
        }
    }

    [Fact]
    public void SocialButtonsOpenTheLinksOfTheBundlesAlias()
    {
        Game.Load(0);
        // The social buttons open pages chosen from the bundle ID. Files.With swaps in other
        // bundle IDs: one keeps only the first button, and an unknown one draws neither.
        Game.ClickOn("facebookButton");
        Assert.Contains("open url: https://www.facebook.com/example.warplanes", Host.Output);
        Game.ClickOn("twitterButton");
        Assert.Contains("open url: https://twitter.com/example_warplanes", Host.Output);
        Files.With("bundle.txt", "org.other.game", () =>
        {
            Game.Load(0);
            Assert.NotNull(Game.Drawn("facebookButton"));
            Assert.Null(Game.Drawn("twitterButton"));
        });
        Files.With("bundle.txt", "net.unknown.game", () =>
        {
            Game.Load(0);
            Assert.Null(Game.Drawn("facebookButton"));
        });
    }

    [Fact]
    public void TheLobbyFadesInFromBlackWithinThreeSeconds()
    {
        Game.Load(0);
        // The fade overlay is the last item drawn and covers FullScreen. Its colour's alpha falls
        // from 1 to 0 within 50 frames, and by 160 frames no item whose text starts with "1x1" is
        // drawn.
        Host.Drawn black = Host.Screen.Last();
        Assert.Equal(Interface.FullScreen, black.rect);
        Assert.EndsWith("RGBA(0, 0, 0, 1)", black.text);
        Host.Frames(50);
        Assert.EndsWith("RGBA(0, 0, 0, 0)", Host.Screen.Last().text);
        Host.Frames(110);
        Assert.DoesNotContain(Host.Screen, d => d.text.StartsWith("1x1"));
    }

    [Fact]
    public void BackTextMakerCopiesTextAndSizeToItsChildInBlack()
    {
        Host.Reset();
        GameObject front = new GameObject("Score");
        GUIText text = front.AddComponent<GUIText>();
        text.text = "1250";
        text.fontSize = 30;
        GameObject back = new GameObject("Shadow");
        back.AddComponent<GUIText>();
        back.transform.parent = front.transform;
        // BackTextMaker goes on the parent and fills its child. After one frame the child has the
        // same text and size in black, and PrintScreen lists it.
        front.AddComponent<BackTextMaker>();
        Host.Frames(1);
        Assert.Equal("1250", back.GetComponent<GUIText>().text);
        Assert.Equal(30, back.GetComponent<GUIText>().fontSize);
        Assert.Equal(Color.black, back.GetComponent<GUIText>().color);
        Assert.Contains("guitext Shadow \"1250\" size 30", Host.PrintScreen());
    }
}
