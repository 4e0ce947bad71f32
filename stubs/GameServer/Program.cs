// Stand-in for the game's server: console entry; usage: GameServer <port> [dataFolder].
using System;
using System.IO;
using System.Threading;

var dataFolder = args.Length > 1 ? args[1] : Path.Combine(AppContext.BaseDirectory, "data");
var server = new GameServer.GameServerStandIn(dataFolder, int.Parse(args[0]));
server.Start();
Console.WriteLine("GameServer stand-in on " + server.BaseUrl + " serving " + Path.GetFullPath(dataFolder));
Thread.Sleep(Timeout.Infinite);
