// Menus, settings, tutorials, the message banner and the scenery, played from the start.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Checks menus, settings, tutorials, the message banner and the scenery by driving the scene with
/// the Play harness from a fresh Start. Menu lists the main-menu items that must all show on the
/// main page and must all hide while a panel is open. The settings and tutorial tests call Start a
/// second time to check what was saved, such as settings values and the ES3 "init" tutorial stage,
/// and what is read back after a reload. Login state is set up beforehand by saving the ES2
/// loggedIn flag before Start, so the scene reads it when it loads.
/// </summary>
public class MenuTests : Play
{
    /// <summary>
    /// The main-menu items: all of them show on the main page, and all hide while any panel is
    /// open.
    /// </summary>
    static readonly string[] Menu = { "Title", "Play", "SettingsButton", "TutorialButton", "HighscoreButton", "NewUserButton", "LogInButton", "Hider" };

    [Fact]
    public void PanelsOpenAloneAndReturnToTheMenu()
    {
        Start();
        foreach (var (method, panel) in new[] { ("OpenSettings", "SettingsPanel"), ("OpenTutorial", "Tutorial"), ("OpenHighscore", "ScoreTable"), ("CreateNewUser", "NewUser"), ("OpenLogin", "Login") })
        {
            Run("click MainMenu " + method, "frames 1");
            Assert.True(Active(panel), panel);
            // Exactly one panel at a time: the list of active panels is just the one that was
            // opened.
            Assert.Equal(new[] { panel }, new[] { "SettingsPanel", "Tutorial", "ScoreTable", "NewUser", "Login" }.Where(Active));
            Assert.DoesNotContain(Menu, Active);
            Run("click MainMenu OpenMain", "frames 1");
            Assert.All(Menu, m => Assert.True(Active(m)));
        }
        // Next from the first tutorial page goes to the second, and Next past the last page closes
        // the tutorial and goes back to the menu.
        Run("click MainMenu OpenTutorial", "click MainMenu TutNext", "frames 1");
        Assert.Contains("Drag to steer", Run("show"));
        Run("click MainMenu TutPrev", "click MainMenu TutPrev", "frames 1");
        Assert.Contains("Pull the sling", Run("show"));
        Run("click MainMenu TutNext", "click MainMenu TutNext", "click MainMenu TutNext", "frames 1");
        Assert.False(Active("Tutorial"));
        Assert.True(Active("Play"));
    }

    [Fact]
    public void NewUserIsRefusedWhileLoggedIn()
    {
        // The flag is saved before Start so that the scene loads as logged in.
        ES2.Save(1, "logged.txt?tag=loggedIn");
        Start();
        Run("click MainMenu CreateNewUser", "frames 1");
        Assert.False(Active("NewUser"));
        Assert.True(Active("Play"));
    }

    [Fact]
    public void EyeHidesAllButTheHiderAndPanelsSlide()
    {
        ES2.Save(1, "logged.txt?tag=loggedIn");
        Start();
        // Hide leaves only the Hider showing, and within 30 frames the eye icon shrinks below 10
        // in height; a second Hide brings the whole menu back.
        Run("click Hider Hide", "frames 30");
        Assert.True(Active("Hider"));
        Assert.DoesNotContain(Menu.Where(m => m != "Hider"), Active);
        Assert.True(Get<RectTransform>("EyeIcon").sizeDelta.y < 10);
        Run("click Hider Hide", "frames 1");
        Assert.All(Menu, m => Assert.True(Active(m)));

        // The user and developer panels slide through the animators' "open" value, close to 1
        // after 60 frames open and close to 0 after 60 frames shut.
        Run("click UserButton OpenUser", "click DevPanel Activate", "frames 60");
        Assert.True(Get<Animator>("UserDisplay").GetFloat("open") > 0.95f);
        Assert.True(Get<Animator>("DevPanel").GetFloat("open") > 0.95f);
        G.score = 12;
        G.combo = 3;
        G.flightDist = 5;
        // The developer panel shows live score, combo and distance one frame after they change.
        string shown = Run("frames 1", "show");
        Assert.Contains("DevToggle: Hide", shown);
        Assert.Contains("scoreText: Score : 12", shown);
        Assert.Contains("comboText: Combo : 3", shown);
        Assert.Contains("distanceText: Distance : 5", shown);
        Run("click UserButton OpenUser", "click DevPanel Activate", "frames 60");
        Assert.True(Get<Animator>("UserDisplay").GetFloat("open") < 0.05f);
        Assert.True(Get<Animator>("DevPanel").GetFloat("open") < 0.05f);
    }

