// Stands in for the engine's player/host: the scene files and prefabs of the game's build, i.e.
// the build list and, for each scene, the plainest set-up of the objects the scripts look up
// (names, components, inspector values the code implies), plus the prefabs Resources.Load asks
// for. Art is missing: textures are blank placeholders named after what they show, every
// animation clip lasts one second, and so does every sound, a silent placeholder.
using UnityEngine;

public static class Scenes
{
    /// <summary>Build list, by index.</summary>
    public static readonly string[] BuildList =
        { "Start", "MainMenu", "ChooseMenu", "Setting", "Fighting", "Training" };

    /// <summary>
    /// The AnimName of every action GlobalSetting.Awake builds (read from GlobalSetting.cs): each
    /// fighter and alpha copy carries a clip of that name. Prefabs are registered before the game
    /// has run GlobalSetting.Init, so the list is static.
    /// </summary>
    public static readonly string[] FighterClips =
    {
        "FistPosition", "TopParryPosition", "LowerParryPosition", "Drunk", "Pant",
        "HoldPosition", "WasHoldPosition", "HitDeckAPosition", "HitDeckBPosition", "WinPosition",
        "Standby", "RightJab", "LeftJab", "RightUppercut", "LeftUppercut", "RightHook", "LeftHook",
        "UniqueSkill", "EnterGround", "OutGround", "GameOver", "TopParry", "LowerParry",
        "SmallParruward", "ParryBackward", "ParryStoop", "RightDrawAway", "LeftDrawAway",
        "Provoke", "Hold", "WasHold", "Backward", "RightTurnHead", "LeftTurnHead", "Stoop",
        "HitDeckA", "HitDeckB", "GetUpA", "GetUpB",
    };

    /// <summary>The clips of the Fighting scene's orbit camera (MainProcess.StartCamera).</summary>
    public static readonly string[] CameraClips = { "CamAround1", "Camera  Out", "CamWin1P", "CamWin2P" };

    /// <summary>Length of every placeholder clip, in seconds.</summary>
    public const float ClipLength = 1f;

    public static void Register()
    {
        Host.AddScene("Start", BuildStart);
        Host.AddScene("MainMenu", BuildMainMenu);
        Host.AddScene("ChooseMenu", BuildChooseMenu);
        Host.AddScene("Setting", BuildSetting);
        Host.AddScene("Fighting", BuildFighting);
        Host.AddScene("Training", BuildTraining);

        Host.AddPrefab("Place/MatchPlace", () => new GameObject("MatchPlace"));
        Host.AddPrefab("_FullVersion/Place/OutDoor", () => new GameObject("OutDoor"));
        Host.AddPrefab("_FullVersion/Place/DiXiaQuanJi", () => new GameObject("DiXiaQuanJi"));

        AddFighterPrefabs("Player/", "Rocky");
        AddFighterPrefabs("_FullVersion/Player/", "Tyson");
        AddFighterPrefabs("_FullVersion/Player/", "Ali");

        // Art the scripts load without asking for a texture type: blank placeholders too.
        Art("Photos/shakeit");
        Art("training/ActionBlack");
        for (int i = 0; i < 9; i++) Art("training/Content" + i);
        for (int d = 1; d <= 2; d++)
            for (int j = 0; j < 9; j++)
                for (int k = 1; k <= 5; k++) Art("training/device" + d + "/Action" + j + "-" + k);

        // The music and effects SoundProcess loads (actions' sounds with "@" as each character's
        // name): silent placeholder clips.
        foreach (string music in new[] { "menu", "sel_character", "fighting", "OutDoor", "env_cheer" }) Sound("Music/" + music);
        foreach (string effect in Effects) Sound("sound/" + effect);
        foreach (string character in new[] { "Traner", "rocky", "tyson", "ali" })
            foreach (string suffix in new[] { "", "_provoke", "_deckA", "_deckB", "_getup" }) Sound("sound/" + character + suffix);
        for (int i = 1; i <= 9; i++) Sound("sound/count_" + i);
        for (int i = 1; i < MainProcess.MaxGameRound; i++) Sound("sound/round_" + i);
    }

