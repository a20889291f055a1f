// The game's scene, built in code: what the Unity editor's scene and prefabs would hold.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;

public static class Scene
{
    /// <summary>
    /// The parent is set with worldPositionStays false, so the new object sits at its parent's
    /// origin. A RectTransform is added first when the parent has one or the name is Canvas, so
    /// each UI object below the Canvas gets one in turn.
    /// </summary>
    static GameObject Make(string name, Transform parent = null, bool active = true, string tag = null)
    {
        var go = new GameObject(name);
        if (parent is RectTransform || name == "Canvas") go.AddComponent<RectTransform>();
        go.transform.SetParent(parent, false);
        if (tag != null) go.tag = tag;
        go.SetActive(active);
        return go;
    }

    /// <summary>
    /// Lets the helpers take a parent as either a GameObject or a component; any other Object fails
    /// the cast.
    /// </summary>
    static Transform Of(UnityEngine.Object o) => o is GameObject go ? go.transform : ((Component)o).transform;

    static T Add<T>(string name, Transform parent = null, bool active = true, string tag = null) where T : Component =>
        Make(name, parent, active, tag).AddComponent<T>();

    static Text Label(string name, UnityEngine.Object parent, string text = "", bool active = true)
    {
        Text t = Add<Text>(name, Of(parent), active);
        t.text = text;
        return t;
    }

