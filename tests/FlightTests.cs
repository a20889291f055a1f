// Play and launch, flight and orbs, the warp, hazards and game over, played from the start, and the rules they rest on.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Plays flights through the Play harness (Launch, RunFrames, and pointer and axis commands) and
/// checks launch, steering, orbs, the warp, hazards and game over. Tests set fields of Fly and G
/// directly, such as momentum, flyHeight, flightDist and score, to reach a state quickly. Orbs are
/// taken from G.orbPool with Place, so a collision happens at a chosen spot and a chosen frame.
/// Game over is reached either by a fall below zero height or by moving an obstacle onto the flyer,
/// and the tests then check whether the scene reloads or resets in place.
/// </summary>
public class FlightTests : Play
{
    /// <summary>
    /// The jumpNode on pool slot i; the pool is a list of transforms on G.
    /// </summary>
    static jumpNode Orb(int i) => G.orbPool[i].GetComponent<jumpNode>();

    /// <summary>Releases a pooled orb and puts it where it is wanted.</summary>
    static jumpNode Place(int i, Vector3 at)
    {
        // The position is set after ReleaseOrb, so the orb ends up where the test wants it.
        G.ReleaseOrb(i);
        G.orbPool[i].position = at;
        return Orb(i);
    }

    [Fact]
    public void PlayThenPullAndReleaseLaunches()
    {
        Start(true);
        Vector3 twinkle = Obj("StartTwinkle").transform.position;
        Run("click CameraRig StartGame", "frames 1");
        Assert.Equal("Get Ready!", Banner);
        Assert.True(Active("HUD"));
        Assert.False(Active("Play"));
        Assert.True(Get<AudioSource>("Music").isPlaying);

        // A drag of (20, -200) pixels gives tilt -80 and pan 4, that is 0.4 per vertical pixel and
        // 0.2 per horizontal pixel, and the figure squats by -0.8.
        Run("press 540 900", "frames 1", "move 560 700", "frames 1");
        slingShooter sling = Get<slingShooter>("LaunchPad");
        Assert.Equal(-80f, sling.tilt);
        Assert.Equal(4f, sling.pan);
        Assert.True(Active("Crosshair"));
        Assert.Equal(-0.8f, Fly.anim.GetFloat("squat"), 4);

        Run("release", "frames 1");
        Assert.True(Fly.enabled);
        // The release hands the pan over as momentum and sets the launch destination.
        Assert.Equal(4f, Fly.momentum);
        Assert.Equal(new Vector3(-0.4f, 2, -4.5f), Fly.launchDest);
        Assert.True(Fly.lineUp);
        Assert.False(Active("Crosshair"));
        Assert.False(Active("StartTwinkle"));
        Assert.True(Active("VirtualControls"));
        // Launching takes orb 0 out of the pool, with no parent, and puts it at the start
        // twinkle's x and y, 35 ahead.
        Assert.Equal(new Vector3(twinkle.x, twinkle.y, 35), G.orbPool[0].position);
        Assert.Null(G.orbPool[0].parent);
    }

    [Fact]
    public void PullWeakerThanTenIsCancelled()
    {
        Start(true);
        // A 20-pixel pull gives a tilt of -8 at 0.4 per pixel, below ten in size, so the launch is
        // cancelled and the sling resets.
        Run("click CameraRig StartGame", "frames 1", "press 540 900", "frames 1", "move 540 880", "frames 1", "release", "frames 1");
        Assert.False(Fly.enabled);
        Assert.Equal(0f, Get<slingShooter>("LaunchPad").tilt);
        Assert.Equal(0f, Fly.anim.GetFloat("squat"));
        Assert.False(Get<slingShooter>("LaunchPad").active);
    }

