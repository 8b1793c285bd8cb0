using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using static Game;

public class LevelTests
{
    static GameUI UI { get { return Part<GameUI>("MainCamera"); } }
    static AirPlaneControl Control { get { return Plane.GetComponent<AirPlaneControl>(); } }
    static float Speed { get { return Plane.rigidbody.velocity.magnitude; } }
    static string Text(string name) { return Part<Text>(name).text; }
    static bool Shown(string name) { return Part<Transform>(name).gameObject.activeInHierarchy; }
    static Image[] Marks { get { return GameObject.Find("radar").transform.Cast<Transform>().Skip(1).Select(mark => mark.GetComponent<Image>()).ToArray(); } }

    // From the start of a time level: let go, speed up along the runway and pull back into the air.
    static void TakeOff()
    {
        Play("PlayTimeMode 1", "Gas 1", "wait 450", "JoystickControl 0 -1", "wait 100");
    }

    [Fact]
    public void LevelStartsWithThePlaneControlsTogglesAndRadarMarks()
    {
        Play("RightControlSelect", "DisableMusicButton musicToggle", "NextPlane", "NextPlane", "PlayCollectMode 1");
        Assert.Equal("Planes2(Clone)", Plane.name);
        Assert.Equal(GameObject.Find("position").transform.position, Plane.transform.position);
        Assert.Equal("LEVEL 1", Text("currentLevelText"));
        Assert.Equal(new Vector2(-125, 100), Part<RectTransform>("Joystick").anchoredPosition);
        Assert.Equal(new Vector2(60, 80), Part<RectTransform>("GasButton").anchoredPosition);
        Assert.True(Part<Toggle>("audioToggle").isOn);
        Assert.False(Part<Toggle>("musicToggle").isOn);
        Assert.True(UI.Music.mute);
        Assert.Equal(5, Part<Transform>("radar").childCount - 1);
        Then("MenuLevel", "LeftControlSelect", "PlayExploreMode 1");
        Assert.Equal(new Vector2(125, 100), Part<RectTransform>("Joystick").anchoredPosition);
        Assert.Equal(new Vector2(1, 0.5f), Part<RectTransform>("BrakeButton").anchorMin);
        Assert.Equal(0, Part<Transform>("radar").childCount - 1);
    }

    [Fact]
    public void GasBrakeAndSteeringMoveThePlaneOnTheGround()
    {
        Play("PlayTimeMode 1", "wait 40");
        Assert.Equal(0, Speed);
        Then("Gas 1");
        Then("wait 200");
        Assert.True(Speed > 5 && Plane.transform.position.z > 10 && Control.onGround);
        Assert.True(Control.trail1.activeSelf && Control.trail2.activeSelf);
        float fast = Speed;
        Then("Gas 0", "Brake true", "wait 100");
        Assert.True(Speed < fast / 2);
        Assert.False(Control.trail1.activeSelf || Control.trail2.activeSelf);
        Then("Brake false", "Gas 1", "JoystickControl -1 0", "wait 100");
        Assert.InRange(Plane.transform.eulerAngles.y, 180, 355);
        Then("JoystickControl 1 0", "wait 200");
        Assert.InRange(Plane.transform.eulerAngles.y, 5, 180);
    }

    [Fact]
    public void PullingBackAboveTakeOffSpeedLiftsThePlaneAndTheGearGoesIn()
    {
        Play("PlayTimeMode 1", "Gas 1", "wait 100", "JoystickControl 0 -1", "wait 50");
        Assert.True(Control.onGround);
        Assert.Equal(Vector3.zero, Control.Wheels.localPosition);
        Then("JoystickControl 0 0", "wait 300", "JoystickControl 0 -1", "wait 100");
        Assert.False(Control.onGround);
        Assert.True(Plane.transform.position.y > 10);
        Assert.Equal(Control.InWheelPos, Control.Wheels.localPosition);
        Then("JoystickControl 1 0", "wait 20");
        Assert.InRange(Plane.transform.eulerAngles.z, 180, 359);
        float yaw = Plane.transform.eulerAngles.y;
        Then("wait 20");
        Assert.True(Plane.transform.eulerAngles.y > yaw);
    }

    [Fact]
    public void TheGearComesOutNearTheFinish()
    {
        TakeOff();
        Then("JoystickControl 0 0", "wait 400");
        Assert.True(Vector3.Distance(Plane.transform.position, GameObject.Find("finishArea").transform.position) < 350);
        Assert.Equal(Control.OutWheelPos, Control.Wheels.localPosition);
    }

