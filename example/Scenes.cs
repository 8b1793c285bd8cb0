// The game's scenes, built in code when they load: the objects, names, tags and inspector links the scripts use.
// Art is left blank: plain materials, textures and sprites with only a name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Builds every scene from code. Each Make creates a GameObject, which adds itself to
/// Engine.objects when constructed, and inspector fields are assigned directly.
/// </summary>
public static class Scenes
{
    /// <summary>
    /// There are 28 names in load order: Menu at 0, TMLevel-1 to 12 at 1 to 12, CMLevel-1 to 12 at
    /// 13 to 24, and EMLevel-1 to 3 at 25 to 27.
    /// </summary>
    public static readonly List<string> names = new[] { "Menu" }
        .Concat(Enumerable.Range(1, 12).Select(n => "TMLevel-" + n))
        .Concat(Enumerable.Range(1, 12).Select(n => "CMLevel-" + n))
        .Concat(Enumerable.Range(1, 3).Select(n => "EMLevel-" + n)).ToList();

    // Assets outlive a scene: the three planes' materials and the four sky cubemaps.
    public static Material[] materials;
    public static Texture[] cubemaps;

    public static void CreateAssets()
    {
        // These are made once per run, so the menu and every level share the same three Material
        // objects. Index i belongs to plane i, both in the menu's planeSettings and in the level's
        // plane prefabs.
        materials = Enumerable.Range(0, 3).Select(i => new Material { name = "Plane" + i }).ToArray();
        cubemaps = Enumerable.Range(0, 4).Select(i => new Texture { name = "Sky" + i }).ToArray();
    }

    public static void Build(string scene)
    {
        // Any name other than Menu builds a level, and Level picks the game mode from the name's
        // prefix.
        if (scene == "Menu") Menu();
        else Level(scene);
    }

    /// <summary>
    /// The RectTransform is added before SetParent because adding a Transform subtype replaces the
    /// object's Transform with a new, unparented one, so adding it later would drop the parent
    /// link. Coordinates are set after parenting, so they are relative to the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, float x = 0, float y = 0, float z = 0, bool rect = false)
    {
        var go = new GameObject(name);
        if (rect) go.AddComponent<RectTransform>();
        go.transform.SetParent(parent);
        go.transform.localPosition = new Vector3(x, y, z);
        return go;
    }

    static T UI<T>(string name, Transform parent = null) where T : Component, new()
    {
        return Make(name, parent, rect: true).AddComponent<T>();
    }

    static Transform Panel(string name, bool active = true, Transform parent = null)
    {
        GameObject panel = Make(name, parent);
        // Host.Show skips an inactive panel together with everything under it.
        panel.SetActive(active);
        return panel.transform;
    }

    static Collider Box(string name, string tag, bool trigger, Vector3 at, Vector3 size)
    {
        // Boxes are always roots. The tag set through the collider lands on its GameObject, and
        // isTrigger decides whether Host.Meet sends trigger or collision messages.
        Collider box = Make(name, null, at.x, at.y, at.z).AddComponent<Collider>();
        box.tag = tag;
        box.isTrigger = trigger;
        box.size = size;
        return box;
    }

