// Posting a score, the leaderboard, creating an account, logging in and out, and the load icon, played against the game server stand-in.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class AccountTests : Play
{
    /// <summary>
    /// Reads Server.Url only to touch Server before the test body runs; the value itself is thrown
    /// away.
    /// </summary>
    public AccountTests() => _ = Server.Url;

    /// <summary>
    /// "p" plus the first 8 hex digits of a new GUID, for example "p3f9a0c12", so that each test
    /// gets a name no other run has used.
    /// </summary>
    static string NewName() => "p" + Guid.NewGuid().ToString("N").Substring(0, 8);

    /// <summary>
    /// Creates the account through create.php, bypassing the NewUser panel, and signs the request
    /// with the Database HSController's Md5Sum over name, password and key concatenated in that
    /// order.
    /// </summary>
    static void CreateOnServer(string name, string pass) =>
        Server.Get($"create.php?user={name}&email={name}@x.org&pass={pass}&sy=" + Get<HSController>("Database").Md5Sum(name + pass + "YOUR_SIGNING_KEY"));

    /// <summary>
    /// MainMenu Log opens the login panel while logged out, as LogOutOffersLogIn shows; the final
    /// frame lets the login reply arrive.
    /// </summary>
    static void LogIn(string name, string pass) =>
        Run("click MainMenu Log", $"set LoginUser {name}", $"set LoginPass {pass}", "click Database Login", "frames 1");

    /// <summary>
    /// Ends a run with a known score: launches with a pull of 300, flies 30 frames, then forces the
    /// height below zero so the fall ends the game within 3 frames.
    /// </summary>
    static void Crash(int score)
    {
        Launch(300);
        RunFrames(30);
        G.score = score;
        Fly.flyHeight = -1;
        RunFrames(3);
    }

    [Fact]
    public void CreateAccountRefusesMismatchedEmailsThenCreatesAndVerifies()
    {
        string name = NewName();
        Start();
        Run("click MainMenu CreateNewUser", "frames 1");
        // With the fields still empty, the Create button is drawn in the reddish tint; once all
        // four are filled it turns greenish.
        Assert.Equal(new Color(0.8f, 0.5f, 0.5f, 0.6f), Get<Image>("CreateButton").color);
        Run($"set UserName {name}", "set Password p&w", $"set Email {name}@x.org", "set EmailConfirm other@x.org", "frames 1");
        Assert.Equal(new Color(0.5f, 0.8f, 0.5f, 0.6f), Get<Image>("CreateButton").color);
        Run("click NewUser CreateUser", "frames 1");
        // The email check happens before any request, so the server holds no row for this name and
        // login.php answers with an empty string.
        Assert.Equal("Emails Do Not match!", Banner);
        Assert.Equal("", Server.Get("login.php?username=" + name));

        // Only EmailConfirm is set again, so this relies on the user name, password and email kept
        // from the first attempt.
        Run("click MainMenu Log", "click MainMenu CreateNewUser", $"set EmailConfirm {name}@x.org", "click NewUser CreateUser");
        // The panel closes and the load icon shows at once, while the create request is still
        // pending; the icon hides again two frames later, when the reply arrives.
        Assert.False(Active("NewUser"));
        Assert.True(Active("Icon"));
        Run("frames 2");
        Assert.False(Active("Icon"));
        Assert.Equal("Verification Email Sent!", Banner);
        Assert.True(Active("Verification"));
        // A login.php row starts with the name and password, each followed by a tab, so this
        // checks that the '&' in "p&w" reached the server intact.
        Assert.StartsWith(name + "\tp&w\t", Server.Get("login.php?username=" + name));
        Assert.Contains("UserDisplay/UserName: " + name, Run("show"));
        Run("click Database CloseVerification");
        Assert.False(Active("Verification"));
    }

    [Fact]
    public void NameAlreadyTakenGetsNoVerification()
    {
        string name = NewName();
        Start();
        CreateOnServer(name, "first");
        Run("click MainMenu CreateNewUser", $"set UserName {name}", "set Password pw", "set Email a@x.org", "set EmailConfirm a@x.org",
            "frames 1", "click NewUser CreateUser", "frames 2");
        Assert.False(Active("Verification"));
        Assert.NotEqual("Verification Email Sent!", Banner);
        // The server keeps the first password, showing that the second sign-up did not overwrite
        // the account.
        Assert.StartsWith(name + "\tfirst\t", Server.Get("login.php?username=" + name));
    }

    [Fact]
    public void LogInChecksNameAndPassword()
    {
        string name = NewName();
        Start();
        CreateOnServer(name, "secret");
        // A name the server does not know is refused before the password is checked.
        LogIn("nobody" + name, "secret");
        Assert.Equal("Incorrect Username!", Banner);
        Run($"set LoginUser {name}", "set LoginPass wrong", "click Database Login");
        Assert.True(Active("Icon"));
        Run("frames 1");
        Assert.False(Active("Icon"));
        // A non-zero loadIcon.rot shows that the icon turned while the request was pending.
        Assert.NotEqual("0", Run("get LoadIcon loadIcon.rot").Trim());
        Assert.Equal("Incorrect Password!", Banner);
        Run("set LoginPass secret", "click Database Login", "frames 1");
        Assert.Equal("Logged In!", Banner);
        Assert.Contains("LogInButton/Label: Log Out", Run("show"));
        Assert.True(Active("Play"));
        Assert.True(Active("UserDisplay"));
        // A successful login stores the name under the ES3 key "username", which later starts and
        // score posting read.
        Assert.Equal(name, ES3.Load<string>("username"));
    }

    [Fact]
    public void LoginPanelShowsTheStoredNameAfterAReload()
    {
        string name = NewName();
        Start();
        CreateOnServer(name, "secret");
        LogIn(name, "secret");
        // The second Start reloads the scene; the stored name should come back both into G and
        // into the login field.
        Start();
        Assert.Equal(name, G.userName);
        Run("click MainMenu OpenLogin", "frames 1");
        Assert.Equal(name, Get<InputField>("LoginUser").text);
    }

    [Fact]
    public void LogOutOffersLogInAndHidesThePlayButton()
    {
        string name = NewName();
        Start();
        CreateOnServer(name, "secret");
        LogIn(name, "secret");
        // The online play button shows only while logged in; after logging out it hides, and Log
        // turns back into a button that opens the login panel.
        Assert.True(Active("PlayOnline"));
        Run("click MainMenu Log", "frames 1");
        Assert.Equal("Logged Out!", Banner);
        Assert.Contains("LogInButton/Label: Log In", Run("show"));
        Assert.False(Active("PlayOnline"));
        Run("click MainMenu Log", "frames 1");
        Assert.True(Active("Login"));
    }

    [Fact]
    public void PostScoreLoggedInPostsThenGoesBackToTheMenu()
    {
        string name = NewName();
        Start(true);
        CreateOnServer(name, "secret");
        LogIn(name, "secret");
        Crash(4321);
        globalBehaviour old = G;
        Run("click Database PostScore", "frames 1");
        // The old G testing false means the scene reloaded after the post, one frame after the
        // click.
        Assert.False(old);
        Assert.True(Active("Play"));
        // Leaderboard rows carry "-name-score-", so this finds this player's posted score.
        Assert.Contains($"-{name}-4321-", Server.Get("loadLeaderboard.php"));
    }

    [Fact]
    public void PostScoreNotLoggedInGoesStraightBack()
    {
        Start(true);
        Crash(99);
        globalBehaviour old = G;
        // With no login, no request is made: no load icon shows, and the reload follows on the
        // next frame with slow time cleared.
        Run("click Database PostScore");
        Assert.False(Active("Icon"));
        Run("frames 1");
        Assert.False(old);
        Assert.False(G.slowTime);
    }

    [Fact]
    public void PostScoreRefusedTriesAgainAfterASecond()
    {
        Start(true);
        // The saved login flag and an ES3 name unknown to the server make the server refuse the
        // post. Console.Error is captured so its postHS.php lines can be counted, and it is
        // restored in finally so that later tests still print.
        ES2.Save(1, "logged.txt?tag=loggedIn");
        ES3.Save("username", "nobody" + NewName());
        Crash(5);
        globalBehaviour old = G;
        var log = new System.IO.StringWriter();
        var err = Console.Error;
        Console.SetError(log);
        try { Run("click Database PostScore", "frames 45"); }
        finally { Console.SetError(err); }
        // Two postHS.php lines in 45 frames means exactly one retry; old still being true shows
        // that no reload followed a refusal.
        Assert.Equal(2, log.ToString().Split("postHS.php").Length - 1);
        Assert.True(old);
    }

    [Fact]
    public void CreatedAccountPostsItsScore()
    {
        // A '+' in a query string decodes as a space unless it is escaped, so this name checks the
        // escaping all the way to the leaderboard.
        string name = NewName() + "+1";
        Start(true);
        Run("click MainMenu CreateNewUser", $"set UserName {name}", "set Password pw", $"set Email {name}@x.org", $"set EmailConfirm {name}@x.org",
            "frames 1", "click NewUser CreateUser", "frames 2");
        Crash(777);
        globalBehaviour old = G;
        Run("click Database PostScore", "frames 1");
        Assert.False(old);
        Assert.Contains($"-{name}-777-", Server.Get("loadLeaderboard.php"));
    }

    [Fact]
    public void LeaderboardSortsTabsAndUpdatesThePlayersBests()
    {
        // b contains '-', the same character that separates leaderboard fields, so the parsing
        // must cope with it.
        string me = NewName(), a = NewName(), b = "ann-" + NewName();
        Start();
        // Scores just above nine million place these three rows first, sorted descending as a
        // (9000003), me (9000002), b (9000001); the last two values are distance and combo.
        var rows = new[] { (me, 9000002, 10, 7), (a, 9000003, 5, 9), (b, 9000001, 20, 8) };
        foreach (var (n, score, dist, combo) in rows)
        {
            CreateOnServer(n, "pw");
            Server.Get($"postHS.php?score={score}&distance={dist}&combo={combo}&username={n}&id=0");
        }
        LogIn(me, "pw");
        Run("click MainMenu OpenHighscore", "frames 3");
        highscore hs = Get<highscore>("ScoreTable");
        scoreSlot[] tabs = hs.tabs.Select(t => t.GetComponent<scoreSlot>()).ToArray();
        Assert.Equal(new[] { a, me, b }, tabs.Take(3).Select(t => t.username));
        // The first three tabs get gold, silver and bronze backgrounds.
        Assert.Equal(new Color(0.9f, 0.8f, 0.5f, 1), tabs[0].backImage.color);
        Assert.Equal(new Color(0.75f, 0.75f, 0.75f, 1), tabs[1].backImage.color);
        Assert.Equal(new Color(0.4f, 0.3f, 0.2f, 1), tabs[2].backImage.color);
        Assert.Equal("9000003", tabs[0].scoreText.text);
        // The rank shown is the player's place, second, and loading the board writes the player's
        // best score and combo (7) into ES2.
        Assert.Equal("2", hs.rankText.text);
        Assert.Equal(9000002, ES2.Load<int>("highscore.txt?tag=score"));
        Assert.Equal(7, ES2.Load<int>("highscore.txt?tag=maxCombo"));

        Run("click ScoreTable ToCombo", "frames 2");
        tabs = hs.tabs.Select(t => t.GetComponent<scoreSlot>()).ToArray();
        int[] combos = tabs.Select(t => int.Parse(t.scoreText.text)).ToArray();
        Assert.Equal(combos.OrderByDescending(c => c), combos);
        // After the switch to combo order, every ScoreSlot clone must still belong to a tab, so
        // the rebuild leaves none behind.
        Assert.Equal(hs.tabs.Count, Engine.Objects.Count(o => o.name == "ScoreSlot(Clone)"));
    }
}