    [Fact]
    public void FlightSteersAndOrbsPopForComboAndScore()
    {
        Start(true);
        Launch(200);
        RunFrames(40);
        Assert.False(Fly.lineUp);
        Assert.True(Active("FlyBody"));
        float dist = G.flightDist, momentum = Fly.momentum;
        RunFrames(1);
        // Each frame adds 0.05/30 plus half the momentum to the flight distance.
        Assert.Equal(dist + 0.05f / 30 + 0.5f * momentum, G.flightDist, 3);
        float x = Fly.transform.position.x;
        Run("axis Horizontal 1", "frames 10", "axis Horizontal 0");
        Assert.True(Fly.transform.position.x > x);
        Run("press 500 900", "frames 1", "move 520 860", "frames 1");
        // Dragging (20, -40) pixels on screen steers: horizontal 0.5, vertical 0.2.
        Assert.Equal(0.5f, Fly.hor);
        Assert.Equal(0.2f, Fly.vert, 4);
        Run("release", "frames 1");

        // Score and combo are cleared so the orb's own award can be measured.
        G.score = G.combo = 0;
        Color fuel = Get<jetpack>("FlyPack").fuel;
        jumpNode orb = Place(5, Fly.transform.position + new Vector3(0, 0, 2));
        momentum = Fly.momentum;
        // Waits at most 5 frames for the flyer to reach the orb 2 ahead and stop it.
        for (int i = 0; i < 5 && !orb.stop; i++) RunFrames(1);
        Assert.True(orb.stop);
        Assert.Equal(1, G.combo);
        Assert.InRange(G.score, 3, 5);
        Assert.True(Fly.momentum > momentum);
        Assert.True(Active("BoostFX"));
        Assert.NotEqual(fuel, Get<jetpack>("FlyPack").fuel);
        // A combo of 1 does not bring up the combo display; the second orb, and the HUD check one
        // frame later, need it at 2 or more.
        Assert.False(Active("Combo"));

        Place(6, Fly.transform.position + new Vector3(0, 0, 2));
        RunFrames(3);
        int combo = G.combo, score = G.score;
        Assert.True(combo >= 2);
        string shown = Run("frames 1", "show");
        Assert.Contains("HUD/Combo/ComboText: x" + combo, shown);
        Assert.Contains("HUD/Score: " + score, shown);
        Assert.Contains("HUD/Distance: " + Mathf.Round(G.flightDist), shown);

        // An orb at x ±1.45 on the side away from the flyer is passed, not hit; the loop waits
        // until it is pulled back under a parent, which resets the combo, while maxCombo keeps the
        // best.
        jumpNode missed = Place(7, new Vector3(Fly.transform.position.x > 0 ? -1.45f : 1.45f, 0.75f, 0));
        while (missed.transform.parent == null) RunFrames(1);
        Assert.Equal(0, G.combo);
        Assert.True(G.maxCombo >= 2);
    }

    [Fact]
    public void MomentumHeightAndDiveFollowTheRules()
    {
        Start(true);
        Launch(200);
        RunFrames(40);
        Fly.momentum = 7;
        RunFrames(1);
        // Momentum above the limit is cut back to 5 or less and starts a terminal dive, which
        // momentum 4 ends; momentum 0.01 is raised to a floor of 0.1.
        Assert.True(Fly.momentum <= 5);
        Assert.True(Fly.terminalDive);
        Fly.momentum = 4;
        RunFrames(1);
        Assert.False(Fly.terminalDive);
        Fly.momentum = 0.01f;
        RunFrames(1);
        Assert.Equal(0.1f, Fly.momentum);
        Fly.flyHeight = 9;
        Fly.momentum = 4;
        RunFrames(1);
        // A flyHeight of 9 still leaves the flyer at y 3.5.
        Assert.Equal(3.5f, Fly.transform.position.y);
        float height = Fly.flyHeight;
        // Diving with the vertical axis at -1 trades height for momentum.
        Run("axis Vertical -1", "frames 10");
        Assert.True(Fly.momentum > 4);
        Assert.True(Fly.flyHeight < height);
    }

    [Fact]
    public void WarpRingHoldsTheFlyerThenTheShieldFades()
    {
        Start(true);
        Launch(300);
        RunFrames(30);
        Assert.True(Fly.terminalDive);
        Run("axis Horizontal 1", "frames 10", "axis Horizontal 0");
        // A spawn buffer of 100 makes a warp ring appear on the next frame, and the ring is then
        // moved onto the flyer.
        G.wSpawnBuffer = 100;
        RunFrames(1);
        GameObject ring = Obj("WarpRing(Clone)");
        ring.transform.position = Fly.transform.position;
        RunFrames(1);
        Assert.Equal("Worm Holllllle!", Banner);
        Assert.True(Fly.inWarp);
        RunFrames(250);
        Assert.True(Fly.inWarp);
        // In the warp the flyer keeps to the warp's x, and a released orb is lined up on the
        // flyer's x.
        Assert.Equal(Fly.warp.position.x, Fly.transform.position.x, 2);
        G.ReleaseOrb(5);
        Assert.Equal(Fly.transform.position.x, G.orbPool[5].position.x, 2);
        RunFrames(60);
        Assert.False(Fly.inWarp);
        // The warp ends within 60 more frames, the ring is destroyed, and the shield stays on for
        // less than 110 frames after that.
        Assert.False(ring);
        Assert.True(Active("Shield"));
        RunFrames(110);
        Assert.False(Active("Shield"));
    }