    static void Menu()
    {
        // All menu scripts live on one root named Menu. Host.Call tries MainMenu before any other
        // script.
        GameObject holder = Make("Menu");
        holder.AddComponent<AudioSource>();
        MainMenu menu = holder.AddComponent<MainMenu>();
        menu.Materials = materials;
        menu.Cubemaps = cubemaps;
        menu.packageName = "com.solneza.airhero";
        menu.publisherName = "Solneza";
        // All seven panels are active roots, and freeLevel and lockLevel are sprites that carry
        // only a name.
        var panels = menu.GamePanels = new MainMenu.Panels
        {
            MainMenu = Panel("MainMenu"), Options = Panel("Options"), LevelsTimeMode = Panel("LevelsTimeMode"),
            LevelsCollectMode = Panel("LevelsCollectMode"), LevelsExploreMode = Panel("LevelsExploreMode"),
            PlayerChooser = Panel("PlayerChooser"), Loading = Panel("Loading"),
            freeLevel = new Sprite { name = "freeLevel" }, lockLevel = new Sprite { name = "lockLevel" }
        };
        // This makes twelve buttons named TMlevelsButton0 to TMlevelsButton11 under
        // LevelsTimeMode. Item3 holds the stars in order, Star1 to Star3.
        panels.TMlevelsButton = Enumerable.Range(0, 12).Select(i => LevelButton("TMlevelsButton", i, panels.LevelsTimeMode))
            .Select(b => new MainMenu.TMlevelsButton { levelButton = b.Item1, levelText = b.Item2, Star1 = b.Item3[0], Star2 = b.Item3[1], Star3 = b.Item3[2] }).ToArray();
        panels.CMlevelsButton = Enumerable.Range(0, 12).Select(i => LevelButton("CMlevelsButton", i, panels.LevelsCollectMode))
            .Select(b => new MainMenu.CMlevelsButton { levelButton = b.Item1, levelText = b.Item2, Star1 = b.Item3[0], Star2 = b.Item3[1], Star3 = b.Item3[2] }).ToArray();
        // Three quality images, three mode images and two control-mode images go under Options,
        // numbered from 0 in their names.
        menu.QualityButtons = Enumerable.Range(0, 3).Select(i => UI<Image>("QualityButtons" + i, panels.Options)).ToArray();
        menu.ModeButtons = Enumerable.Range(0, 3).Select(i => UI<Image>("ModeButtons" + i, panels.Options)).ToArray();
        menu.ControlMode = Enumerable.Range(0, 2).Select(i => UI<Image>("ControlMode" + i, panels.Options).gameObject).ToArray();
        menu.audioToggle = UI<Toggle>("audioToggle", panels.Options);
        menu.musicToggle = UI<Toggle>("musicToggle", panels.Options);
        UI<Toggle>("steeringToggle", panels.Options);
        // None of these colours is a named colour, so Host.Show prints them as RGBA numbers.
        var backgrounds = new[] { ("BGSky", new Color(0.4f, 0.7f, 1)), ("BGSunset", new Color(1, 0.5f, 0.2f)), ("BGNight", new Color(0.1f, 0.1f, 0.3f)) };
        foreach (var background in backgrounds) UI<Image>(background.Item1, panels.Options).color = background.Item2;
        menu.planeRoot = Make("planeRoot").transform;
        // Each menu plane is a child of planeRoot with a Renderer using material i, so Show prints
        // that material's colour on its line.
        menu.planeSettings = Enumerable.Range(0, 3).Select(i =>
        {
            GameObject plane = Make("planeSettings" + i, menu.planeRoot);
            plane.AddComponent<Renderer>().material = materials[i];
            return new MainMenu.planeSetting { Plane = plane.transform, PlaneMat = materials[i] };
        }).ToArray();
        menu.ground = Make("ground", null, 0, -1, 0).transform;
        menu.ground.gameObject.AddComponent<Renderer>().material = new Material { name = "Ground" };
    }

    // A level's button: its Image, its number's Text and three star Images, under it.
    static (Image, Text, Image[]) LevelButton(string name, int index, Transform panel)
    {
        Image button = UI<Image>(name + index, panel);
        Text number = UI<Text>("levelText", button.transform);
        // The name counts from 0 and the text counts from 1, so button 0 shows "1" and button 11
        // shows "12".
        number.text = (index + 1).ToString();
        Image[] stars = Enumerable.Range(1, 3).Select(n => UI<Image>("Star" + n, button.transform)).ToArray();
        // Stars start black, which Show prints as black, on paths such as
        // LevelsTimeMode/TMlevelsButton0/Star1.
        foreach (Image star in stars) star.color = Color.black;
        return (button, number, stars);
    }

