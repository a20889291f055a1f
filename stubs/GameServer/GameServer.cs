// Stand-in for the game's PHP web API (api/PHP/: create.php, sendRegistry.php, login.php, postHS.php,
// loadLeaderboard.php), which can't be had: users and scores are kept in memory, and a verification
// mail is printed instead of sent. It answers whatever host a request names, so the game reaches it
// through the standard HTTP proxy setting. Written from how HSController calls it.
using System.Security.Cryptography;
using System.Text;

public class GameServer
{
    const string SigningKey = "YOUR_SIGNING_KEY";

    class User
    {
        public int id, score, distance, combo;
        public string name, email, pass;
    }

    readonly List<User> users = new List<User>();

    static string Md5(string s) => Convert.ToHexStringLower(MD5.HashData(Encoding.UTF8.GetBytes(s)));

    User Find(string name) => users.FirstOrDefault(u => u.name == name);

    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();
        var server = new GameServer();
        app.MapGet("/api/PHP/{script}", (string script, HttpRequest request) =>
        {
            lock (server) return server.Answer(script, name => request.Query[name].ToString());
        });
        return app;
    }

    IResult Answer(string script, Func<string, string> q)
    {
        switch (script)
        {
            case "create.php":
                if (q("sy") != Md5(q("user") + q("pass") + SigningKey)) return Results.StatusCode(403);
                if (q("user") == "" || Find(q("user")) != null) return Results.Conflict("error: name taken");
                users.Add(new User { id = users.Count + 1, name = q("user"), email = q("email"), pass = q("pass") });
                return Results.Text("Created");
            case "sendRegistry.php":
                string link = q("link"), name = Uri.UnescapeDataString(link.Substring(link.IndexOf("user=") + 5));
                if (q("ekwir") != Md5(name + SigningKey)) return Results.StatusCode(403);
                Console.WriteLine($"Mail to {q("email")}: confirm the account {name} at {link}");
                return Results.Text("Sent");
            case "login.php":
                User user = Find(q("username"));
                return Results.Text(user == null ? "" : user.name + "\t" + user.pass + "\t" + user.id);
            case "postHS.php":
                User poster = Find(q("username"));
                if (poster == null) return Results.Text("error: unknown user");
                poster.score = Math.Max(poster.score, int.Parse(q("score")));
                poster.distance = Math.Max(poster.distance, int.Parse(q("distance")));
                poster.combo = Math.Max(poster.combo, int.Parse(q("combo")));
                return Results.Text("Success");
            case "loadLeaderboard.php":
                return Results.Text(string.Join("-", users.Select(u => $"{u.id}-{u.name}-{u.score}-{u.distance}-{u.combo}")));
            default:
                return Results.NotFound();
        }
    }

    public static void Main(string[] args) => Build(args).Run();
}
