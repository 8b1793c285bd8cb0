/*
 * Drives the main menu scene: it switches which UI screen is visible, stores the player's choices
 * in PlayerPrefs and starts game levels. Button handlers write game mode, control side, quality,
 * audio and selected plane to PlayerPrefs, and Start reads the same keys back to restore toggles
 * and button highlights, so key names and value codes must match between the writers and Start.
 * CurrentPanel sets a target position for the plane preview, and Update eases the preview toward
 * it each frame while spinning it and scrolling the ground texture. Level buttons check an unlock
 * count derived from saved progress, then load a scene and pick a reflection cubemap for shared
 * materials.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class MainMenu : MonoBehaviour
{
    /// <summary>
    /// Shared materials whose "_Cube" texture is swapped per level; the level loaders write indexes
    /// 0 to 2, so at least three entries are needed.
    /// </summary>
    public Material[] Materials;
    /// <summary>
    /// Cubemaps chosen by level number; indexes 0 to 3 are read.
    /// </summary>
    public Texture[] Cubemaps;
    /// <summary>
    /// Highlight images for quality levels 1, 2 and 3 at indexes 0, 1 and 2: green marks the active
    /// level, red the rest.
    /// </summary>
    public Image[] QualityButtons;
    /// <summary>
    /// Game mode buttons whose indexes match the stored "gamemode" codes 0, 1 and 2.
    /// </summary>
    public Image[] ModeButtons;
    /// <summary>
    /// Left and right control objects; each must carry an Image, which is recolored to show the
    /// selected side.
    /// </summary>
    public GameObject[] ControlMode;
    /// <summary>
    /// Working copy of the selected plane index; it is reloaded from PlayerPrefs before each
    /// change, so the saved key stays the source of truth.
    /// </summary>
    private int Currentplane;

    [System.Serializable]
    public class Panels
    {
        public Transform MainMenu;
        public Transform Options;
        public Transform LevelsTimeMode;
        public Transform LevelsCollectMode;
        public Transform LevelsExploreMode;
        public Transform PlayerChooser;
        public Transform Loading;
        /// <summary>
        /// One entry per time-mode level; array index 0 is level 1.
        /// </summary>
        public TMlevelsButton[] TMlevelsButton;
        public CMlevelsButton[] CMlevelsButton;
        public Sprite freeLevel;
        public Sprite lockLevel;
    }

    [System.Serializable]
    public class TMlevelsButton
    {
        public Image levelButton;
        public Text levelText;
        public int StarScore;
        public Image Star1;
        public Image Star2;
        public Image Star3;
    }

    [System.Serializable]
    public class CMlevelsButton
    {
        public Image levelButton;
        public Text levelText;
        public int StarScore;
        public Image Star1;
        public Image Star2;
        public Image Star3;
    }

    [System.Serializable]
    public class planeSetting
    {
        public Transform Plane;
        public Material PlaneMat;
    }

    /// <summary>
    /// Integer values 0 to 4 are what UI buttons pass to CurrentPanel, so the member order must not
    /// change.
    /// </summary>
    public enum ePanels
    {
        MenuPan,
        OptionsPan,
        PlayerChooserPan,
        LevelsPan,
        LoadingPan
    }

    public Panels GamePanels;
    public planeSetting[] planeSettings;
    public Transform planeRoot;
    public Transform ground;
    public string packageName;
    public string publisherName;

    public Toggle audioToggle;
    public Toggle musicToggle;

    private GameMode gamemode = GameMode.TimeMode;
    private ePanels activePanel;
    private bool SteeringAssist = true;
    /// <summary>
    /// Target position for planeRoot; CurrentPanel changes it per screen and Update slides the
    /// plane toward it.
    /// </summary>
    private Vector3 planePosition = new Vector3(0.5f, 0.8f, 3f);
    /// <summary>
    /// One-based count of unlocked time-mode levels: saved progress plus one, set in Start. The
    /// value 1 means only level 1 is open.
    /// </summary>
    private int currentTMLevel = 1;
    private int currentCMLevel = 1;
    private int activeBilke;

    public void ShareOnFacebook()
    {
        Application.OpenURL("https://www.facebook.com/sharer/sharer.php?u=https://play.google.com/store/apps/details?id=" + packageName);
    }
    /// <summary>
    /// Casts the button's integer to ePanels, hides the other screens and shows the chosen one; a
    /// value outside 0 to 4 matches no case and leaves every screen as it was.
    /// </summary>
    public void CurrentPanel(int Panel)
    {
        activePanel = (ePanels)Panel;

        switch (activePanel)
        {
            case ePanels.MenuPan:
                GamePanels.MainMenu.active = true;
                GamePanels.Options.active = false;
                GamePanels.PlayerChooser.active = false;
                GamePanels.LevelsTimeMode.active = false;
                GamePanels.LevelsCollectMode.active = false;
                GamePanels.LevelsExploreMode.active = false;
                GamePanels.Loading.active = false;
                // Each case also moves the preview target; Update then slides the plane there over
                // several frames.
                planePosition = new Vector3(0.5f, 0.8f, 3f);
                break;

            case ePanels.OptionsPan:
                // Re-applies the saved quality (default 1) so the highlighted button matches the
                // active level whenever Options opens.
                QualitySetting(PlayerPrefs.GetInt("qualitysetting", 1));
                GamePanels.MainMenu.active = false;
                GamePanels.Options.active = true;
                GamePanels.PlayerChooser.active = false;
                GamePanels.LevelsTimeMode.active = false;
                GamePanels.LevelsCollectMode.active = false;
                GamePanels.LevelsExploreMode.active = false;
                GamePanels.Loading.active = false;
                planePosition = new Vector3(0f, 0.8f, 5f);
                break;

            case ePanels.PlayerChooserPan:
                GamePanels.MainMenu.active = false;
                GamePanels.Options.active = false;
                GamePanels.PlayerChooser.active = true;
                GamePanels.LevelsTimeMode.active = false;
                GamePanels.LevelsCollectMode.active = false;
                GamePanels.LevelsExploreMode.active = false;
                GamePanels.Loading.active = false;
                planePosition = new Vector3(0f, 0.8f, 3f);
                break;

            case ePanels.LevelsPan:
                GamePanels.MainMenu.active = false;
                GamePanels.Options.active = false;
                GamePanels.PlayerChooser.active = false;
                GamePanels.Loading.active = false;
                // Which level list appears depends on the saved mode code: 0 time, 1 collect, 2
                // explore. The star refresh runs only for the first two, since only they have star
                // rows; any other code shows no list.
                if (PlayerPrefs.GetInt("gamemode", 0) == 0)
                {
                    CheckStarCount();
                    GamePanels.LevelsTimeMode.active = true;
                }
                else if (PlayerPrefs.GetInt("gamemode", 0) == 1)
                {
                    CheckStarCount();
                    GamePanels.LevelsCollectMode.active = true;
                }
                else if (PlayerPrefs.GetInt("gamemode", 0) == 2)
                {
                    GamePanels.LevelsExploreMode.active = true;
                }
                planePosition = new Vector3(0f, 0.8f, 3f);
                break;

            // Loading leaves planePosition unchanged; the Play methods switch here just before
            // loading a scene.
            case ePanels.LoadingPan:
                GamePanels.MainMenu.active = false;
                GamePanels.Options.active = false;
                GamePanels.PlayerChooser.active = false;
                GamePanels.LevelsTimeMode.active = false;
                GamePanels.LevelsCollectMode.active = false;
                GamePanels.LevelsExploreMode.active = false;
                GamePanels.Loading.active = true;
                break;
        }
    }

    public void ClickRateButton()
    {
        // Builds a store URI for this app from packageName.
        Application.OpenURL("market://details?id=" + packageName);
    }

    public void ClickMoreButton()
    {
        // Builds a store search URI for the publisher from publisherName.
        Application.OpenURL("market://search?q=pub:" + publisherName);
    }

    public void ClickExitButton()
    {
        Application.Quit();
    }

    //Change plane's material color
    #region Physical Setting
    public void planeColorRed()
    {
        // Recolors the material of the currently saved plane index (default 0); that index must be
        // within planeSettings.
        planeSettings[PlayerPrefs.GetInt("Currentplane", 0)].PlaneMat.color = Color.red;
    }
    public void planeColorGreen()
    {
        planeSettings[PlayerPrefs.GetInt("Currentplane", 0)].PlaneMat.color = Color.green;
    }
    public void planeColorBlue()
    {
        planeSettings[PlayerPrefs.GetInt("Currentplane", 0)].PlaneMat.color = Color.blue;
    }
    public void planeColorYellow()
    {
        planeSettings[PlayerPrefs.GetInt("Currentplane", 0)].PlaneMat.color = Color.yellow;
    }
    public void planeColorPink()
    {
        planeSettings[PlayerPrefs.GetInt("Currentplane", 0)].PlaneMat.color = Color.magenta;
    }
    public void planeColorBlack()
    {
        planeSettings[PlayerPrefs.GetInt("Currentplane", 0)].PlaneMat.color = Color.black;
    }
    public void planeColorWhite()
    {
        planeSettings[PlayerPrefs.GetInt("Currentplane", 0)].PlaneMat.color = Color.white;
    }
    #endregion

    /// <summary>
    /// Saves the four channels of the given Image's color, each in the range 0 to 1, under separate
    /// float keys.
    /// </summary>
    public void BaclgroundColor(Image BGColor)
    {
        PlayerPrefs.SetFloat("BGRed", BGColor.color.r);
        PlayerPrefs.SetFloat("BGGreen", BGColor.color.g);
        PlayerPrefs.SetFloat("BGBlue", BGColor.color.b);
        PlayerPrefs.SetFloat("BGAlpha", BGColor.color.a);

    }

    #region PlayerActive
    /// <summary>
    /// Steps the saved plane index forward with wrap-around, 0 to 1 to 2 to 0. Example: saved 2
    /// becomes 3, wraps to 0, is saved, then shown. planeSettings therefore needs at least three
    /// entries.
    /// </summary>
    public void NextPlane()
    {
        Currentplane = PlayerPrefs.GetInt("Currentplane", 0);
        Currentplane++;
        if (Currentplane > 2)
        {
            Currentplane = 0;
        }
        PlayerPrefs.SetInt("Currentplane", Currentplane);
        TurnOnPlane(Currentplane);
    }
    /// <summary>
    /// Mirror of NextPlane: 0 steps down to -1 and wraps to 2.
    /// </summary>
    public void PreviousPlane()
    {
        Currentplane = PlayerPrefs.GetInt("Currentplane", 0);
        Currentplane--;
        if (Currentplane < 0)
        {
            Currentplane = 2;
        }
        PlayerPrefs.SetInt("Currentplane", Currentplane);
        TurnOnPlane(Currentplane);
    }
    /// <summary>
    /// Deactivates every preview plane and then activates the one at planeIndex, so exactly one
    /// stays visible; an index past the array end throws after all have been hidden.
    /// </summary>
    private void TurnOnPlane(int planeIndex)
    {
        for (int a = 0; a < planeSettings.Length; a++)
        {
            planeSettings[a].Plane.gameObject.SetActive(false);
        }
        planeSettings[planeIndex].Plane.gameObject.SetActive(true);
    }
    #endregion

    #region Game Mode
    /// <summary>
    /// Saves mode code 0, which CurrentPanel and Start read, and highlights its button green.
    /// </summary>
    public void TimePlaneSelect()
    {
        gamemode = GameMode.TimeMode;
        PlayerPrefs.SetInt("gamemode", 0);
        ModeButtons[0].color = Color.green;
        ModeButtons[1].color = Color.red;
        ModeButtons[2].color = Color.red;
    }
    public void CollectPlaneSelect()
    {
        gamemode = GameMode.CollectMode;
        PlayerPrefs.SetInt("gamemode", 1);
        ModeButtons[1].color = Color.green;
        ModeButtons[0].color = Color.red;
        ModeButtons[2].color = Color.red;
    }
    public void ExplorePlaneSelect()
    {
        gamemode = GameMode.ExploreMode;
        PlayerPrefs.SetInt("gamemode", 2);
        ModeButtons[2].color = Color.green;
        ModeButtons[1].color = Color.red;
        ModeButtons[0].color = Color.red;
    }
    #endregion

    #region Control Mode
    /// <summary>
    /// Control side codes: 1 left, 2 right; Start treats a missing key as 1.
    /// </summary>
    public void LeftControlSelect()
    {
        PlayerPrefs.SetInt("controlmode", 1);
        ControlMode[0].GetComponent<Image>().color = Color.green;
        ControlMode[1].GetComponent<Image>().color = Color.red;
    }
    public void RightControlSelect()
    {
        PlayerPrefs.SetInt("controlmode", 2);
        ControlMode[1].GetComponent<Image>().color = Color.green;
        ControlMode[0].GetComponent<Image>().color = Color.red;
    }
    #endregion

    #region Quality
    /// <summary>
    /// Accepts only 1, 2 or 3: applies that index of the project's quality list including expensive
    /// changes such as anti-aliasing, saves it and highlights button index quality - 1. Any other
    /// value changes nothing.
    /// </summary>
    public void QualitySetting(int quality)
    {
        switch (quality)
        {
            case 1:
                QualitySettings.SetQualityLevel(quality, true);
                PlayerPrefs.SetInt("qualitysetting", 1);
                QualityButtons[0].color = Color.green;
                QualityButtons[1].color = Color.red;
                QualityButtons[2].color = Color.red;
                break;

            case 2:
                QualitySettings.SetQualityLevel(quality, true);
                PlayerPrefs.SetInt("qualitysetting", 2);
                QualityButtons[1].color = Color.green;
                QualityButtons[0].color = Color.red;
                QualityButtons[2].color = Color.red;
                break;
            case 3:
                QualitySettings.SetQualityLevel(quality, true);
                PlayerPrefs.SetInt("qualitysetting", 3);
                QualityButtons[2].color = Color.green;
                QualityButtons[1].color = Color.red;
                QualityButtons[0].color = Color.red;
                break;
        }
    }
    #endregion

    /// <summary>
    /// Stores the inverse of the toggle: 0 means assist on, 1 means off.
    /// </summary>
    public void SteeringTurn(Toggle toggle)
    {
        SteeringAssist = toggle.isOn;

        if (SteeringAssist)
        {
            PlayerPrefs.SetInt("steeringassist", 0);
        }
        else
        {
            PlayerPrefs.SetInt("steeringassist", 1);
        }
    }

    #region Audio Settings
    /// <summary>
    /// Same inverted code: AudioActive 0 means sound on, so a missing key, read as 0 in Start,
    /// starts with sound. The volume is set on the global listener, silencing all audio.
    /// </summary>
    public void DisableAudioButton(Toggle toggle)
    {
        if (toggle.isOn)
        {
            AudioListener.volume = 1f;
            PlayerPrefs.SetInt("AudioActive", 0);
        }
        else
        {
            AudioListener.volume = 0;
            PlayerPrefs.SetInt("AudioActive", 1);
        }
    }
    /// <summary>
    /// Mutes only the AudioSource on this object; MusicActive uses the same 0-means-on code.
    /// </summary>
    public void DisableMusicButton(Toggle toggle)
    {
        if (toggle.isOn)
        {
            audio.mute = false;
            PlayerPrefs.SetInt("MusicActive", 0);
        }
        else
        {
            audio.mute = true;
            PlayerPrefs.SetInt("MusicActive", 1);
        }
    }
    #endregion

    #region Levels
    /// <summary>
    /// Loads a time-mode level only when it is unlocked: currentTMLevel &gt; LevelNumber - 1 means
    /// LevelNumber &lt;= currentTMLevel. Example: saved progress 2 gives currentTMLevel 3, so
    /// levels 1 to 3 load and level 4 is ignored.
    /// </summary>
    public void PlayTimeMode(int LevelNumber)
    {
        if (currentTMLevel > LevelNumber - 1)
        {
            CurrentPanel((int)ePanels.LoadingPan);

            // Scene names are "TMLevel-" plus the number and must exist in the build settings.
            Application.LoadLevel("TMLevel-" + LevelNumber.ToString());
            // Cubemaps repeat every four levels, index (LevelNumber - 1) % 4, so level 7 uses
            // Cubemaps[2]. Numbers outside 1 to 12 leave the materials' cubemaps as they were.
            if (LevelNumber == 1 || LevelNumber == 5 || LevelNumber == 9)
            {
                Materials[0].SetTexture("_Cube", Cubemaps[0]);
                Materials[1].SetTexture("_Cube", Cubemaps[0]);
                Materials[2].SetTexture("_Cube", Cubemaps[0]);
            }
            if (LevelNumber == 2 || LevelNumber == 6 || LevelNumber == 10)
            {
                Materials[0].SetTexture("_Cube", Cubemaps[1]);
                Materials[1].SetTexture("_Cube", Cubemaps[1]);
                Materials[2].SetTexture("_Cube", Cubemaps[1]);
            }
            if (LevelNumber == 3 || LevelNumber == 7 || LevelNumber == 11)
            {
                Materials[0].SetTexture("_Cube", Cubemaps[2]);
                Materials[1].SetTexture("_Cube", Cubemaps[2]);
                Materials[2].SetTexture("_Cube", Cubemaps[2]);
            }
            if (LevelNumber == 4 || LevelNumber == 8 || LevelNumber == 12)
            {
                Materials[0].SetTexture("_Cube", Cubemaps[3]);
                Materials[1].SetTexture("_Cube", Cubemaps[3]);
                Materials[2].SetTexture("_Cube", Cubemaps[3]);
            }
        }
    }
    /// <summary>
    /// Same unlock gate and cubemap cycle, using currentCMLevel and "CMLevel-" scenes.
    /// </summary>
    public void PlayCollectMode(int LevelNumber)
    {
        if (currentCMLevel > LevelNumber - 1)
        {
            CurrentPanel((int)ePanels.LoadingPan);

            Application.LoadLevel("CMLevel-" + LevelNumber.ToString());
            if (LevelNumber == 1 || LevelNumber == 5 || LevelNumber == 9)
            {
                Materials[0].SetTexture("_Cube", Cubemaps[0]);
                Materials[1].SetTexture("_Cube", Cubemaps[0]);
                Materials[2].SetTexture("_Cube", Cubemaps[0]);
            }
            if (LevelNumber == 2 || LevelNumber == 6 || LevelNumber == 10)
            {
                Materials[0].SetTexture("_Cube", Cubemaps[1]);
                Materials[1].SetTexture("_Cube", Cubemaps[1]);
                Materials[2].SetTexture("_Cube", Cubemaps[1]);
            }
            if (LevelNumber == 3 || LevelNumber == 7 || LevelNumber == 11)
            {
                Materials[0].SetTexture("_Cube", Cubemaps[2]);
                Materials[1].SetTexture("_Cube", Cubemaps[2]);
                Materials[2].SetTexture("_Cube", Cubemaps[2]);
            }
            if (LevelNumber == 4 || LevelNumber == 8 || LevelNumber == 12)
            {
                Materials[0].SetTexture("_Cube", Cubemaps[3]);
                Materials[1].SetTexture("_Cube", Cubemaps[3]);
                Materials[2].SetTexture("_Cube", Cubemaps[3]);
            }
        }
    }
    /// <summary>
    /// Explore levels have no unlock check. Level 1 uses Cubemaps[0], level 2 Cubemaps[2] and level
    /// 3 Cubemaps[3]; other numbers leave the cubemaps unchanged.
    /// </summary>
    public void PlayExploreMode(int LevelNumber)
    {
        CurrentPanel((int)ePanels.LoadingPan);

        Application.LoadLevel("EMLevel-" + LevelNumber.ToString());
        if (LevelNumber == 1)
        {
            Materials[0].SetTexture("_Cube", Cubemaps[0]);
            Materials[1].SetTexture("_Cube", Cubemaps[0]);
            Materials[2].SetTexture("_Cube", Cubemaps[0]);
        }
        if (LevelNumber == 2)
        {
            Materials[0].SetTexture("_Cube", Cubemaps[2]);
            Materials[1].SetTexture("_Cube", Cubemaps[2]);
            Materials[2].SetTexture("_Cube", Cubemaps[2]);
        }
        if (LevelNumber == 3)
        {
            Materials[0].SetTexture("_Cube", Cubemaps[3]);
            Materials[1].SetTexture("_Cube", Cubemaps[3]);
            Materials[2].SetTexture("_Cube", Cubemaps[3]);
        }
    }
    #endregion

    /// <summary>
    /// Clears all saved keys, including progress and stars, then reloads build scene 0 so Start
    /// rebuilds every setting from defaults.
    /// </summary>
    public void EraseSave()
    {
        PlayerPrefs.DeleteAll();
        Application.LoadLevel(0);
    }

    // Startup state
    void Start()
    {

        // The main menu screen is shown first; the level counters read below matter only once the
        // levels screen opens.
        CurrentPanel((int)ePanels.MenuPan);
        // Missing progress reads as 0, so a fresh save unlocks level 1 only.
        currentTMLevel = PlayerPrefs.GetInt("currentTMLevel") + 1;
        currentCMLevel = PlayerPrefs.GetInt("currentCMLevel") + 1;
        // Missing keys read as 0, which both audio codes treat as on.
        audioToggle.isOn = PlayerPrefs.GetInt("AudioActive") == 0 ? true : false;
        AudioListener.volume = PlayerPrefs.GetInt("AudioActive") == 0 ? 1f : 0f;
        musicToggle.isOn = PlayerPrefs.GetInt("MusicActive") == 0 ? true : false;
        audio.mute = PlayerPrefs.GetInt("MusicActive") == 0 ? false : true;
        // A stored code other than 1 or 2 leaves both control buttons with their scene colors.
        if (PlayerPrefs.GetInt("controlmode", 1) == 1)
        {
            ControlMode[0].GetComponent<Image>().color = Color.green;
            ControlMode[1].GetComponent<Image>().color = Color.red;
        }
        else if (PlayerPrefs.GetInt("controlmode", 1) == 2)
        {
            ControlMode[1].GetComponent<Image>().color = Color.green;
            ControlMode[0].GetComponent<Image>().color = Color.red;
        }
        // Applies the saved quality directly rather than through QualitySetting, then highlights
        // the matching button with the same 1-to-3 mapping.
        QualitySettings.SetQualityLevel(PlayerPrefs.GetInt("qualitysetting", 1), true);
        switch (PlayerPrefs.GetInt("qualitysetting", 1))
        {
            case 1:
                QualityButtons[0].color = Color.green;
                QualityButtons[1].color = Color.red;
                QualityButtons[2].color = Color.red;
                break;

            case 2:
                QualityButtons[1].color = Color.green;
                QualityButtons[0].color = Color.red;
                QualityButtons[2].color = Color.red;
                break;
            case 3:
                QualityButtons[2].color = Color.green;
                QualityButtons[1].color = Color.red;
                QualityButtons[0].color = Color.red;
                break;
        }
        // Restores the mode highlight from the saved code; codes other than 0 to 2 leave the
        // buttons' scene colors.
        if (PlayerPrefs.GetInt("gamemode", 0) == 0)
        {
            ModeButtons[0].color = Color.green;
            ModeButtons[1].color = Color.red;
            ModeButtons[2].color = Color.red;
        }
        else if (PlayerPrefs.GetInt("gamemode", 0) == 1)
        {
            ModeButtons[1].color = Color.green;
            ModeButtons[0].color = Color.red;
            ModeButtons[2].color = Color.red;
        }
        else if (PlayerPrefs.GetInt("gamemode", 0) == 2)
        {
            ModeButtons[2].color = Color.green;
            ModeButtons[1].color = Color.red;
            ModeButtons[0].color = Color.red;
        }
        // Shows the saved plane; the saved index must be valid for planeSettings.
        TurnOnPlane(PlayerPrefs.GetInt("Currentplane", 0));

    }

    void Update()
    {
        // Spins the preview at 10 degrees per second around the vertical axis, independent of
        // frame rate.
        planeRoot.Rotate(0f, -10 * Time.deltaTime, 0f);
        // Scrolls the ground texture diagonally by 1/25 of a tile per second.
        ground.renderer.material.mainTextureOffset += new Vector2(Time.deltaTime / 25, -Time.deltaTime / 25);
        // Eases toward planePosition: each frame covers deltaTime * 10 of the remaining gap, about
        // a sixth at 60 fps, so the plane settles within a fraction of a second. Below 10 fps the
        // factor exceeds 1, Lerp clamps it and the plane snaps.
        planeRoot.position = Vector3.Lerp(planeRoot.position, planePosition, Time.deltaTime * 10);
    }
    /// <summary>
    /// Refreshes both star rows from saved data. Button index a stands for level a + 1 and is open
    /// while currentTMLevel &gt; a; for example currentTMLevel 3 opens indexes 0 to 2.
    /// </summary>
    private void CheckStarCount()
    {
        for (int a = 0; a < GamePanels.TMlevelsButton.Length; a++)
        {
            if (currentTMLevel > a)
            {
                GamePanels.TMlevelsButton[a].levelButton.sprite = GamePanels.freeLevel;
                GamePanels.TMlevelsButton[a].Star1.color = Color.white;
                GamePanels.TMlevelsButton[a].levelText.active = true;
                // Star keys are zero-based: "TMLevelStar0" holds level 1, and a missing key reads
                // as 0 stars.
                GamePanels.TMlevelsButton[a].StarScore = PlayerPrefs.GetInt("TMLevelStar" + a.ToString());

                // For scores 3 down to 0, white marks earned stars and black unearned ones. Any
                // other score keeps the white Star1 set above and leaves Star2 and Star3
                // unchanged.
                if (GamePanels.TMlevelsButton[a].StarScore == 3)
                {
                    GamePanels.TMlevelsButton[a].Star3.color = Color.white;
                    GamePanels.TMlevelsButton[a].Star2.color = Color.white;
                    GamePanels.TMlevelsButton[a].Star1.color = Color.white;
                }
                else if (GamePanels.TMlevelsButton[a].StarScore == 2)
                {
                    GamePanels.TMlevelsButton[a].Star3.color = Color.black;
                    GamePanels.TMlevelsButton[a].Star2.color = Color.white;
                    GamePanels.TMlevelsButton[a].Star1.color = Color.white;
                }
                else if (GamePanels.TMlevelsButton[a].StarScore == 1)
                {
                    GamePanels.TMlevelsButton[a].Star3.color = Color.black;
                    GamePanels.TMlevelsButton[a].Star2.color = Color.black;
                    GamePanels.TMlevelsButton[a].Star1.color = Color.white;
                }
                else if (GamePanels.TMlevelsButton[a].StarScore == 0)
                {
                    GamePanels.TMlevelsButton[a].Star3.color = Color.black;
                    GamePanels.TMlevelsButton[a].Star2.color = Color.black;
                    GamePanels.TMlevelsButton[a].Star1.color = Color.black;
                }
            }
            else
            {
                // Locked buttons only hide their number; their sprite and stars are not touched
                // here.
                GamePanels.TMlevelsButton[a].levelText.active = false;
            }

        }

        // Same pass for collect mode, using currentCMLevel and the "CMLevelStar" keys.
        for (int b = 0; b < GamePanels.CMlevelsButton.Length; b++)
        {
            if (currentCMLevel > b)
            {
                GamePanels.CMlevelsButton[b].levelButton.sprite = GamePanels.freeLevel;
                GamePanels.CMlevelsButton[b].Star1.color = Color.white;
                GamePanels.CMlevelsButton[b].levelText.active = true;
                GamePanels.CMlevelsButton[b].StarScore = PlayerPrefs.GetInt("CMLevelStar" + b.ToString());
                if (GamePanels.CMlevelsButton[b].StarScore == 3)
                {
                    GamePanels.CMlevelsButton[b].Star3.color = Color.white;
                    GamePanels.CMlevelsButton[b].Star2.color = Color.white;
                    GamePanels.CMlevelsButton[b].Star1.color = Color.white;
                }
                else if (GamePanels.CMlevelsButton[b].StarScore == 2)
                {
                    GamePanels.CMlevelsButton[b].Star3.color = Color.black;
                    GamePanels.CMlevelsButton[b].Star2.color = Color.white;
                    GamePanels.CMlevelsButton[b].Star1.color = Color.white;
                }
                else if (GamePanels.CMlevelsButton[b].StarScore == 1)
                {
                    GamePanels.CMlevelsButton[b].Star3.color = Color.black;
                    GamePanels.CMlevelsButton[b].Star2.color = Color.black;
                    GamePanels.CMlevelsButton[b].Star1.color = Color.white;
                }
                else if (GamePanels.CMlevelsButton[b].StarScore == 0)
                {
                    GamePanels.CMlevelsButton[b].Star3.color = Color.black;
                    GamePanels.CMlevelsButton[b].Star2.color = Color.black;
                    GamePanels.CMlevelsButton[b].Star1.color = Color.black;
                }
            }
            else
            {
                GamePanels.CMlevelsButton[b].levelText.active = false;
            }

        }
    }
}