    static void Level(string scene)
    {
        // The main camera at (0, 3, -6) carries GameUI, so in a level Host.Call finds GameUI's
        // handlers on this object first.
        GameObject main = Make("MainCamera", null, 0, 3, -6);
        main.AddComponent<Camera>();
        main.AddComponent<AudioSource>();
        GameUI ui = main.AddComponent<GameUI>();
        main.AddComponent<AirPlaneCamera>();
        // The prefix decides the mode: TMLevel-3 gives TimeMode, CMLevel-1 gives CollectMode, and
        // any other name, such as EMLevel-2, gives ExploreMode.
        ui.gameMode = scene.StartsWith("TM") ? GameMode.TimeMode : scene.StartsWith("CM") ? GameMode.CollectMode : GameMode.ExploreMode;
        ui.Materials = materials;
        ui.Cubemaps = cubemaps;
        // Select passes each index from 0 to 2 to Plane, so prefab i uses material i.
        ui.Planes = Enumerable.Range(0, 3).Select(Plane).ToArray();
        ui.Music = Make("Music").AddComponent<AudioSource>();

        ui.currentLevelText = UI<Text>("currentLevelText");
        ui.speedtext = UI<Text>("speedtext");
        ui.altitudetext = UI<Text>("altitudetext");
        ui.gameTimeText = UI<Text>("gameTimeText");
        ui.finishTime = UI<Text>("finishTime").gameObject;
        ui.finishTime.AddComponent<AudioSource>().enabled = false;
        ui.finishTime.SetActive(false);
        ui.timeArrow = UI<Image>("timeArrow");
        ui.speedArrow = UI<Image>("speedArrow");
        ui.AltEzerArrow = UI<Image>("AltEzerArrow");
        ui.AltSzazArrow = UI<Image>("AltSzazArrow");
        ui.Horizontalline = UI<Image>("Horizontalline");
        ui.PuaseButton = UI<Button>("PuaseButton");

        // puasedPanel, lostPanel and FinishPanel start inactive, and the other three start active.
        var panels = ui.gamePanels = new GameUI.GamePanels
        {
            controlButtons = Panel("controlButtons"), puasedPanel = Panel("puasedPanel", false), lostPanel = Panel("lostPanel", false),
            FinishPanel = Panel("FinishPanel", false), LoadingPanel = Panel("LoadingPanel"), CocpitPanel = Panel("CocpitPanel")
        };
        panels.lostPanel.gameObject.AddComponent<Animation>();
        ui.Joystick = UI<Image>("Joystick", panels.controlButtons).gameObject;
        ui.GasButton = UI<Image>("GasButton", panels.controlButtons).gameObject;
        ui.BrakeButton = UI<Image>("BrakeButton", panels.controlButtons).gameObject;
        ui.audioToggle = UI<Toggle>("audioToggle", panels.puasedPanel);
        ui.musicToggle = UI<Toggle>("musicToggle", panels.puasedPanel);
        ui.star1 = UI<Image>("star1", panels.FinishPanel);
        ui.star2 = UI<Image>("star2", panels.FinishPanel);
        ui.star3 = UI<Image>("star3", panels.FinishPanel);
        foreach (Image star in new[] { ui.star1, ui.star2, ui.star3 }) star.color = Color.black;
        ui.FinalTimeText = UI<Text>("FinalTimeText", panels.FinishPanel);
        ui.BestTimeText = UI<Text>("BestTimeText", panels.FinishPanel);
        // This makes two canvases, each with a child named Cockpit holding an Animator, so the
        // name Cockpit matches two objects.
        foreach (string canvas in new[] { "GameMenuCanvas", "GameMenuCanvasCollect" })
            Make("Cockpit", Make(canvas).transform).AddComponent<Animator>();

        Transform radar = Make("radar", rect: true).transform;
        // The three radar prefabs are roots made through Prefab, and only radarPanel is a child of
        // radar.
        ui.radarSetting = new GameUI.RadarSetting
        {
            radar = radar, radarPanel = UI<Image>("radarPanel", radar),
            TargetPerfab = Prefab(UI<Image>("TargetPerfab")), StarPerfab = Prefab(UI<Image>("StarPerfab")), DiamondPerfab = Prefab(UI<Image>("DiamondPerfab"))
        };
        // The time-mode star thresholds 3, 2, 1 and 0 are set for every level, whatever its mode.
        ui.timeModeSetting = new GameUI.TimeModeSetting { scoreTargetsPassed = new GameUI.StarTargets { Star3 = 3, Star2 = 2, Star1 = 1, NoStar = 0 } };
        // maxStar 3 and maxDiamond 2 match the three Star and two Diamond boxes that the
        // collect-mode branch builds.
        ui.collectModeSetting = new GameUI.CollectModeSetting { maxStar = 3, maxDiamond = 2, scoreTime = new GameUI.StarTime() };
        if (ui.gameMode == GameMode.TimeMode)
        {
            ui.timeModeSetting.TargetsText = UI<Text>("TargetsText");
            // These are three trigger targets tagged Target. n = 1 sits at (0, 20, 250), n = 2 at
            // (0, 40, 500), and n = 3 at (200, 60, 900), shifted 200 sideways and 150 further.
            foreach (int n in Enumerable.Range(1, 3)) Box("Target" + n, "Target", true, new Vector3(n == 3 ? 200 : 0, 20 * n, 250 * n + (n == 3 ? 150 : 0)), new Vector3(40, 40, 5)).gameObject.AddComponent<TriggerTarget>();
        }
        else if (ui.gameMode == GameMode.CollectMode)
        {
            ui.collectModeSetting.starText = UI<Text>("starText");
            ui.collectModeSetting.diamondText = UI<Text>("diamondText");
            // n = 1 to 3 make Stars and n = 4 and 5 make Diamonds. x is -40 for odd n and 40 for
            // even n, so Star 1 is at (-40, 10, 100) and Diamond 2 (n = 5) is at (-40, 50, 500).
            foreach (int n in Enumerable.Range(1, 5))
                Box(n <= 3 ? "Star" : "Diamond", "Target", true, new Vector3(n % 2 == 0 ? 40 : -40, 10 * n, 100 * n), new Vector3(10, 10, 10)).gameObject.AddComponent<TriggerTarget>();
        }

        GameObject position = Make("position", null, 0, 1, 0);
        position.tag = "position";
        // The runway and LostCollider are the only solid boxes, so Meet can send them only
        // OnCollisionEnter, and "leave" does nothing for them. The runway spans z from -50 to 350.
        Box("runway", "Untagged", false, new Vector3(0, -0.4f, 150), new Vector3(40, 1, 400));
        // finishArea covers z from 1050 to 1350, beyond every target and collectible built above.
        Box("finishArea", "Finish", true, new Vector3(0, 0, 1200), new Vector3(60, 40, 300));
        // GroundTrigger spans the same z range as the runway, and StartTrigger is a thin gate at z
        // = 20.
        Box("GroundTrigger", "GroundTrigger", true, new Vector3(0, 0, 150), new Vector3(60, 40, 400));
        Box("StartTrigger", "StartTrigger", true, new Vector3(0, 0, 20), new Vector3(40, 40, 2));
        Box("LostCollider", "LostCollider", false, new Vector3(400, 50, 700), new Vector3(100, 100, 100));
        // View n sits at (30n, 10n, 150n), so View2 is at (60, 20, 300).
        foreach (int n in Enumerable.Range(1, 4)) Make("View" + n, null, 30 * n, 10 * n, 150 * n);

        Transform path = Make("path").transform;
        // The waypoints are named 1, 2 and 3 under path, at (0, 100, 100), (100, 100, 100) and
        // (100, 100, 0).
        foreach (int n in Enumerable.Range(1, 3)) Make(n.ToString(), path, n == 1 ? 0 : 100, 100, n == 3 ? 0 : 100);
        // The npc starts at (0, 100, 0), level with the waypoints.
        AirplaneAI npc = Make("npc", null, 0, 100, 0).AddComponent<AirplaneAI>();
        npc.path = path;
        npc.forwardspeed = 30;
        npc.rotatespeed = 2;
    }

