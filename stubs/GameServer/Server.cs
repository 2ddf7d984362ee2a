// Stand-in for the game's web server (chat, promo codes, ads frequency).
// The real server is not here and is not rebuilt; this one keeps everything in memory.
using System.Security.Cryptography;

public static class Server
{
    // args: --urls http://127.0.0.1:PORT, --ads-freq N (default 3), --chat-disabled "reason"
    public static WebApplication Create(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Logging.SetMinimumLevel(LogLevel.Warning);
        var app = builder.Build();

        var adsFreq = app.Configuration["ads-freq"] ?? "3";
        var chatDisabled = app.Configuration["chat-disabled"];
        var gate = new object();
        var chat = new List<string> { "support:Добро пожаловать в чат!:#808080ff" };
        var banned = new HashSet<string>();
        var promos = new List<(string Code, string Prize, string OneTime)>();
        var used = new List<string>();

        static IResult Text(string s) => Results.Text(s, "text/plain; charset=utf-8");
        static string Clean(string s) => (s ?? "").Replace(':', ' ').Replace('\n', ' ').Replace('\r', ' ');

        var g = app.MapGroup("/MyMyValerka");
        g.MapGet("/Chat/getChat.php", () =>
        {
            if (chatDisabled != null) return Text("DISABLED" + chatDisabled);
            lock (gate) return Text(string.Join("\n", chat));
        });
        g.MapGet("/Chat/send.php", (HttpRequest r) =>
        {
            var nick = r.Query["nickName"].ToString();
            lock (gate)
            {
                if (banned.Contains(nick)) return Text("banned");
                var color = r.Query["color"].ToString();
                chat.Add($"{Clean(nick)}:{Clean(r.Query["message"])}:{(color == "" ? "black" : Clean(color))}");
            }
            return Text("ok");
        });
        g.MapGet("/Chat/banUser.php", (HttpRequest r) =>
        {
            var nick = r.Query["nickName"].ToString();
            lock (gate)
            {
                if (banned.Remove(nick)) return Text("unbanned");
                banned.Add(nick);
                return Text("banned");
            }
        });
        g.MapGet("/Chat/clear.php", () => { lock (gate) chat.Clear(); return Text("ok"); });
        g.MapGet("/PromoCodes/addPromo.php", (HttpRequest r) =>
        {
            var code = RandomNumberGenerator.GetString("abcdefghijklmnopqrstuvwxyz0123456789", 8);
            var oneTime = r.Query["oneTime"] == "lot" ? "lot" : "oneTime";
            lock (gate) promos.Add((code, r.Query["prize"].ToString(), oneTime));
            return Text(code);
        });
        g.MapGet("/PromoCodes/checkPromo.php", (HttpRequest r) =>
        {
            var code = r.Query["promoCode"].ToString().ToLowerInvariant();
            lock (gate)
            {
                var i = promos.FindIndex(p => p.Code == code);
                if (i < 0) return Text("notFound");
                var p = promos[i];
                if (p.OneTime == "oneTime")
                {
                    promos.RemoveAt(i);
                    used.Add($"{p.Code} {p.Prize} {r.Query["nickName"]}");
                }
                return Text("get" + p.Prize);
            }
        });
        g.MapGet("/PromoCodes/promos.txt", () =>
        {
            lock (gate) return Text(string.Join("\n", promos.Select(p => $"{p.Code} {p.Prize} {p.OneTime}")));
        });
        g.MapGet("/PromoCodes/usedPromos.txt", () => { lock (gate) return Text(string.Join("\n", used)); });

        app.MapGet("/app/Ads/adsFreqAndroid.txt", () => Text(adsFreq));
        app.MapGet("/app/Ads/adsFreqIOS.txt", () => Text(adsFreq));
        return app;
    }

    public static void Main(string[] args) => Create(args).Run();
}
