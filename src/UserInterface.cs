/*
 * Runs the in-level interface: a pause button during play, a pause menu, and win and game-over
 * screens, each drawn by OnGUI according to the inherited Mode. Mode changes come from the pause
 * button, the Escape key, or outside callers through the static Instance via Win and Loose. Each
 * screen sets the global Time.timeScale every frame while it is shown. The win screen also saves
 * level progress to PlayerPrefs, spawns firework prefabs and plays a frame-by-frame cup animation
 * on both sides of the screen. It times that animation with real time, so it still runs when the
 * win time scale is zero.
 */
using UnityEngine;
using System.Collections.Generic;

public class UserInterface : ParentInterface
{
    /// <summary>
    /// Set in Awake to the latest instance, so other scripts can reach the current scene's
    /// interface.
    /// </summary>
    public static UserInterface Instance;
    public bool ShowOldScores;
    public int LevelNumber = 1;
    public bool CompletedLevelStore;
    public string GarageScene;
    public int OldScores;
    
    #region Textures
    private Texture2D PlayButton;
    private Texture2D NextLevelButton;
    private Texture2D PauseButton;
    private Texture2D MenuButton;
    private Texture2D RestartButton;
    #endregion
    #region GameMenuItems
    public float PauseTimeScale;
    #endregion
    #region WinMenuVars
    public float CupSize = 7.5f; // you can use it in inspector
    public float WinTimeScale;
    #endregion
    #region GameOverVars
    public float GameOverTimeScale;
    #endregion
    #region Win animations
    public bool ShowCup = true;
    public bool ShowFireworks;
    public GameObject salutPrefab;
    private List<Sprite> salut;
    private Texture2D[] cup;
    private Texture2D[] leftCup;
    private float lastTime;
    float salutSpawnDelay = 0.5f;
    public float cupDelay;
    int currentCupTexture;
    float cupLastTime;
    bool cupSpawned;
    #endregion
    #region Sounds
    public AudioClip WinSound, LooseSound;
    #endregion

    void Awake()
    {
        // Time.timeScale is global and survives scene loads, so it is reset here. A level loaded
        // from a paused, won or lost screen would otherwise start slowed or frozen.
        Instance = this;
        Interface.LoadControlsSettings();
        if (MusicPlayer.Instance != null)
        {
            MusicPlayer.Instance.PlayRandomTrack();
        }

        Screen.sleepTimeout = -1;
        Time.timeScale = 1;
    }

    override public void Start()
    {
        base.Start();
        Mode = InterfaceMode.Game;
        Load();
    }

    /// <summary>
    /// Texture lookups happen once here rather than in OnGUI. NextLevelButton reuses the play
    /// texture.
    /// </summary>
    void Load()
    {
        Banner = Interface.GetTexture("banner");
        PlayButton = Interface.GetTexture("PlayButton");
        NextLevelButton = PlayButton;
        PauseButton = Interface.GetTexture("PauseButton");
        MenuButton = Interface.GetTexture("MenuButton");
        RestartButton = Interface.GetTexture("RestartButton");
        LoadWinAnimations();
    }

    /// <summary>
    /// The same textures fill both arrays. SpawnCup mirrors the left copy by drawing it with a
    /// negative width. LoadAll returns every asset under the folder, so only the assets that are
    /// Sprites are kept.
    /// </summary>
    void LoadWinAnimations()
    {
        cup = Interface.GetTextures("00");
        leftCup = new Texture2D[cup.Length];
        for (int i = 0; i < cup.Length; i++)
        {
            leftCup[i] = cup[i];
        }

        Object[] sprites = Resources.LoadAll("Sprites/Salut");
        salut = new List<Sprite>();
        for (int k = 0; k < sprites.Length; k++)
        {
            if (sprites[k] as Sprite)
            {
                salut.Add(sprites[k] as Sprite);
            }
        }
    }

    void DrawCommonInfo()
    {
        if (LeftUpText != string.Empty)
        {
            ShadowLabel(leftTextRect, LeftUpText, TextAnchor.MiddleLeft);
        }

        if (CenterText != string.Empty)
        {
            ShadowLabel(topTextRect, CenterText);
        }
    }

    #region WinMethods

    /// <summary>
    /// Runs every GUI event while Mode is Win. SaveProgress and the time scale are reapplied on
    /// each call, and SaveProgress only writes when the stored value would rise.
    /// </summary>
    void OnWin()
    {
        if (CompletedLevelStore)
        {
            SaveProgress();
        }

        Time.timeScale = WinTimeScale;
        ShadowLabel(centerTextRect, Localizator.GetString("You won!"));

        if (GUI.Button(centerLeftButton, MenuButton, defaultStyle))
        {
            SoundPlayer.PlaySound("click");
            Application.LoadLevel(0);
        }

        if (GUI.Button(centerButton, RestartButton, defaultStyle))
        {
            SoundPlayer.PlaySound("click");
            Application.LoadLevel(Application.loadedLevel);
        }

        // A non-empty GarageScene takes priority and is loaded by name. Otherwise the button
        // appears only when the next build index exists. With levelCount 5, level 3 offers index
        // 4, but level 4 shows no button. The && keeps GUI.Button from being called at all in that
        // case.
        if (GarageScene != string.Empty)
        {
            if (GUI.Button(centerRightButton, NextLevelButton, defaultStyle))
            {
                SoundPlayer.PlaySound("click");
                Application.LoadLevel(GarageScene);
            }
        }
        else if (LevelNumber + 1 < Application.levelCount && GUI.Button(centerRightButton, NextLevelButton, defaultStyle))
        {
            SoundPlayer.PlaySound("click");
            Application.LoadLevel(LevelNumber + 1);
        }

        // Show some fireworks!

        if (ShowFireworks)
        {
            // Random.Range with ints excludes the upper bound, so each burst has 0 to 4 fireworks.
            SpawnSalut(UnityEngine.Random.Range(0, 5));
        }
        if (ShowCup)
        {
            SpawnCup();
        }
    }