    /// <summary>The effects SoundProcess plays besides the counts, round calls and characters' own.</summary>
    public static readonly string[] Effects =
    {
        "game_opening", "finalround", "fight", "round_start", "ko", "Win", "MenuMove", "MenuConform",
        "MenuBack", "status_pant", "status_deck", "HitDeck", "light_punch", "heavy_punch", "heavy_woo",
    };

    static void Sound(string path)
    {
        Host.AddAsset(path, new AudioClip { name = path, length = ClipLength });
    }

    static void Art(string path)
    {
        Host.AddAsset(path, Tex(path));
    }

    static void AddFighterPrefabs(string folder, string name)
    {
        Host.AddPrefab(folder + name, () => BuildFighter(name));
        Host.AddPrefab(folder + name + "Alpha", () => BuildAlpha(name + "Alpha"));
        Host.AddPrefab(folder + name + "Alpha2", () => BuildAlpha(name + "Alpha2"));
    }

    // ------------------------------------------------------------------ scenes

    /// <summary>0 Start: the intro, which goes on to the main menu after its wait or on Escape.</summary>
    static void BuildStart()
    {
        GameObject intro = Obj("Intro", 0, 0, 0);
        intro.AddComponent<InMainSence>();
    }

    /// <summary>
    /// 1 MainMenu: the two cameras at (0,0,-10) looking along +z, and a column of six buttons at
    /// z 0, rows 0..5 from the top (MainMenuProcess's "m&lt;row&gt;,0").
    /// </summary>
    static void BuildMainMenu()
    {
        GameObject mainCamera = Obj("Main Camera", 0, 0, -10);
        mainCamera.tag = "MainCamera";
        Camera c = mainCamera.AddComponent<Camera>();
        c.depth = 0;
        mainCamera.AddComponent<MainMenuProcess>();

        GameObject cam = Obj("Camera", 0, 0, -10);
        Camera c2 = cam.AddComponent<Camera>();
        c2.depth = -1;

        Mode(Button("BTSingle", 0, 3.75f, 4, 1), 1, "ChooseMenu");
        Mode(Button("BTVersua", 0, 2.25f, 4, 1), 2, "ChooseMenu");
        Mode(Button("BTTraining", 0, 0.75f, 4, 1), 3, "Training");
        Mode(Button("BTSetting", 0, -0.75f, 4, 1), 0, "Setting");
        Mode(Button("BTExit", 0, -2.25f, 4, 1), 0, "exit");
        Mode(Button("BTGetFullVer", 0, -3.75f, 4, 1), 0, "FullVer");

        OffLine();
    }