    /// <summary>Gives each empty field that only needs something to exist a new child named after it.</summary>
    static T Fill<T>(T c) where T : Component
    {
        // DeclaredOnly limits this to fields that the component's own class declares, so inherited
        // public fields are never filled.
        foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.DeclaredOnly))
        {
            Type t = f.FieldType;
            // A field that already holds a value is skipped. Fields wired before Fill keep their
            // values, and wiring done after Fill replaces the placeholders.
            if (f.GetValue(c) != null) continue;
            if (t == typeof(Material)) f.SetValue(c, new Material());
            else if (t == typeof(GameObject)) f.SetValue(c, Make(f.Name, c.transform));
            else if (t == typeof(Transform) || t == typeof(RectTransform)) f.SetValue(c, Make(f.Name, c.transform).transform);
            else if (t == typeof(Renderer)) f.SetValue(c, Add<MeshRenderer>(f.Name, c.transform));
            else if (typeof(Component).IsAssignableFrom(t) && t.Namespace != null && t.Namespace.StartsWith("UnityEngine"))
                f.SetValue(c, Make(f.Name, c.transform).AddComponent(t));
            else if (t.IsArray && typeof(UnityEngine.Object).IsAssignableFrom(t.GetElementType())) f.SetValue(c, Array.CreateInstance(t.GetElementType(), 0));
        }
        return c;
    }

    static GameObject Button(string name, UnityEngine.Object parent, string text, bool active = true)
    {
        // A button here is just an Image with a child Text called Label that holds the caption;
        // the caller adds any script to the returned object.
        GameObject b = Make(name, Of(parent), active);
        b.AddComponent<Image>();
        Label("Label", b.transform, text);
        return b;
    }

    static GameObject[] Pages(UnityEngine.Object parent, params string[] texts)
    {
        var pages = new GameObject[texts.Length];
        for (int i = 0; i < texts.Length; i++)
        {
            // Pages are numbered from 1 and start inactive, so three texts give Page1, Page2 and
            // Page3, each with a Text child.
            pages[i] = Make("Page" + (i + 1), Of(parent), false);
            Label("Text", pages[i].transform, texts[i]);
        }
        return pages;
    }

    static T Widget<T>(string name, Transform parent, Action onChange) where T : Selectable
    {
        T w = Add<T>(name, parent);
        // The caption is the widget's own name, and onChange becomes its handler, replacing any
        // earlier one.
        Label("Label", w, name);
        w.onValueChanged = onChange;
        return w;
    }

    /// <summary>
    /// Build runs inside Engine.LoadScene, which holds back Awake and OnEnable while building, so
    /// the order of wiring below doesn't affect those messages. They go out once every object and
    /// field is set.
    /// </summary>
    public static void Build()
    {
        // What others rely on from the first frame.
        settings set = Add<settings>("Settings");
        loadIcon load = Add<loadIcon>("LoadIcon");
        // The icon is set before Fill, so Fill keeps it as an inactive child and only makes the
        // fields that are still null.
        load.icon = Make("Icon", load.transform, false);
        Fill(load);
        HSController db = Add<HSController>("Database");
        db.scores = new Highscore[0];
        resetGame reset = Add<resetGame>("ResetGame");

        // Prefabs sit under an inactive holder so that they don't run themselves.
        Transform prefabs = Make("Prefabs", null, false).transform;

        // The camera, under a rig that carries the game's state.
        globalBehaviour g = Add<globalBehaviour>("CameraRig");
        g.transform.position = new Vector3(0, 2.5f, -12);
        g.gameObject.AddComponent<Animator>();
        // The Camera, its Animator and the post effects live on this child of the rig. Its local
        // position is zero, so it sits at the rig's (0, 2.5, -12).
        GameObject cam = Make("Main Camera", g.transform, tag: "MainCamera");
        cam.AddComponent<Camera>();
        cam.AddComponent<Animator>();
        cam.AddComponent<globalColor>();
        Fill(cam.AddComponent<PostEffect>());
        // The rig and the settings hold the same FxPro component.
        g.globalFX = set.postScript = cam.AddComponent<FxPro>();

        // Music: the one source behind the sling and the game.
        AudioSource music = Add<AudioSource>("Music");
        volumeAdjuster musicVolume = music.gameObject.AddComponent<volumeAdjuster>();
        musicVolume.audType = volumeAdjuster.AudioType.Music;
        musicVolume.continuous = true;
        g.aud = music;

        // The flyer.
        flyBehaviour fly = Add<flyBehaviour>("Player", tag: "Player");
        g.player = fly;
        // The flyer starts disabled: it still gets Awake, but no OnEnable, Start, Update or
        // FixedUpdate until something enables it.
        fly.enabled = false;
        fly.transform.position = new Vector3(0, 0.4f, -7.5f);
        fly.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        Collider flyCollider = fly.gameObject.AddComponent<Collider>();
        flyCollider.isTrigger = true;
        flyCollider.size = new Vector3(0.5f, 0.5f, 0.5f);
        fly.gScript = g;
        fly.animBody = Make("AnimBody", fly.transform);
        fly.anim = fly.animBody.AddComponent<Animator>();
        // There are two bodies: AnimBody, which is active, and FlyBody, which is inactive and
        // holds its own Animator and the Body child. Each body carries one of the jetpacks below.
        fly.flyBody = Make("FlyBody", fly.transform, false);
        fly.flyAnim = fly.flyBody.AddComponent<Animator>();
        fly.body = Add<Animator>("Body", fly.flyBody.transform).transform;
        jetpack animPack = Add<jetpack>("AnimPack", fly.animBody.transform), flyPack = Add<jetpack>("FlyPack", fly.flyBody.transform);
        // Both packs get the same setup. trailMaterials is set before Fill, so Fill leaves it
        // alone.
        foreach (jetpack pack in new[] { animPack, flyPack })
        {
            pack.gameObject.AddComponent<Animator>();
            pack.player = fly;
            pack.fuel = new Color(0.5f, 0.5f, 0.5f, 1);
            pack.trailMaterials = new Renderer[0];
            Fill(pack);
        }
        jetpackLink link = flyPack.gameObject.AddComponent<jetpackLink>();
        link.flyMan = fly;
        link.thisPack = flyPack;
        link.otherPack = animPack;
        // fly.pack and fly.animPack both start as the AnimPack's transform, and fly.flyPack is the
        // other pack.
        fly.pack = fly.animPack = animPack.transform;
        fly.flyPack = flyPack.transform;
        jetstream stream = Add<jetstream>("JetStreams", fly.transform);
        stream.root = fly.transform;
        stream.drag = 4;
        // Five joints, Joint0 to Joint4, are made as children of JetStreams, with root pointing at
        // the flyer.
        stream.joints = new Transform[5];
        for (int i = 0; i < 5; i++) stream.joints[i] = Make("Joint" + i, stream.transform).transform;
        fly.jetStreams = stream.transform;
        boostFX boost = Add<boostFX>("BoostFX", fly.transform, false);
        boost.player = fly;
        fly.boostFX = boost.gameObject;
        fly.shield = Add<MeshRenderer>("Shield", fly.transform, false).gameObject;
        // BouncePart and BounceFX sit under the inactive Prefabs holder, so they stay inactive in
        // the hierarchy. Engine.Instantiate clones a source without its parent and keeps the
        // source's own active flag, so copies come out active.
        fly.bouncePart = Make("BouncePart", prefabs);
        fly.bounceFX = Make("BounceFX", prefabs);
        volumeAdjuster wind = Add<volumeAdjuster>("WindSFX", fly.transform);
        // The wind AudioSource shares its object with a volumeAdjuster set to continuous SFX.
        fly.windSFX = wind.gameObject.AddComponent<AudioSource>();
        wind.continuous = true;
        wind.audType = volumeAdjuster.AudioType.SFX;
        flyTrail trail = Add<flyTrail>("FlyTrail", fly.transform);
        trail.width = 0.1f;
        trail.length = 1;
        // Fill runs last for the flyer, so only fields not wired above get placeholder children.
        Fill(fly);

        momentumCursor cursor = Add<momentumCursor>("MomentumCursor");
        cursor.target = fly.transform;
        cursor.gScript = g;
        // The cursor's MeshRenderer is on the cursor's own object and starts disabled.
        cursor.mesh = cursor.gameObject.AddComponent<MeshRenderer>();
        cursor.mesh.enabled = false;
        Add<headPos>("Head").target = fly.transform;

        // The sling.
        slingShooter sling = Add<slingShooter>("LaunchPad");
        g.padScript = sling;
        sling.transform.position = new Vector3(0, 0, -8);
        sling.flyMan = fly;
        sling.gScript = g;
        sling.gameAud = music;
        // Crosshair is a root object, not under the sling, and starts inactive; the two band
        // LineRenderers are children of the pad.
        sling.crosshair = Make("Crosshair", null, false);
        sling.line1 = Add<LineRenderer>("Band1", sling.transform);
        sling.line2 = Add<LineRenderer>("Band2", sling.transform);
        Fill(sling);
        reset.player = fly.transform;
        reset.launchPad = sling.transform;
        reset.gScript = g;

        // The orb, and the pool it is drawn from.
        jumpNode orb = Add<jumpNode>("Orb", prefabs, tag: "Orb");
        // g.jumpOrb is the prefab under the inactive holder, not a live orb.
        g.jumpOrb = orb.transform;
        orb.gameObject.AddComponent<Rigidbody>().isKinematic = true;
        orb.gameObject.AddComponent<Collider>().size = new Vector3(0.6f, 0.6f, 0.6f);
        orb.gameObject.AddComponent<orbCollision>();
        orb.anim = orb.gameObject.AddComponent<Animator>();
        orb.orbMesh = Add<MeshFilter>("OrbMesh", orb.transform);
        // The mesh gets eight vertices, all at the origin.
        orb.orbMesh.mesh.vertices = new Vector3[8];
        orb.colorChanger = Add<SpriteRenderer>("ColorChanger", orb.transform, false);
        orb.popSFX = Add<AudioSource>("PopSFX", orb.transform);
        orb.popSFX.gameObject.AddComponent<volumeAdjuster>().audType = volumeAdjuster.AudioType.SFX;
        Fill(orb);
        // This child trigger is 1.2 wide, twice the orb's own 0.6 collider. It is also tagged Orb
        // and carries orbSpacer.
        Collider spacer = Add<Collider>("Spacer", orb.transform, tag: "Orb");
        spacer.isTrigger = true;
        spacer.size = new Vector3(1.2f, 1.2f, 1.2f);
        spacer.gameObject.AddComponent<orbSpacer>();
        // The pool root is inactive and sits 50 units below the origin, so anything placed under
        // it is inactive in the hierarchy.
        g.orbPool_root = Make("OrbPool", null, false).transform;
        g.orbPool_root.position = new Vector3(0, -50, 0);

        // The warp ring and its warp.
        warpRing ring = Add<warpRing>("WarpRing", prefabs);
        g.wSpawn = ring.gameObject;
        ring.spinSpeed = 10;
        // The warp is a separate object under Prefabs, not a child of the ring.
        ring.warpObj = Make("Warp", prefabs);
        ring.warpObj.AddComponent<Animator>();
        Fill(ring);

        // Hazards.
        smallObstacle obstacle = Add<smallObstacle>("SmallObstacle", prefabs, tag: "Obstacle");
        obstacle.gameObject.AddComponent<Collider>();
        g.obstacleSpawn = obstacle.gameObject;
        cliffBehaviour cliff = Add<cliffBehaviour>("Cliff", prefabs, tag: "Obstacle");
        // The cliff and both spire prefabs have their behaviours disabled, as well as sitting
        // under the inactive holder. Copies keep that disabled flag, since Engine.Instantiate
        // copies enabled.
        cliff.enabled = false;
        cliff.gameObject.AddComponent<Collider>().size = new Vector3(10, 20, 3);
        var spires = new Transform[2];
        for (int i = 0; i < 2; i++)
        {
            spire s = Add<spire>("Spire" + i, prefabs, tag: "Obstacle");
            s.enabled = false;
            s.gameObject.AddComponent<Collider>().size = new Vector3(0.8f, 10, 0.8f);
            spires[i] = s.transform;
        }
        ufoBehaviour ufo = Add<ufoBehaviour>("UFO", prefabs);
        ufo.gameObject.AddComponent<AudioSource>();
        ufo.beam = Make("Beam", ufo.transform, false);
        Fill(ufo);
        spireSpawner spireSpawn = Add<spireSpawner>("SpireSpawner");
        spireSpawn.gScript = g;
        spireSpawn.spireSpawns = spires;
        // spireSpawn is the same transform as spireSpawns[0].
        spireSpawn.spireSpawn = spires[0];
        spireSpawn.spirePool = Make("SpirePool", null, false);
        g.cliffSpawn = Make("Cliffs");
        // side takes -1 and then 1, and the step of 2 skips 0: -1 makes CliffSpawnerLeft and 1
        // makes CliffSpawnerRight.
        for (int side = -1; side <= 1; side += 2)
        {
            cliffSpawner c = Add<cliffSpawner>(side < 0 ? "CliffSpawnerLeft" : "CliffSpawnerRight", g.cliffSpawn.transform);
            // Both spawners sit at z 100 under Cliffs, which is at the origin. They share the
            // cliff prefab, and each gets its own inactive CliffPool.
            c.transform.position = new Vector3(0, 0, 100);
            c.gScript = g;
            c.side = side;
            c.spireSpawn = cliff.transform;
            c.spirePool = Make("CliffPool", null, false);
        }
        ufoSpawner ufos = Add<ufoSpawner>("UFOSpawner");
        ufos.gScript = g;
        ufos.ufoSpawn = ufo.transform;

        // Scenery.
        g.parts = Add<ParticleSystem>("Particles");
        planetBehaviour planet = Add<planetBehaviour>("Planet");
        planet.transform.position = new Vector3(0, -40, 80);
        planet.gameObject.AddComponent<MeshRenderer>();
        planet.wColor = new Color(0.3f, 0.5f, 0.8f, 1);
        Fill(planet);
        cameraOrbit orbit = Add<cameraOrbit>("OrbitCamera");
        orbit.transform.position = new Vector3(0, -40, 40);
        orbit.target = planet.transform;
        cloud_spawn clouds = Add<cloud_spawn>("Clouds");
        clouds.globalScript = g;
        clouds.flyDir = 1;
        g.startTwinkle = Make("StartTwinkle", null, false);
        Collider ground = Add<Collider>("Ground", tag: "Terrain");
        ground.size = new Vector3(40, 1, 400);
        ground.transform.position = new Vector3(0, -1, 100);

        // The interface.
        GameObject canvas = Make("Canvas");
        canvas.AddComponent<UIScale>().scale = 0.5f;
        mainMenu menu = Add<mainMenu>("MainMenu", canvas.transform);
        g.mainMenu = menu.gameObject;
        // The rig, the reset object and the database share this menu script.
        g.menuScript = reset.menuScript = db.menuScript = menu;
        menu.gScript = g;
        menu.dbScript = db;
        GameObject title = Make("Title", menu.transform);
        Label("Text", title, "Tap Play to fly");
        hideMenu hide = Button("Hider", menu, "Eye").AddComponent<hideMenu>();
        hide.gameObject.tag = "Hider";
        // hide.mainMenu and hide.menuRoot are the same MainMenu object.
        hide.mainMenu = hide.menuRoot = menu.gameObject;
        hide.gScript = g;
        // The cast to RectTransform succeeds because the Hider button lies under the Canvas, so
        // Make gives EyeIcon a RectTransform.
        hide.eyeIcon = Make("EyeIcon", hide.transform).transform as RectTransform;
        Fill(hide);
        GameObject logIn = Make("LogInButton", menu.transform);
        logIn.AddComponent<Image>();
        menu.logInText = Label("Label", logIn, "Log In");
        // The order matters: menu.main[5] is the New User button, which is read back just below;
        // LogIn is index 6 and Hider is index 7.
        menu.main = new[] { title, Button("Play", menu, "Play"), Button("SettingsButton", menu, "Settings"), Button("TutorialButton", menu, "Tutorial"),
            Button("HighscoreButton", menu, "Highscore"), Button("NewUserButton", menu, "New User"), logIn, hide.gameObject };
        menu.newUserButton = menu.main[5].GetComponent<Image>();
        menu.logInButton = logIn.GetComponent<Image>();
        menu.hider = hide.gameObject;

        // Settings: sliders start where a first start saves them.
        menu.settings = Make("SettingsPanel", canvas.transform, false);
        set.gScript = g;
        // All six settings controls report to set.UpdateSettings, and PostFX calls set.PostFX
        // first.
        set.musicVolume = Widget<Slider>("MusicVolume", menu.settings.transform, set.UpdateSettings);
        set.sfxVolume = Widget<Slider>("SfxVolume", menu.settings.transform, set.UpdateSettings);
        set.colorIntensity = Widget<Slider>("ColorIntensity", menu.settings.transform, set.UpdateSettings);
        set.sensitivity = Widget<Slider>("Sensitivity", menu.settings.transform, set.UpdateSettings);
        set.invertToggle = Widget<Toggle>("Invert", menu.settings.transform, set.UpdateSettings);
        set.postFX = Widget<Toggle>("PostFX", menu.settings.transform, () => { set.PostFX(); set.UpdateSettings(); });
        // The four sliders are set to 1, and Invert to off, only after their handlers are
        // attached.
        foreach (Slider s in new[] { set.musicVolume, set.sfxVolume, set.colorIntensity, set.sensitivity }) s.value = 1;
        set.invertToggle.isOn = false;
        set.dropdown = Add<Dropdown>("Quality", menu.settings.transform);
        set.effects = new Material[0];
        Button("ResetTutorial", menu.settings, "Show Tutorial");
        Button("Back", menu.settings, "Back");

        // Tutorials.
        menu.tutorial = Make("Tutorial", canvas.transform, false);
        // The menu tutorial has three inactive pages under the Tutorial panel, plus Next and Back
        // buttons.
        menu.tutPages = Pages(menu.tutorial.transform, "Pull the sling down and let go to launch.", "Drag to steer; drag down to dive for speed.", "Pop orbs in a row for a combo.");
        Button("Next", menu.tutorial, "Next");
        Button("Prev", menu.tutorial, "Back");
        tutorialBehaviour mainTut = Add<tutorialBehaviour>("MainTut", canvas.transform);
        mainTut.gScript = g;
        // The two tutorial objects differ by setTo, which is 1 for MainTut and 2 for GameTut, and
        // GameTut starts inactive.
        mainTut.setTo = 1;
        mainTut.tutPages = Pages(mainTut, "Welcome! Tap to go on.", "Press Play when you are ready.");
        tutorialBehaviour gameTut = Add<tutorialBehaviour>("GameTut", canvas.transform, false);
        gameTut.gScript = g;
        gameTut.setTo = 2;
        gameTut.tutPages = Pages(gameTut, "Pull down on the sling to aim.", "Let go to launch. Tap to start.");
        g.mainTut = mainTut.gameObject;
        g.gameTut = gameTut.gameObject;

        // The leaderboard.
        menu.scoreTable = Make("ScoreTable", canvas.transform, false);
        // The highscore script sits on the ScoreTable panel itself, and the rig and the menu hold
        // the same instance.
        highscore hs = menu.scoreTable.AddComponent<highscore>();
        g.hsTable = menu.hsTable = hs;
        hs.gScript = g;
        hs.hsController = db;
        hs.tabs = new List<Transform>();
        hs.hsRoot = Make("Board", menu.scoreTable.transform);
        hs.contentRoot = Make("Content", hs.hsRoot.transform).transform;
        // Replace drops Tab from the caption, so ScoreTab shows Score, and Back still shows Back.
        foreach (string b in new[] { "ScoreTab", "DistanceTab", "ComboTab", "Back" }) Button(b, menu.scoreTable, b.Replace("Tab", ""));
        GameObject personal = Make("Personal", menu.scoreTable.transform);
        hs.rankText = Label("Rank", personal);
        hs.scoreText = Label("BestScore", personal);
        hs.distText = Label("BestDistance", personal);
        hs.comboText = Label("BestCombo", personal);
        // The ScoreSlot row lives under Prefabs with User and Value labels, and hs.scoreTab points
        // at it.
        scoreSlot tab = Add<scoreSlot>("ScoreSlot", prefabs);
        tab.userText = Label("User", tab);
        tab.scoreText = Label("Value", tab);
        Fill(tab);
        hs.scoreTab = tab.transform;

        // Accounts.
        menu.newUser = Make("NewUser", canvas.transform, false);
        // createUser sits on the inactive NewUser panel and is linked both ways with the database:
        // db.createScript here and create.dbScript below.
        createUser create = menu.newUser.AddComponent<createUser>();
        db.createScript = create;
        create.menuScript = menu;
        create.hsTable = hs;
        create.gScript = g;
        create.dbScript = db;
        create.userName = Add<InputField>("UserName", create.transform);
        create.password = Add<InputField>("Password", create.transform);
        create.emailText = Add<InputField>("Email", create.transform);
        create.emailConfirm = Add<InputField>("EmailConfirm", create.transform);
        create.createButton = Button("CreateButton", create, "Create").GetComponent<Image>();
        create.highscoreList = new Highscore[0];
        Fill(create);
        menu.userLogin = Make("Login", canvas.transform, false);
        // The login panel mirrors it: db.loginScript links back, and the LogInSubmit button has no
        // script.
        login log = menu.userLogin.AddComponent<login>();
        db.loginScript = log;
        log.gScript = g;
        log.user = Add<InputField>("LoginUser", log.transform);
        log.pass = Add<InputField>("LoginPass", log.transform);
        Button("LogInSubmit", log, "Log In");
        db.verification = Make("Verification", canvas.transform, false);
        Label("Text", db.verification, "Verification email sent: open its link.");
        Button("Close", db.verification, "OK");
        // UserDisplay stays active, unlike the other panels, and its UserName label is shared by
        // the rig and the menu.
        g.userDisplay = Make("UserDisplay", canvas.transform);
        g.userDisplay.AddComponent<Animator>();
        g.userText = menu.userText = Label("UserName", g.userDisplay);
        userMenu user = Button("UserButton", g.userDisplay, "User").AddComponent<userMenu>();
        Fill(user);
        db.playButton = Button("PlayOnline", g.userDisplay, "Play Online");
        db.gScript = g;

        // In game.
        g.hud = menu.hud = Make("HUD", canvas.transform, false);
        // The HUD and the score panel start inactive, and the rig holds all of their labels.
        g.flyText = Label("Distance", g.hud);
        g.scoreText = Label("Score", g.hud);
        g.comboUI = Make("Combo", g.hud.transform);
        g.comboText = Label("ComboText", g.comboUI);
        g.momentumText = Label("Momentum", g.hud);
        g.scoreDisplay = menu.scoreDisplay = Make("ScoreDisplay", canvas.transform, false);
        g.sDisplay = Label("FinalScore", g.scoreDisplay);
        g.distDisplay = Label("FinalDistance", g.scoreDisplay);
        g.comboDisplay = Label("FinalCombo", g.scoreDisplay);
        foreach (string b in new[] { "Continue", "Reset", "PostScore" }) Button(b, g.scoreDisplay, b);
        // VirtualControls and the JoystickBase inside it start inactive, and the sling and the
        // menu hold the same controls object.
        VJBehaviour vj = Add<VJBehaviour>("VirtualControls", canvas.transform, false);
        sling.vJoystick = menu.virtualControls = vj.gameObject;
        vj.jsContainer = Add<Image>("JoystickBase", vj.transform, false);
        // This works because JoystickBase lies under the Canvas and so has a RectTransform; 150 by
        // 150 replaces the default 100 by 100.
        vj.jsContainer.rectTransform.sizeDelta = new Vector2(150, 150);
        vj.joystick = Add<Image>("Joystick", vj.jsContainer.transform);
        // The dev panel starts active, and Fill gives its leftover fields placeholders.
        devMenu dev = Add<devMenu>("DevPanel", canvas.transform);
        dev.gameObject.AddComponent<Animator>();
        dev.main = g;
        dev.hideText = Label("DevToggle", dev);
        Fill(dev);

        // Messages.
        message messages = Add<message>("Messages", canvas.transform);
        g.message = messages;
        // messageSpawn is the Messages object's own transform, and the banner starts inactive
        // under it.
        messages.messageSpawn = messages.transform;
        messageBanner banner = Add<messageBanner>("Banner", messages.transform, false);
        messages.banner = banner.transform;
        banner.bkg = banner.gameObject.AddComponent<Image>();
        banner.bannerText = Label("BannerText", banner);
    }
}