    /// <summary>
    /// This returns the same component, so a prefab can be made inline inside an initialiser.
    /// </summary>
    static T Prefab<T>(T part) where T : Component
    {
        Engine.KeepOut(part.gameObject);
        return part;
    }

    // A plane prefab, kept out of the scene until GameUI instantiates it.
    static GameObject Plane(int index)
    {
        GameObject plane = Make("Planes" + index);
        // This is the Player tag that Host.Meet and TriggerTarget check for.
        plane.tag = "Player";
        Rigidbody body = plane.AddComponent<Rigidbody>();
        body.mass = 0.1f;
        plane.AddComponent<Collider>().size = new Vector3(2, 1, 4);
        AudioSource engine = plane.AddComponent<AudioSource>(), warning = plane.AddComponent<AudioSource>();
        engine.loop = warning.loop = engine.isPlaying = warning.isPlaying = true;
        AirPlaneControl control = plane.AddComponent<AirPlaneControl>();
        plane.AddComponent<HControll>();
        BodyTrigger trigger = plane.AddComponent<BodyTrigger>();
        // nukePrefab is a separate root, not under the plane, so Instantiate's remapping leaves
        // every clone pointing at this same nuke prefab.
        trigger.nukePrefab = Prefab(Make("nukePrefab").transform).gameObject;
        trigger.lostSound = new AudioClip { name = "lostSound" };
        // body, pivotBody, Wheels, the wheels and the trails all lie inside the plane's tree. An
        // instantiated plane's AirPlaneControl is therefore remapped to the clone's own parts,
        // while the material stays the shared object.
        control.body = body;
        control.pivotBody = Make("pivotBody", plane.transform).transform;
        control.pivotBody.gameObject.AddComponent<Animator>();
        control.pivotBody.gameObject.AddComponent<Renderer>().material = materials[index];
        control.Wheels = Make("Wheels", plane.transform).transform;
        control.InWheelPos = new Vector3(0, 0.5f, 0);
        control.wheel_front_left = Wheel("wheel_front_left", plane.transform, -1);
        control.wheel_front_right = Wheel("wheel_front_right", plane.transform, 1);
        control.trail1 = Make("trail1", plane.transform);
        control.trail2 = Make("trail2", plane.transform);
        return Prefab(plane.transform).gameObject;
    }

    static Rigidbody Wheel(string name, Transform plane, float x)
    {
        // Relative to the plane, a wheel sits at x = -1 or 1, 0.8 below and 1 forward, with its
        // own 0.4 cube collider and rigidbody.
        GameObject wheel = Make(name, plane, x, -0.8f, 1);
        wheel.AddComponent<Collider>().size = new Vector3(0.4f, 0.4f, 0.4f);
        return wheel.AddComponent<Rigidbody>();
    }
}