    /// <summary>
    /// 2 ChooseMenu: the camera at (0,0,-10); 1P on the left, 2P on the right, the place in the
    /// middle, the levels below and Next/Back at the bottom. Rows of MenuProcess: 0 1P arrows,
    /// 1 2P arrows, 2 place arrows, 3 levels, 4 Next/Back.
    /// </summary>
    static void BuildChooseMenu()
    {
        GameObject mp = new GameObject("MenuProcess");
        mp.AddComponent<MenuProcess>();

        GameObject cam = Obj("Camera", 0, 0, -10);
        cam.AddComponent<Camera>();

        // pictures, names, stars and the three character slots of each side
        Picture("P1", -4.5f, 2.5f, 2, 2);
        Picture("P2", 4.5f, 2.5f, 2, 2);
        Picture("P1Name", -4.5f, 1.1f, 2, 0.5f);
        Picture("P2Name", 4.5f, 1.1f, 2, 0.5f);
        Picture("P1ATT", -5.5f, 0.4f, 0.8f, 0.4f);
        Picture("P1DEF", -4.5f, 0.4f, 0.8f, 0.4f);
        Picture("P1SPD", -3.5f, 0.4f, 0.8f, 0.4f);
        Picture("P2ATT", 3.5f, 0.4f, 0.8f, 0.4f);
        Picture("P2DEF", 4.5f, 0.4f, 0.8f, 0.4f);
        Picture("P2SPD", 5.5f, 0.4f, 0.8f, 0.4f);
        Picture("P1S1", -5.5f, -0.4f, 0.8f, 0.8f);
        Picture("P1S2", -4.5f, -0.4f, 0.8f, 0.8f);
        Picture("P1S3", -3.5f, -0.4f, 0.8f, 0.8f);
        Picture("P2S1", 3.5f, -0.4f, 0.8f, 0.8f);
        Picture("P2S2", 4.5f, -0.4f, 0.8f, 0.8f);
        Picture("P2S3", 5.5f, -0.4f, 0.8f, 0.8f);
        Picture("VS", 0, 2.5f, 1.5f, 1);

        // the place: slot 0 shows the chosen place (material 0) and its big picture (material 1)
        GameObject place0 = Picture("GamePlace0", 0, -1.2f, 2, 1.2f);
        place0.renderer.materials = new Material[] { NewMaterial("GamePlace0"), NewMaterial("GamePlace0Big") };
        Picture("GamePlace1", -1.6f, -0.2f, 1, 0.6f);
        Picture("GamePlace2", 1.6f, -0.2f, 1, 0.6f);

        // row 0: 1P arrows
        MenuChoose1P a;
        a = Button("P1LeftArrow", -6.5f, 2.5f, 1, 1).AddComponent<MenuChoose1P>();
        a.NextStep = -1; Textures(a, "P1LeftArrow", out a.texture1, out a.texture2);
        a = Button("P1RightArrow", -2.5f, 2.5f, 1, 1).AddComponent<MenuChoose1P>();
        a.NextStep = 1; Textures(a, "P1RightArrow", out a.texture1, out a.texture2);
        // row 1: 2P arrows
        MenuChoose2P b;
        b = Button("P2LeftArrow", 2.5f, 2.5f, 1, 1).AddComponent<MenuChoose2P>();
        b.NextStep = -1; Textures(b, "P2LeftArrow", out b.texture1, out b.texture2);
        b = Button("P2RightArrow", 6.5f, 2.5f, 1, 1).AddComponent<MenuChoose2P>();
        b.NextStep = 1; Textures(b, "P2RightArrow", out b.texture1, out b.texture2);
        // row 2: place arrows
        MenuChoosePlace p;
        p = Button("PlaceLeftArrow", -1.6f, -1.2f, 1, 1).AddComponent<MenuChoosePlace>();
        p.NextStep = -1; Textures(p, "PlaceLeftArrow", out p.texture1, out p.texture2);
        p = Button("PlaceRightArrow", 1.6f, -1.2f, 1, 1).AddComponent<MenuChoosePlace>();
        p.NextStep = 1; Textures(p, "PlaceRightArrow", out p.texture1, out p.texture2);
        // row 3: levels
        for (int i = 0; i <= 2; i++)
        {
            MenuChooseLevel l = Button("GameLevel" + i, -2.5f + 2.5f * i, -2.6f, 2, 0.8f).AddComponent<MenuChooseLevel>();
            l.GameLevel = i;
            Textures(l, "GameLevel" + i, out l.texture1, out l.texture2);
        }
        // row 4: Next and Back
        Mode(Button("Next", -1.5f, -3.9f, 2, 0.8f), 0, "Fighting");
        Mode(Button("Back", 1.5f, -3.9f, 2, 0.8f), 0, "MainMenu");

        // the loading screen that Next opens and the Fighting scene closes
        GameObject loading = Obj("Loading", 0.5f, 0.5f, 0);
        GUITexture gt = loading.AddComponent<GUITexture>();
        gt.texture = Tex("Loading");
        loading.AddComponent<Loading>();
    }

    /// <summary>
    /// 3 Setting: the camera at (0,0,-10) carries SettingProcess; three slider thumbs on the
    /// track from x -1.06 to 2.1 (SettingProcess puts them at their values) and Back below.
    /// </summary>
    static void BuildSetting()
    {
        GameObject cam = Obj("Camera", 0, 0, -10);
        cam.AddComponent<Camera>();
        cam.AddComponent<SettingProcess>();

        Button("SettingSoundVol", 0.52f, 2.5f, 0.4f, 0.6f);
        Button("SettingMusicVol", 0.52f, 1f, 0.4f, 0.6f);
        Button("SettingResolutionVol", 0.52f, -0.5f, 0.4f, 0.6f);
        Mode(Button("Back", 0.52f, -3f, 2, 0.8f), 5, "MainMenu");
    }