    [Fact]
    public void SettingsAreSavedTakeEffectAndLoadAtTheNextStart()
    {
        Start();
        Run("click MainMenu OpenSettings", "set Sensitivity 2", "set MusicVolume 0.5", "set SfxVolume 0.25",
            "set ColorIntensity 0", "set Invert true", "set PostFX false", "frames 1");
        Assert.Equal(2f, G.sensitivity);
        Assert.Equal(0.5f, Get<AudioSource>("Music").volume);
        Assert.Equal(0.25f, Get<AudioSource>("WindSFX").volume);
        Assert.False(Get<FxPro>("Main Camera").enabled);
        Renderer planet = Get<Renderer>("Planet");
        Assert.Equal(planet.GetComponent<planetBehaviour>().wColor, planet.sharedMaterial.GetColor("_waterColor"));
        // With ColorIntensity 0 the planet water shows its plain wColor and the atmosphere turns
        // grey at 0.8.
        Assert.Equal(new Color(0.8f, 0.8f, 0.8f), Get<Renderer>("atmosphere").sharedMaterial.GetColor("_Color"));

        settings.sFloat = 1;
        // The second Start reloads, so the sliders, toggles and effects below come from what was
        // saved.
        Start();
        Assert.Equal(2f, Get<Slider>("Sensitivity").value);
        Assert.True(Get<Toggle>("Invert").isOn);
        Assert.Equal(2f, G.sensitivity);
        Assert.False(Get<FxPro>("Main Camera").enabled);
        Assert.Equal(0.5f, Get<AudioSource>("Music").volume);
    }

    [Fact]
    public void SensitivityAndInvertSteer()
    {
        Start(true);
        Launch(200);
        RunFrames(40);
        Run("axis Vertical 1", "frames 1");
        // Uninverted, full vertical axis gives -1; inverted with sensitivity 0.5 it gives +0.5,
        // and the horizontal axis is scaled by 0.5 as well.
        Assert.Equal(-1f, Fly.vert);
        Run("click MainMenu OpenSettings", "set Invert true", "set Sensitivity 0.5", "frames 1");
        Assert.Equal(0.5f, Fly.vert);
        Run("axis Horizontal 1", "frames 1");
        Assert.Equal(0.5f, Fly.hor);
    }

    [Fact]
    public void TutorialsShowOnceAndHoldTheSling()
    {
        Start();
        Assert.Contains("Welcome!", Run("show"));
        Run(Tap);
        Assert.Contains("Press Play", Run("show"));
        Run(Tap);
        Assert.False(Active("MainTut"));
        // Finishing the main-menu tutorial saves stage 1 under the ES3 key "init"; finishing the
        // in-game tutorial saves stage 2, and ResetTut sets it back to 0 and shows the welcome
        // again.
        Assert.Equal(1, ES3.Load<int>("init"));

        Run("click CameraRig StartGame", "frames 1");
        Assert.True(G.initTut);
        Assert.Contains("Pull down on the sling", Run("show"));
        Run("press 540 900", "frames 1", "move 540 600", "frames 1");
        // While the game tutorial shows, a 300-pixel pull does not tilt the sling; the tap that
        // follows ends the tutorial.
        Assert.Equal(0f, Get<slingShooter>("LaunchPad").tilt);
        Run("release", "frames 1", "press 500 500", "frames 1", "release", "frames 1");
        Assert.False(Active("GameTut"));
        Assert.False(G.initTut);
        Assert.Equal(2, ES3.Load<int>("init"));

        Start();
        Assert.False(Active("MainTut"));
        Run("click CameraRig ResetTut", "frames 1");
        Assert.Contains("Welcome!", Run("show"));
        Assert.Equal(0, ES3.Load<int>("init"));
    }