    [Fact]
    public void HudShowsSpeedAltitudeTimeAndTakeOff()
    {
        Play("PlayTimeMode 1", "Gas 1", "wait 300");
        Assert.Equal(((int)(Speed * 3.6f)).ToString(), Text("speedtext"));
        Assert.Equal("1 m", Text("altitudetext"));
        Assert.Equal("114", Text("gameTimeText"));
        Assert.NotEqual(Quaternion.identity.eulerAngles, UI.speedArrow.rectTransform.rotation.eulerAngles);
        Assert.False(UI.finishTime.activeSelf);
        Then("wait 150");
        Assert.True(UI.finishTime.activeSelf);
        Assert.Equal("Take off", Text("finishTime"));
        Then("JoystickControl 0 -1", "wait 100");
        Assert.Equal((int)Plane.transform.position.y + " m", Text("altitudetext"));
        Assert.NotEqual(0, UI.AltSzazArrow.rectTransform.rotation.eulerAngles.z);
        Assert.NotEqual(0, UI.Horizontalline.rectTransform.anchoredPosition.y);
    }

    [Fact]
    public void RadarMarksTargetsByStateAndCountsCollectedOnes()
    {
        Play("PlayTimeMode 1", "wait 1");
        Assert.Equal("red,red,yellow", string.Join(",", Marks.Select(mark => mark.color)));
        Then("enter Target1", "wait 1");
        Assert.Equal(Color.green, Marks[0].color);
        Then("MenuLevel", "PlayCollectMode 1", "enter Star 2", "enter Star 2", "wait 2");
        Assert.Equal("1/3", Text("starText"));
        Assert.Equal("True,False,True,True,True", string.Join(",", Marks.Select(mark => mark.enabled)));
    }

    [Fact]
    public void TimeModeScoresPassedTargetsAfterLandingInTheFinish()
    {
        Play("PlayTimeMode 1", "enter Target2", "enter Target2", "wait 1");
        Assert.Equal("1/3", Text("TargetsText"));
        Then("Gas 1", "wait 300", "enter finishArea", "wait 250");
        Assert.False(Shown("FinishPanel"));
        Then("Gas 0", "wait 300");
        Assert.True(Shown("FinishPanel"));
        Assert.Equal("Score: 1", Text("FinalTimeText"));
        Assert.Equal("white,black,black", string.Join(",", UI.star1.color, UI.star2.color, UI.star3.color));
        Assert.Equal(new[] { 1, 1, 1 }, new[] { "TMBestScore1", "TMLevelStar0", "currentTMLevel" }.Select(key => PlayerPrefs.GetInt(key)));
        Assert.Equal(0, Time.timeScale);
        Then("MenuLevel", "PlayTimeMode 2");
        Assert.Equal("TMLevel-2", Application.loadedLevelName);
    }

    [Fact]
    public void CollectModeEndsWhenAllStarsAndDiamondsAreCollected()
    {
        Play("PlayCollectMode 1", "enter Star 1", "enter Star 2", "enter Diamond 1", "wait 2");
        Assert.Equal("2/3", Text("starText"));
        Assert.Equal("1/2", Text("diamondText"));
        Assert.False(Shown("FinishPanel"));
        Then("enter Star 3", "enter Diamond 2", "wait 3");
        Assert.True(Shown("FinishPanel"));
        Assert.Equal("Time: " + UI.gameTime.ToString("F1"), Text("FinalTimeText"));
        Assert.Equal(UI.gameTime, PlayerPrefs.GetFloat("CMBestTime1"));
        Assert.Equal(new[] { 3, 1 }, new[] { "CMLevelStar0", "currentCMLevel" }.Select(key => PlayerPrefs.GetInt(key)));
    }

    [Fact]
    public void CrashingShowsTheNukeAndTheLostPanel()
    {
        Play("PlayTimeMode 1", "wait 5");
        GameObject plane = Plane;
        Then("enter LostCollider", "wait 1");
        Assert.NotNull(GameObject.Find("nukePrefab(Clone)"));
        Assert.Same(plane.GetComponent<BodyTrigger>().lostSound, plane.audio.clip);
        Assert.True(plane.audio.isPlaying);
        Assert.False(plane.activeSelf);
        Assert.True(Shown("lostPanel"));
        Assert.Equal("lostpanel", Part<Animation>("lostPanel").playing);
        Vector3 view = GameObject.Find("View4").transform.position;
        Assert.Equal(new Vector3(view.x, 50, view.z), GameObject.Find("MainCamera").transform.position);
    }

    [Fact]
    public void TheCountdownShowsAndTheLevelIsLostWhenTimeRunsOut()
    {
        Play("PlayTimeMode 1", "wait 5560");
        Assert.True(UI.finishTime.activeSelf);
        Assert.Equal("9", Text("finishTime"));
        Assert.False(Shown("lostPanel"));
        Then("wait 450");
        Assert.True(Shown("lostPanel"));
        Assert.Equal("lostpaneltime", Part<Animation>("lostPanel").playing);
        Assert.Null(Plane);
    }