    /// <summary>
    /// 4 Fighting: MainProcess builds the place and both fighters at the markers Player1 and
    /// Player2, which face each other across x 0.
    /// </summary>
    static void BuildFighting()
    {
        GameObject main = new GameObject("MainProcess");
        main.AddComponent<MainProcess>();

        GameObject around = Obj("CameraAround", 0, 2, -6);
        around.AddComponent<Camera>();
        Animation anim = around.AddComponent<Animation>();
        foreach (string clip in CameraClips) AddClip(anim, clip);

        Obj("Camera1", -0.5f, 1.6f, -3).AddComponent<Camera>();
        Obj("Camera2", 0.5f, 1.6f, -3).AddComponent<Camera>();
        Obj("Camera", 0, 2, -8).AddComponent<Camera>();

        Obj("HanDi", 0, 0, 0).AddComponent<ParticleEmitter>();
        Obj("xue", 0, 1.6f, 0).AddComponent<ParticleEmitter>();
        Effect("Dizziness1", -1, 2.1f);
        Effect("Dizziness2", 1, 2.1f);
        RedScreen("RedScreen1");
        RedScreen("RedScreen2");

        Marker("Player1", -1, 90);
        Marker("Player2", 1, -90);

        OffLine();
    }

    /// <summary>
    /// 5 Training: TrainingProcess spawns 1P at the marker Player1; Player2, the training
    /// partner, stands in the scene, built like a fighter prefab.
    /// </summary>
    static void BuildTraining()
    {
        GameObject main = new GameObject("TrainingProcess");
        TrainingProcess tp = main.AddComponent<TrainingProcess>();
        tp.texture1 = Tex("training/Panel");
        tp.texture2 = Tex("training/Panel2");
        tp.DiTiao = Tex("training/DiTiao");
        tp.Texttext = Tex("training/Texttext");
        tp.Red = Tex("training/Red");
        tp.back2 = Tex("training/back2");
        tp.Green = Tex("training/Green");
        tp.Great = Tex("training/Great");
        tp.Mistake = Tex("training/Mistake");

        GameObject around = Obj("CameraAround", 0, 2, -6);
        around.AddComponent<Camera>();
        Animation anim = around.AddComponent<Animation>();
        foreach (string clip in CameraClips) AddClip(anim, clip);
        Obj("Camera1", -0.5f, 1.6f, -3).AddComponent<Camera>();

        Obj("HanDi", 0, 0, 0).AddComponent<ParticleEmitter>();
        Obj("xue", 0, 1.6f, 0).AddComponent<ParticleEmitter>();

        Marker("Player1", -1, 90);
        GameObject partner = BuildFighter("Player2");
        partner.transform.position = new Vector3(1, 0, 0);
        partner.transform.rotation = Quaternion.Euler(0, -90, 0);
    }

    // ------------------------------------------------------------------ prefabs

    /// <summary>
    /// A fighter: PlayerData, an Animation with a clip for every action, a renderer, and the
    /// parts PlayerEvent stands for: L_Arm/Hand and R_Arm/Hand (3 and 4, which
    /// SetPlayerObject also sets), Head (1) and Body (2).
    /// </summary>
    static GameObject BuildFighter(string name)
    {
        GameObject root = new GameObject(name);
        root.AddComponent<PlayerData>();
        Animation anim = root.AddComponent<Animation>();
        foreach (string clip in FighterClips) AddClip(anim, clip);
        AddRenderer(root, name);

        Part(Part(root, "L_Arm", -0.3f, 1.3f, null), "Hand", -0.3f, 1.3f, 3);
        Part(Part(root, "R_Arm", 0.3f, 1.3f, null), "Hand", 0.3f, 1.3f, 4);
        Part(root, "Head", 0, 1.7f, 1);
        Part(root, "Body", 0, 1.1f, 2);
        return root;
    }

