using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class MenuTests
{
    static readonly string[] panels = { "MainMenu", "Options", "PlayerChooser", "LevelsTimeMode", "LevelsCollectMode", "LevelsExploreMode", "Loading" };

    static string ActivePanels() { return string.Join(",", panels.Where(name => Part<Transform>(name).gameObject.activeSelf)); }

    static string[] ShownPlanes() { return Engine.Active().Where(go => go.name.StartsWith("planeSettings")).Select(go => go.name).ToArray(); }

    static string Colours(string name, int count) { return string.Join(",", Enumerable.Range(0, count).Select(i => Part<Image>(name + i).color)); }

    [Fact]
    public void PlayTimeModeOneStartsTheFirstLevelWithTheChosenPlane()
    {
        Play("NextPlane", "PlayTimeMode 1");
        Assert.Equal("TMLevel-1", Application.loadedLevelName);
        Assert.Equal("Planes1(Clone)", Plane.name);
        Assert.Equal(GameObject.Find("position").transform.position, Plane.transform.position);
        Assert.Contains("currentLevelText \"LEVEL 1\"", Host.Show());
    }

    [Fact]
    public void StartRestoresWhatWasSaved()
    {
        Play("CurrentPanel 1", "RightControlSelect", "QualitySetting 3", "CollectPlaneSelect", "DisableAudioButton audioToggle",
            "DisableMusicButton musicToggle", "PreviousPlane", "PlayTimeMode 1", "MenuLevel");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal("MainMenu", ActivePanels());
        Assert.Equal("red,green", Colours("ControlMode", 2));
        Assert.Equal("red,red,green", Colours("QualityButtons", 3));
        Assert.Equal("red,green,red", Colours("ModeButtons", 3));
        Assert.False(Part<Toggle>("audioToggle").isOn);
        Assert.False(Part<Toggle>("musicToggle").isOn);
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Part<AudioSource>("Menu").mute);
        Assert.Equal(new[] { "planeSettings2" }, ShownPlanes());
    }

    [Fact]
    public void CurrentPanelShowsThatPanelAloneAndTheSavedModesLevels()
    {
        Play();
        foreach (var (lines, shown) in new[] { ("CurrentPanel 1", "Options"), ("CurrentPanel 2", "PlayerChooser"), ("CurrentPanel 4", "Loading"),
            ("CurrentPanel 3", "LevelsTimeMode"), ("CurrentPanel 0", "MainMenu"), ("CollectPlaneSelect;CurrentPanel 3", "LevelsCollectMode"),
            ("CurrentPanel 0;ExplorePlaneSelect;CurrentPanel 3", "LevelsExploreMode") })
        {
            Then(lines.Split(';'));
            Assert.Equal(shown, ActivePanels());
        }
    }

    [Fact]
    public void LevelListsShowEarnedStarsAndHideLockedLevels()
    {
        Play();
        PlayerPrefs.SetInt("currentTMLevel", 1);
        PlayerPrefs.SetInt("TMLevelStar0", 2);
        PlayerPrefs.SetInt("CMLevelStar0", 1);
        Then("PlayTimeMode 1", "MenuLevel", "CurrentPanel 3");
        Assert.Contains("TMlevelsButton0/Star1 white\nLevelsTimeMode/TMlevelsButton0/Star2 white\nLevelsTimeMode/TMlevelsButton0/Star3 black", Host.Show());
        Assert.Contains("TMlevelsButton1/levelText \"2\"\nLevelsTimeMode/TMlevelsButton1/Star1 black", Host.Show());
        Assert.DoesNotContain("TMlevelsButton2/levelText", Host.Show());
        Then("CollectPlaneSelect", "CurrentPanel 3");
        Assert.Contains("CMlevelsButton0/levelText \"1\"\nLevelsCollectMode/CMlevelsButton0/Star1 white\nLevelsCollectMode/CMlevelsButton0/Star2 black", Host.Show());
        Assert.DoesNotContain("CMlevelsButton1/levelText", Host.Show());
    }

    [Fact]
    public void PlanesGoRoundAndTheCurrentOneIsPainted()
    {
        Play();
        foreach (var (line, plane) in new[] { ("NextPlane", 1), ("NextPlane", 2), ("NextPlane", 0), ("PreviousPlane", 2) })
        {
            Then(line);
            Assert.Equal(plane, PlayerPrefs.GetInt("Currentplane"));
            Assert.Equal(new[] { "planeSettings" + plane }, ShownPlanes());
        }
        string[] colours = { "Red", "Green", "Blue", "Yellow", "Pink", "Black", "White" };
        Color[] expected = { Color.red, Color.green, Color.blue, Color.yellow, Color.magenta, Color.black, Color.white };
        for (int i = 0; i < colours.Length; i++)
        {
            Then("planeColor" + colours[i]);
            Assert.Equal(expected[i], Scenes.materials[2].color);
        }
        Assert.Equal(Color.white, Scenes.materials[0].color);
    }

    [Fact]
    public void BackgroundColourIsSaved()
    {
        Play("BaclgroundColor BGSunset");
        Assert.Equal(new[] { 1, 0.5f, 0.2f, 1 }, new[] { "BGRed", "BGGreen", "BGBlue", "BGAlpha" }.Select(key => PlayerPrefs.GetFloat(key)));
    }

    [Fact]
    public void GameModeIsSavedAndColoured()
    {
        Play();
        foreach (var (line, mode, colours) in new[] { ("ExplorePlaneSelect", 2, "red,red,green"), ("CollectPlaneSelect", 1, "red,green,red"), ("TimePlaneSelect", 0, "green,red,red") })
        {
            Then(line);
            Assert.Equal(mode, PlayerPrefs.GetInt("gamemode", -1));
            Assert.Equal(colours, Colours("ModeButtons", 3));
        }
    }

    [Fact]
    public void ControlModeIsSavedAndColoured()
    {
        Play("RightControlSelect");
        Assert.Equal(2, PlayerPrefs.GetInt("controlmode"));
        Assert.Equal("red,green", Colours("ControlMode", 2));
        Then("LeftControlSelect");
        Assert.Equal(1, PlayerPrefs.GetInt("controlmode"));
        Assert.Equal("green,red", Colours("ControlMode", 2));
    }

    [Fact]
    public void QualityIsSetSavedAndColoured()
    {
        Play();
        foreach (var (level, colours) in new[] { (2, "red,green,red"), (3, "red,red,green"), (1, "green,red,red") })
        {
            Then("QualitySetting " + level);
            Assert.Equal(level, QualitySettings.GetQualityLevel());
            Assert.Equal(level, PlayerPrefs.GetInt("qualitysetting"));
            Assert.Equal(colours, Colours("QualityButtons", 3));
        }
    }

    [Fact]
    public void SteeringAssistIsSaved()
    {
        Play("SteeringTurn steeringToggle");
        Assert.Equal(1, PlayerPrefs.GetInt("steeringassist"));
        Then("SteeringTurn steeringToggle");
        Assert.Equal(0, PlayerPrefs.GetInt("steeringassist", -1));
    }

    [Fact]
    public void SoundAndMusicTurnOffAndOn()
    {
        Play("DisableAudioButton audioToggle", "DisableMusicButton musicToggle");
        Assert.Equal(0, AudioListener.volume);
        Assert.True(Part<AudioSource>("Menu").mute);
        Assert.Equal(1, PlayerPrefs.GetInt("AudioActive") & PlayerPrefs.GetInt("MusicActive"));
        Then("DisableAudioButton audioToggle", "DisableMusicButton musicToggle");
        Assert.Equal(1, AudioListener.volume);
        Assert.False(Part<AudioSource>("Menu").mute);
        Assert.Equal(0, PlayerPrefs.GetInt("AudioActive") | PlayerPrefs.GetInt("MusicActive"));
    }

    [Fact]
    public void PlayLoadsAnUnlockedLevelWithItsSky()
    {
        Play();
        Part<MainMenu>("Menu").PlayCollectMode(1);
        Assert.Equal("Loading", ActivePanels());
        Engine.EndFrame();
        Assert.Equal("CMLevel-1", Application.loadedLevelName);
        Assert.All(Scenes.materials, material => Assert.Same(Scenes.cubemaps[0], material.GetTexture("_Cube")));
        Then("MenuLevel", "PlayTimeMode 2", "PlayCollectMode 2");
        Assert.Equal("Menu", Application.loadedLevelName);
        PlayerPrefs.SetInt("currentTMLevel", 1);
        Then("PlayTimeMode 1", "MenuLevel", "PlayTimeMode 2");
        Assert.Equal("TMLevel-2", Application.loadedLevelName);
        Assert.Same(Scenes.cubemaps[1], Scenes.materials[2].GetTexture("_Cube"));
        Then("MenuLevel", "PlayExploreMode 3");
        Assert.Equal("EMLevel-3", Application.loadedLevelName);
        Assert.Same(Scenes.cubemaps[3], Scenes.materials[0].GetTexture("_Cube"));
    }

    [Fact]
    public void RateMoreAndShareOpenTheirPages()
    {
        Assert.Equal("opened market://details?id=com.solneza.airhero\nopened market://search?q=pub:Solneza\n"
            + "opened https://www.facebook.com/sharer/sharer.php?u=https://play.google.com/store/apps/details?id=com.solneza.airhero\n",
            Play("ClickRateButton", "ClickMoreButton", "ShareOnFacebook"));
    }

    [Fact]
    public void ExitQuits()
    {
        Assert.Equal("quit\n", Play("ClickExitButton"));
        Assert.True(Engine.quit);
    }

    [Fact]
    public void EraseForgetsProgressAndReloadsTheMenu()
    {
        Play("RightControlSelect", "NextPlane");
        PlayerPrefs.SetInt("currentTMLevel", 3);
        Then("PlayTimeMode 1", "MenuLevel", "EraseSave", "PlayTimeMode 2");
        Assert.Equal("Menu", Application.loadedLevelName);
        Assert.Equal("green,red", Colours("ControlMode", 2));
        Assert.Equal(new[] { "planeSettings0" }, ShownPlanes());
        Then("PlayTimeMode 1");
        Assert.Equal("TMLevel-1", Application.loadedLevelName);
    }
}
