// The start: loads `00. Intro` as the engine would, then takes a user's taps as typed commands, one a
// line (see README). With --server [state.json] the game server stand-in runs in this process, on the
// port of the setting GAME_NET.
using System;
using UnityEngine.SceneManagement;

if (args.Length > 0 && args[0] == "--server")
{
    var net = new Uri(Environment.GetEnvironmentVariable("GAME_NET") ?? "http://127.0.0.1:9991");
    new GameServer.Server(net.Port, args.Length > 1 ? args[1] : null);
}
Host.Scenes.Register();
SceneManager.LoadScene("00. Intro");
UnityEngine.EngineLoop.Step();
string line;
while ((line = Console.ReadLine()) != null) Host.Commands.Run(line);