    [Fact]
    public void PauseStopsTimeAndResumeGoesOn()
    {
        Play("PlayTimeMode 1");
        float time = UI.gameTime;
        Then("PuasedLevel", "wait 50");
        Assert.Equal(0, Time.timeScale);
        Assert.Equal(time, UI.gameTime);
        Assert.False(Plane.audio.enabled);
        Assert.True(Shown("puasedPanel") && !Shown("controlButtons") && !Shown("PuaseButton"));
        Then("ResumeLevel", "wait 50");
        Assert.Equal(time - 1, UI.gameTime, 2);
        Assert.True(Plane.audio.enabled);
        Assert.True(!Shown("puasedPanel") && Shown("controlButtons") && Shown("PuaseButton"));
        Then("pause");
        Assert.Equal(0, Time.timeScale);
        Then("unpause");
        Assert.Equal(1, Time.timeScale);
    }

    [Fact]
    public void RestartMenuAndNextLoadTheirLevels()
    {
        Play("PlayTimeMode 1", "wait 50", "RestLevel");
        Assert.Equal("TMLevel-1", Application.loadedLevelName);
        Assert.Equal("120", Text("gameTimeText"));
        Then("NextLevel");
        Assert.Equal("TMLevel-2", Application.loadedLevelName);
        Assert.Same(Scenes.cubemaps[1], Scenes.materials[0].GetTexture("_Cube"));
        Then("MenuLevel");
        Assert.Equal("Menu", Application.loadedLevelName);
        PlayerPrefs.SetInt("currentCMLevel", 11);
        Then("PlayTimeMode 1", "MenuLevel", "PlayCollectMode 12", "NextLevel");
        Assert.Equal("Menu", Application.loadedLevelName);
    }

    [Fact]
    public void CockpitButtonsSwitchTheCockpitAnimator()
    {
        Play("PlayTimeMode 1", "CockpitUpDown");
        Assert.True(GameObject.Find("GameMenuCanvas/Cockpit").GetComponent<Animator>().GetBool("iscockpit"));
        Then("CockpitUpDown", "CockpitUpDownCollect");
        Assert.False(GameObject.Find("GameMenuCanvas/Cockpit").GetComponent<Animator>().GetBool("iscockpit"));
        Assert.True(GameObject.Find("GameMenuCanvasCollect/Cockpit").GetComponent<Animator>().GetBool("iscockpit"));
    }

    [Fact]
    public void CameraFollowsThePlaneAndSwitchesViews()
    {
        TakeOff();
        Transform camera = GameObject.Find("MainCamera").transform;
        Assert.InRange(Vector3.Distance(camera.position, Plane.transform.position), 3, 8);
        Assert.True(camera.position.z < Plane.transform.position.z);
        Assert.Equal(Mathf.Clamp(Speed / 10 + 60, 60, 90), camera.camera.fieldOfView, 0);
        Assert.True(camera.camera.fieldOfView > 60);
        foreach (string view in new[] { "View2", "View3" })
        {
            Then("SwitchCamera", "wait 1");
            Assert.Equal(GameObject.Find(view).transform.position, camera.position);
            Assert.Equal(60, camera.camera.fieldOfView);
        }
        Then("SwitchCamera", "wait 1");
        Assert.InRange(Vector3.Distance(camera.position, Plane.transform.position), 3, 8);
    }

    [Fact]
    public void LandingWarningSoundsLowOutsideTheLandingArea()
    {
        Play("PlayTimeMode 1", "wait 1");
        AudioSource warning = Plane.GetComponents<AudioSource>()[1];
        Assert.Equal(1, warning.volume);
        Then("enter GroundTrigger", "wait 1");
        Assert.Equal(0, warning.volume);
        Then("leave GroundTrigger", "wait 1");
        Assert.Equal(1, warning.volume);
        Then("Gas 1", "wait 450", "JoystickControl 0 -1", "wait 100");
        Assert.True(Plane.transform.position.y > 20);
        Assert.Equal(0, warning.volume);
    }

    [Fact]
    public void NpcFliesItsPathInTurn()
    {
        Play("PlayTimeMode 1");
        Transform npc = GameObject.Find("npc").transform, path = GameObject.Find("path").transform;
        string visited = "";
        for (int frame = 0; frame < 1500; frame++)
        {
            Then("wait 1");
            Transform near = path.Cast<Transform>().FirstOrDefault(point => Vector3.Distance(point.position, npc.position) < 10);
            if (near != null && !visited.EndsWith(near.name)) visited += near.name;
        }
        Assert.StartsWith("1231", visited);
    }

    [Fact]
    public void LevelSoundAndMusicTurnOffAndOn()
    {
        Play("PlayTimeMode 1", "DisableAudioButton audioToggle", "DisableMusicButton musicToggle");
        Assert.Equal(0, AudioListener.volume);
        Assert.True(UI.Music.mute);
        Assert.Equal(1, PlayerPrefs.GetInt("AudioActive") & PlayerPrefs.GetInt("MusicActive"));
        Then("DisableAudioButton audioToggle", "DisableMusicButton musicToggle");
        Assert.Equal(1, AudioListener.volume);
        Assert.False(UI.Music.mute);
    }
}