    /// <summary>
    /// Bursts are throttled to one per salutSpawnDelay of real time. Every instance gets its own
    /// array copy of the sprite list and a random frame delay between 0.015 and 0.03.
    /// </summary>
    void SpawnSalut(int count)
    {
        if (lastTime + salutSpawnDelay < Time.realtimeSinceStartup)
        {
            for (int i = 0; i < count; i++)
            {
                GameObject salutSpriteObject = (GameObject)Instantiate(salutPrefab);
                SalutSprite salutSprite = salutSpriteObject.GetComponent<SalutSprite>();
                salutSprite.sprites = salut.ToArray();
                salutSprite.delay = UnityEngine.Random.Range(0.015f, 0.03f);
            }

            lastTime = Time.realtimeSinceStartup;
        }
    }

    /// <summary>
    /// Each cup is a square whose side is defaultButtonSizeX times CupSize, set in the bottom
    /// corners. The left rect starts at x = cupWidth with a negative width, so it spans back to 0
    /// and appears flipped. The frame index advances once per cupDelay real seconds and stays on
    /// the last frame instead of looping.
    /// </summary>
    void SpawnCup()
    {
        float cupWidth = Interface.defaultButtonSizeX * CupSize;
        GUI.DrawTexture(new Rect(fullScreen.width - cupWidth, fullScreen.height - cupWidth, cupWidth, cupWidth), cup[currentCupTexture]);
        GUI.DrawTexture(new Rect(cupWidth, fullScreen.height - cupWidth, -cupWidth, cupWidth), leftCup[currentCupTexture]);
        if (cupLastTime + cupDelay < Time.realtimeSinceStartup)
        {
            cupLastTime = Time.realtimeSinceStartup;
            if (currentCupTexture < cup.Length - 1)
            {
                ++currentCupTexture;
            }
        }
    }

    #endregion

    #region GameOverMethods

    void OnGameOver()
    {
        Time.timeScale = GameOverTimeScale;
        ShadowLabel(centerTextRect, Localizator.GetString("Game Over!"));

        if (GUI.Button(centerLeftButton, MenuButton, defaultStyle))
        {
            Application.LoadLevel(0);
        }

        if (GUI.Button(centerButton, RestartButton, defaultStyle))
        {
            Application.LoadLevel(Application.loadedLevel);
        }
    }

    /// <summary>
    /// "completed" holds the highest finished level number, and GetInt yields 0 when the key is
    /// absent. Replaying an earlier level therefore never lowers it.
    /// </summary>
    void SaveProgress()
    {
        int completedLevelCount = PlayerPrefs.GetInt("completed");
        if (completedLevelCount < LevelNumber)
        {
            PlayerPrefs.SetInt("completed", LevelNumber);
            PlayerPrefs.Save();
        }
    }

    #endregion

    void DrawMenu()
    {
        Time.timeScale = PauseTimeScale;
        if (GUI.Button(centerLeftButton, MenuButton, defaultStyle))
        {
            Application.LoadLevel(0);
        }

        if (GUI.Button(centerButton, RestartButton, defaultStyle))
        {
            Application.LoadLevel(Application.loadedLevel);
        }

        if (GUI.Button(centerRightButton, PlayButton, defaultStyle))
        {
            SoundPlayer.PlaySound("click");
            // The pause menu set the time scale on every frame it was shown, so resuming must
            // restore normal speed here.
            Time.timeScale = 1;
            Mode = InterfaceMode.Game;
        }
    }

    void DrawPauseButton()
    {
        if (GUI.Button(rightTopButton, PauseButton, defaultStyle))
        {
            SoundPlayer.PlaySound("click");
            Mode = InterfaceMode.GameMenu;
        }
    }

    public void OnGUI()
    {
        switch (Mode)
        {
            case InterfaceMode.Game:
                DrawPauseButton();
                break;
            case InterfaceMode.GameMenu:
                DrawMenu();
                break;
            case InterfaceMode.Win:
                OnWin();
                break;
            case InterfaceMode.Loose:
                OnGameOver();
                break;
        }

        // These are drawn after the mode screen in every mode, so they layer on top of it.
        DrawCommonInfo();
        DrawBanner();
    }

    override public void Update()
    {
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            // On the win or lose screens Escape leaves for scene 0. During play it toggles the
            // pause menu and its time scale.
            if (Mode != InterfaceMode.Win && Mode != InterfaceMode.Loose)
            {
                if (Mode == InterfaceMode.Game)
                {
                    Time.timeScale = PauseTimeScale;
                    Mode = InterfaceMode.GameMenu;
                }
                else
                {
                    Time.timeScale = 1;
                    Mode = InterfaceMode.Game;
                }
            }
            else
            {
                Application.LoadLevel(0);
            }
        }
    }

    /// <summary>
    /// The guard makes repeated calls harmless, so the sound plays only on the first switch into
    /// Win. Loose below follows the same rule.
    /// </summary>
    public void Win()
    {
        if (Mode != InterfaceMode.Win)
        {
            Mode = InterfaceMode.Win;
            if (WinSound != null)
            {
                SoundPlayer.PlaySound(WinSound.name);
            }
        }
    }

    public void Loose()
    {
        if (Mode != InterfaceMode.Loose)
        {
            Mode = InterfaceMode.Loose;
            if (LooseSound != null)
            {
                SoundPlayer.PlaySound(LooseSound.name);
            }
        }
    }
}
