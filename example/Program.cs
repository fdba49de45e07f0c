using System;
using Steamworks;
using UnityEngine;

// Plays Unity's part: builds the scene, loads it and plays it from the commands on standard input.
// "--steam NAME" starts the stand-in Steam client signed in as NAME.
int steam = Array.IndexOf(args, "--steam");
SteamManager.SignIn(steam >= 0 && steam + 1 < args.Length ? args[steam + 1] : null);
Scene.Build();
// Every Start runs and the first frame is shown before a player can act.
Engine.Frame();
string line;
while (Engine.Running && (line = Console.ReadLine()) != null)
{
    Commands.Run(line, Console.Out);
}
