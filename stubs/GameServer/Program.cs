// Runs the game server stand-in: dotnet run --project stubs/GameServer -- [port, default 9991] [state.json]
using System;
using System.Threading;

int port = args.Length > 0 ? int.Parse(args[0]) : 9991;
new GameServer.Server(port, args.Length > 1 ? args[1] : null);
Console.WriteLine($"GameServer stand-in on http://127.0.0.1:{port}/");
Thread.Sleep(Timeout.Infinite);
