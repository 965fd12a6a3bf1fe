// Runs the game as the host does: the GameServer stand-in in-process on a free port with the given
// state, then `00. Intro`, driven by the host's typed commands.
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json.Nodes;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each instance owns a port and a temporary state file, and must be disposed to stop the server
/// and delete the file. Tests run one at a time because they share the engine, the console and
/// GAME_NET.
/// </summary>
public sealed class Game : IDisposable
{
    readonly GameServer.Server server;
    readonly string stateFile = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".json");
    public readonly StringWriter log = new StringWriter();

    public Game(string state = null, bool serverUp = true)
    {
        // Binding to port 0 lets the system pick a free port, which is read and then released so
        // the server can take it.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        if (state != null) File.WriteAllText(stateFile, state);
        // With state null no file is written, and the server starts with no users or weeks.
        // Without a server, every request gives empty text.
        if (serverUp) server = new GameServer.Server(port, stateFile);
        // The engine stub's WWW sends every request to GAME_NET, so this points the game at this
        // server.
        Environment.SetEnvironmentVariable("GAME_NET", "http://127.0.0.1:" + port);
        // Debug.Log writes to the console in the engine stub, so log collects the game's messages
        // for tests to read.
        Console.SetOut(log);
        Run();
    }

    /// <summary>A new run of the program against the same server.</summary>
    public void Run()
    {
        EngineLoop.Reset();
        Scenes.Register();
        SceneManager.LoadScene("00. Intro");
        EngineLoop.Step();
    }

    public void Do(params string[] lines)
    {
        foreach (var line in lines) Commands.Run(line);
    }

    public T Get<T>(string name) => GameObject.Find(name).GetComponent<T>();
    public string Text(string name) => Get<UnityEngine.UI.Text>(name).text;
    /// <summary>
    /// Reads the file the server rewrites after each game request. It throws if no state was given
    /// and no request has been answered yet.
    /// </summary>
    public JsonNode Saved => JsonNode.Parse(File.ReadAllText(stateFile));

    public void Dispose()
    {
        server?.Stop();
        EngineLoop.Reset();
        File.Delete(stateFile);
    }

    /// <summary>
    /// Same shape as the server's new user, but with the given nick and nation, and Dog rather than
    /// Cat as the main avatar.
    /// </summary>
    public static JsonObject User(string nick, string nation = "KR") => new JsonObject
    {
        ["nick"] = nick, ["nation"] = nation, ["gold"] = 3000, ["item"] = 0, ["profile"] = 0,
        ["avatars"] = new JsonArray("Cat", "Dog", "Penguin"), ["main"] = new JsonObject { ["avatar"] = "Dog" },
        ["equip"] = new JsonObject
        {
            ["Cat"] = new JsonObject { ["skin"] = "CatA", ["face"] = "Face01" },
            ["Dog"] = new JsonObject { ["skin"] = "DogA", ["face"] = "Face01" },
            ["Penguin"] = new JsonObject { ["skin"] = "PenguinA", ["face"] = "Face01" }
        },
        ["inventory"] = new JsonArray(), ["record"] = new JsonObject { ["win"] = 0, ["lose"] = 0 }
    };

    /// <summary>
    /// Week keys come from the same current UTC date the server uses, so thisWeek and lastWeek sit
    /// where it looks them up.
    /// </summary>
    public static string State(JsonObject users, JsonObject thisWeek = null, JsonObject lastWeek = null) => new JsonObject
    {
        ["users"] = users,
        ["weeks"] = new JsonObject { [GameServer.Server.Week(0)] = thisWeek ?? new JsonObject(), [GameServer.Server.Week(-1)] = lastWeek ?? new JsonObject() }
    }.ToJsonString();

    /// <summary>A model's skin, face and what is attached to it (accessories, crown, picks).</summary>
    public static string Look(GameObject model) =>
        string.Join(" ", model.GetComponentsInChildren<Transform>().Select(t => t.name).Where(n => n.EndsWith("(Clone)"))
            .Prepend(model.transform.Find("Mesh/Face01").GetComponent<Renderer>().material.name).Prepend(model.name).Distinct());

    /// <summary>
    /// Returns the first child of the holder, where the scripts place the avatar model.
    /// </summary>
    public static GameObject Avatar(string holder) => GameObject.Find(holder).transform.GetChild(0).gameObject;
}
