// Stand-in for the game's server and the IP-country lookup, on HttpListener. GET /api/{id}/{json}
// answers the game, GET / the lookup. State is kept in memory, read from and written back to the
// state file when one is named: {"users": {account: user}, "weeks": {monday: {account: score}}}.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.Json.Nodes;
using System.Threading;

namespace GameServer
{
    public class Server
    {
        public static readonly string[] Avatars = { "Cat", "Dog", "Penguin" };

        readonly HttpListener listener = new HttpListener();
        readonly string path;
        readonly JsonObject state;

        public Server(int port, string path = null)
        {
            this.path = path;
            state = path != null && File.Exists(path)
                ? JsonNode.Parse(File.ReadAllText(path)).AsObject()
                : new JsonObject { ["users"] = new JsonObject(), ["weeks"] = new JsonObject() };
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        public void Stop() => listener.Close();

        /// <summary>The Monday (UTC) that starts this week (0) or an earlier one (-1 is last week).</summary>
        public static string Week(int offset)
        {
            DateTime day = DateTime.UtcNow.Date;
            return day.AddDays(7 * offset - ((int)day.DayOfWeek + 6) % 7).ToString("yyyy-MM-dd");
        }

        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try { context = listener.GetContext(); }
                catch (Exception) { return; }
                string answer = null;
                try { answer = Answer(Uri.UnescapeDataString(context.Request.RawUrl), context.Request.RemoteEndPoint.Address); }
                catch (Exception e) { Console.Error.WriteLine("GameServer: " + e.Message); }
                context.Response.StatusCode = answer == null ? 500 : 200;
                var body = Encoding.UTF8.GetBytes(answer ?? "");
                context.Response.OutputStream.Write(body);
                context.Response.Close();
            }
        }

        string Answer(string url, IPAddress caller)
        {
            if (url == "/")
                return new JsonObject { ["ip"] = caller.ToString(), ["cc"] = Environment.GetEnvironmentVariable("COUNTRY") ?? "KR" }.ToJsonString();
            string rest = url.Substring("/api/".Length);
            var request = JsonNode.Parse(rest.Substring(rest.IndexOf('/') + 1)).AsObject();
            var answer = new JsonObject { ["status"] = "ok", ["result"] = Api(rest.Substring(0, rest.IndexOf('/')) + "/" + request["command"], request) };
            if (path != null) File.WriteAllText(path, state.ToJsonString());
            return answer.ToJsonString();
        }

        JsonNode Api(string command, JsonObject q)
        {
            var users = state["users"].AsObject();
            string account = (string)q["account"];
            var user = users[account] as JsonObject;
            switch (command)
            {
                case "user/login":
                    if (user == null) users[account] = user = NewUser();
                    user["nation"] = (string)q["nation"];
                    var login = new JsonObject { ["user"] = Out(account) };
                    var first = Ranked(-1).FirstOrDefault();
                    if (first.account != null) login["today"] = Out(first.account);
                    return login;
                case "user/nick":
                    user["nick"] = (string)q["nick"];
                    break;
                case "user/avatar":
                    if (user["avatars"].AsArray().Any(a => (string)a == (string)q["avatar"])) user["main"]["avatar"] = (string)q["avatar"];
                    break;
                case "user/get":
                    break;
                case "user/buyItem":
                    if (Int(user["gold"]) < 300) return new JsonObject();
                    user["gold"] = Int(user["gold"]) - 300;
                    user["item"] = Int(user["item"]) + 1;
                    return new JsonObject { ["user"] = Out(account) };
                case "user/buy":
                    if (Int(user["gold"]) < Int(q["price"])) break;
                    user["gold"] = Int(user["gold"]) - Int(q["price"]);
                    user["inventory"].AsArray().Add((string)q["item"]);
                    break;
                case "user/equip":
                    user["equip"][(string)q["avatar"]][(string)q["kind"]] = (string)q["item"];
                    break;
                case "rank/my":
                    var ranked = Ranked(0);
                    int place = Array.FindIndex(ranked, r => r.account == account);
                    return new JsonObject { ["rank"] = place, ["score"] = place < 0 ? 0 : ranked[place].score };
                case "rank/list":
                    return List(Ranked(0).Skip(Int(q["start"])).Take(Int(q["count"])));
                case "rank/prev":
                    return List(Ranked(-1));
                case "game/battle":
                    user["gold"] = Int(user["gold"]) + Int(q["gold"]);
                    string result = q["win"].GetValue<bool>() ? "win" : "lose";
                    user["record"][result] = Int(user["record"][result]) + 1;
                    var week = state["weeks"][Week(0)] as JsonObject;
                    if (week == null) state["weeks"][Week(0)] = week = new JsonObject();
                    week[account] = Int(week[account]) + Int(q["point"]);
                    break;
                default:
                    throw new ArgumentException("unknown command " + command);
            }
            return Out(account);
        }

        static JsonObject NewUser()
        {
            var equip = new JsonObject();
            foreach (var kind in Avatars) equip[kind] = new JsonObject { ["skin"] = kind + "A", ["face"] = "Face01" };
            return new JsonObject
            {
                ["nick"] = "", ["nation"] = "", ["gold"] = 3000, ["item"] = 0, ["profile"] = 0,
                ["avatars"] = new JsonArray(Avatars.Select(a => (JsonNode)a).ToArray()),
                ["main"] = new JsonObject { ["avatar"] = Avatars[0] }, ["equip"] = equip,
                ["inventory"] = new JsonArray(), ["record"] = new JsonObject { ["win"] = 0, ["lose"] = 0 }
            };
        }

        /// <summary>A copy of the user with "ranking", the 1-based place in last week's list (0 when none).</summary>
        JsonObject Out(string account)
        {
            var user = state["users"][account]?.DeepClone().AsObject();
            if (user != null) user["ranking"] = Array.FindIndex(Ranked(-1), r => r.account == account) + 1;
            return user;
        }

        (string account, int score)[] Ranked(int week) =>
            ((state["weeks"][Week(week)] as JsonObject) ?? new JsonObject())
            .Select(p => (p.Key, Int(p.Value))).OrderByDescending(r => r.Item2).ThenBy(r => r.Key, StringComparer.Ordinal).ToArray();

        static JsonObject List(System.Collections.Generic.IEnumerable<(string account, int score)> ranked) =>
            new JsonObject { ["list"] = new JsonArray(ranked.SelectMany(r => new JsonNode[] { r.account, r.score }).ToArray()) };

        static int Int(JsonNode n) => n == null ? 0 : n.GetValueKind() == System.Text.Json.JsonValueKind.String ? int.Parse((string)n) : (int)n;
    }
}