    /// <summary>An alpha copy of a fighter: the same clips and a renderer.</summary>
    static GameObject BuildAlpha(string name)
    {
        GameObject root = new GameObject(name);
        Animation anim = root.AddComponent<Animation>();
        foreach (string clip in FighterClips) AddClip(anim, clip);
        AddRenderer(root, name);
        return root;
    }

    static GameObject Part(GameObject parent, string name, float x, float y, int? type)
    {
        GameObject part = new GameObject(name);
        part.transform.parent = parent.transform;
        part.transform.localPosition = new Vector3(x, y, 0);
        if (type.HasValue)
        {
            PlayerEvent e = part.AddComponent<PlayerEvent>();
            e.Type = type.Value;
        }
        return part;
    }

    // ------------------------------------------------------------------ helpers

    static GameObject Obj(string name, float x, float y, float z)
    {
        GameObject go = new GameObject(name);
        go.transform.position = new Vector3(x, y, z);
        return go;
    }

    static Texture2D Tex(string name)
    {
        return new Texture2D(64, 64) { name = name };
    }

    static Material NewMaterial(string textureName)
    {
        Material m = new Material();
        m.mainTexture = Tex(textureName);
        return m;
    }

    static Renderer AddRenderer(GameObject go, string textureName)
    {
        Renderer r = go.AddComponent<Renderer>();
        r.material.mainTexture = Tex(textureName);
        return r;
    }

    /// <summary>A picture: a renderer at z 0 in front of the camera, no collider.</summary>
    static GameObject Picture(string name, float x, float y, float w, float h)
    {
        GameObject go = Obj(name, x, y, 0);
        go.transform.localScale = new Vector3(w, h, 1);
        AddRenderer(go, name);
        return go;
    }

    /// <summary>A button: a picture with a box collider of its size that camera rays can hit.</summary>
    static GameObject Button(string name, float x, float y, float w, float h)
    {
        GameObject go = Picture(name, x, y, w, h);
        BoxCollider box = go.AddComponent<BoxCollider>();
        box.size = new Vector3(w, h, 0.2f);
        return go;
    }

    static MenuChooseMode Mode(GameObject button, int gameMode, string loadSenceName)
    {
        MenuChooseMode m = button.AddComponent<MenuChooseMode>();
        m.GameMode = gameMode;
        m.LoadSenceName = loadSenceName;
        return m;
    }

    /// <summary>The plain and highlighted looks of a chooser button.</summary>
    static void Textures(Component c, string name, out Texture2D plain, out Texture2D lit)
    {
        plain = Tex(name);
        lit = Tex(name + "On");
        c.renderer.material.mainTexture = plain;
    }

    static void AddClip(Animation anim, string name)
    {
        anim.AddClip(new AnimationClip { name = name, length = ClipLength }, name);
    }

    static void Effect(string name, float x, float y)
    {
        GameObject go = Obj(name, x, y, 0);
        AddRenderer(go, name).enabled = false;
    }

    static void RedScreen(string name)
    {
        GameObject go = Obj(name, 0.5f, 0.5f, 0);
        GUITexture gt = go.AddComponent<GUITexture>();
        gt.texture = Tex("RedScreen");
        gt.color = new Color(1, 0, 0, 0.5f);
    }

    static void Marker(string name, float x, float yaw)
    {
        GameObject go = Obj(name, x, 0, 0);
        go.transform.rotation = Quaternion.Euler(0, yaw, 0);
    }

    /// <summary>The notice shown while a station link is down (showOffLineUI).</summary>
    static void OffLine()
    {
        GameObject go = new GameObject("OffLine");
        showOffLineUI ui = go.AddComponent<showOffLineUI>();
        ui.showOffLine_Textures = new Texture[]
        {
            new Texture2D(400, 100) { name = "OffLine1P" },
            new Texture2D(400, 100) { name = "OffLine2P" },
        };
    }
}