    [Fact]
    public void BannerShowsEachMessageInTheInverseColour()
    {
        Start();
        Run("click CameraRig StartGame", "frames 1");
        Assert.Equal("Get Ready!", Banner);
        // The text is drawn in the inverse of the banner colour, with alpha kept: (0.5, 1, 0.6)
        // becomes (0.5, 0, 0.4).
        Assert.Equal(new Color(0.5f, 1f, 0.6f, 0.6f), Get<Image>("Banner").color);
        Assert.Equal(new Color(1 - .5f, 1 - 1f, 1 - .6f, .6f), Get<Text>("BannerText").color);
        Assert.Contains("Messages/Banner/BannerText: Get Ready!", Run("show"));
    }

    [Fact]
    public void SceneryRunsEveryFrame()
    {
        // A 1920×1080 landscape screen makes the canvas scale 0.5; finally puts back the 1080×1920
        // portrait size that the other tests rely on.
        Screen.width = 1920;
        Screen.height = 1080;
        try
        {
            // The callback's camera colour shows up as the fog tint and as the first pixel of the
            // render texture, and globalColor then turns itself off.
            Start(true, () => Get<globalColor>("Main Camera").gColor = new Color(0.2f, 0.4f, 0.6f, 1));
            Assert.Equal(0.5f, Obj("Canvas").transform.localScale.x);
            Assert.False(Get<globalColor>("Main Camera").enabled);
            Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1), Get<FxPro>("Main Camera").FogTint);
            Assert.Equal(new Color(0.2f, 0.4f, 0.6f, 1), Get<Camera>("Main Camera").targetTexture.pixels[0]);
            // The head sits 2 below and 1 ahead of the flyer.
            Assert.Equal(Fly.transform.position + new Vector3(0, -2, 1), Obj("Head").transform.position);

            Vector3 orbit = Obj("OrbitCamera").transform.position;
            // Dragging on the menu turns the orbit camera, while holding a press without moving
            // leaves it within 0.01 of where it was.
            Run("press 100 500", "frames 1", "move 300 500", "frames 2", "release", "frames 1");
            Assert.NotEqual(orbit, Obj("OrbitCamera").transform.position);
            orbit = Obj("OrbitCamera").transform.position;
            Run("press 600 500", "frames 3");
            Assert.True(Vector3.Distance(orbit, Obj("OrbitCamera").transform.position) < 0.01f);
            Run("release", "frames 1");
        }
        finally
        {
            Screen.width = 1080;
            Screen.height = 1920;
        }
        Launch(200);
        Assert.True(Get<MeshRenderer>("MomentumCursor").enabled);
        RunFrames(40);
        Assert.Equal(Fly.transform.eulerAngles.x, Obj("MomentumCursor").transform.eulerAngles.x, 3);
        Assert.NotEqual(0f, Get<jetpack>("FlyPack").trail.GetColor("_Color").r);
        // A jet stream drag of 2 lets steering move the body joints.
        Get<jetstream>("JetStreams").drag = 2;
        RunFrames(10);
        Vector3 joint = Obj("Joint2").transform.localPosition;
        Run("axis Horizontal 1", "frames 20");
        Assert.NotEqual(joint.x, Obj("Joint2").transform.localPosition.x);

        Run("press 600 600", "frames 1");
        // A press shows the joystick base; dragging 50 pixels right pushes the input direction
        // past 0.9 in x, and the release hides the base.
        Assert.True(Active("JoystickBase"));
        Run("move 650 600", "frames 1");
        Assert.True(Get<VJBehaviour>("VirtualControls").InputDirection.x > 0.9f);
        Assert.True(Get<Image>("Joystick").rectTransform.anchoredPosition.x > 0);
        Run("release", "frames 1");
        Assert.False(Active("JoystickBase"));

        Fly.Jump();
        Assert.True(Active("BoostFX"));
        // A close call together with the disable flag turns the boost effect off within one frame
        // and clears closeCall.
        Fly.closeCall = true;
        Get<boostFX>("BoostFX").disable = true;
        Run("frames 1");
        Assert.False(Active("BoostFX"));
        Assert.False(Fly.closeCall);
    }
}