    [Fact]
    public void HazardsComeWithDistanceAndScoreAndAnObstacleEndsTheRun()
    {
        Start(true);
        Launch(300);
        RunFrames(30);
        // The player's collider is off while hazards build up, so none ends the run too early; the
        // distance and score are high enough for UFOs, spires and cliffs.
        Get<Collider>("Player").enabled = false;
        G.flightDist = 16500;
        G.score = 200000;
        bool ufo = false;
        for (int i = 0; i < 600; i++)
        {
            // Momentum is pinned at 5 each frame so that the distance keeps growing for all 600
            // frames.
            Fly.momentum = 5;
            RunFrames(1);
            ufo |= Engine.Objects.Any(o => o.name == "UFO(Clone)");
        }
        Assert.True(ufo);
        Assert.True(Get<spireSpawner>("SpireSpawner").curSpire > 0);
        Assert.True(Get<cliffSpawner>("CliffSpawnerLeft").curSpire > 0);
        GameObject obstacle = Obj("SmallObstacle(Clone)");

        jumpNode orb = Place(3, new Vector3(0.5f, 1.5f, 30));
        obstacle.transform.position = new Vector3(0.8f, 1.5f, 30);
        RunFrames(2);
        // An orb 0.3 to the side of an obstacle is pushed away from it, from x 0.5 to 0.425, at
        // the same height.
        Assert.Equal(0.425f, orb.transform.position.x, 3);
        Assert.Equal(1.5f, orb.transform.position.y, 1);

        Get<Collider>("Player").enabled = true;
        // With the collider back on, moving the obstacle onto the flyer ends the game at once.
        obstacle.transform.position = Fly.transform.position;
        RunFrames(1);
        Assert.True(G.gameOver);
        Assert.False(Fly.enabled);
        Assert.True(Active("ScoreDisplay"));
    }

    [Fact]
    public void HazardsKeepToTheirDistances()
    {
        // No launch happens here: the distance is set by hand, and 12000 brings cliffs but no
        // spires, UFOs or small obstacles.
        Start(true);
        Fly.momentum = 5;
        G.flightDist = 12000;
        RunFrames(600);
        int cliffs = Get<cliffSpawner>("CliffSpawnerRight").curSpire;
        Assert.True(cliffs > 0);
        // Below the cliffs' distance, at 5000, no new cliff spawns in 600 frames.
        G.flightDist = 5000;
        RunFrames(600);
        Assert.Equal(cliffs, Get<cliffSpawner>("CliffSpawnerRight").curSpire);
        Assert.Equal(0, Get<spireSpawner>("SpireSpawner").curSpire);
        Assert.DoesNotContain(Engine.Objects, o => o.name == "UFO(Clone)" || o.name == "SmallObstacle(Clone)");
    }

    [Fact]
    public void FallShowsTheScoreAndContinueReloads()
    {
        Start(true);
        Launch(300);
        RunFrames(30);
        G.score = 50;
        G.combo = 3;
        Fly.flyHeight = -1;
        RunFrames(3);
        Assert.True(G.gameOver);
        // A fall slows time below 0.3, hands the player to physics and spawns the bounce effect.
        Assert.True(Time.timeScale < 0.3f);
        Assert.False(Get<Rigidbody>("Player").isKinematic);
        Assert.Contains(Engine.Objects, o => o.name == "BounceFX(Clone)");
        string shown = Run("show");
        Assert.Contains("ScoreDisplay/FinalScore: 50", shown);
        Assert.Contains("ScoreDisplay/FinalDistance: " + Mathf.RoundToInt(G.flightDist), shown);
        Assert.Contains("ScoreDisplay/FinalCombo: 3", shown);

        globalBehaviour old = G;
        HSController db = Get<HSController>("Database");
        // FinishGame copies the final score and combo into the database's curScore at once, and
        // the reload follows one frame later.
        Run("click CameraRig FinishGame");
        Assert.Equal(50, db.curScore.score);
        Assert.Equal(3, db.curScore.combo);
        Run("frames 1");
        Assert.False(old);
        Assert.False(G.slowTime);
        Assert.True(Time.timeScale > 0.99f);
        Assert.True(Active("Play"));
    }

    [Fact]
    public void ResetReturnsToTheMenuWithoutAReload()
    {
        Start(true);
        Vector3 origin = Fly.transform.position;
        Launch(300);
        RunFrames(30);
        G.combo = 4;
        Transform spire = Get<spireSpawner>("SpireSpawner").spires[0].transform;
        // The spire is unparented so its spawner cannot move it off the flyer before the hit.
        spire.parent = null;
        spire.position = Fly.transform.position;
        RunFrames(5);
        Assert.True(G.gameOver);
        globalBehaviour old = G;
        Run("click ResetGame Reset", "frames 31");
        // Reset keeps the same G (no reload) and, after 31 frames, brings back the menu, normal
        // time, the flyer's start position and a kinematic body.
        Assert.True(old);
        Assert.Equal(1, Time.timeScale);
        Assert.True(Active("Play"));
        Assert.False(Active("ScoreDisplay"));
        Assert.False(Active("HUD"));
        Assert.Equal(origin, Fly.transform.position);
        Assert.True(Get<Rigidbody>("Player").isKinematic);

        Launch(300);
        RunFrames(10);
        Assert.True(Fly.enabled && Active("Player"));
        Assert.True(Fly.transform.position.z > origin.z);
        // The second launch starts clean: combo 0, and only a short distance flown in 10 frames.
        Assert.Equal(0, G.combo);
        Assert.InRange(G.flightDist, 1, 200);
    }
}
