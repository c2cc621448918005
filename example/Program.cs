// The start: builds the scenes from the game's classes and plays them from commands typed one a
// line (see README.md); EOF or "quit" ends.
using System;
using UnityEngine;

Scenes.Register();
Host.Start("MainMenu");
Commands.Run("wait 0");
string line;
while (!Host.QuitRequested && (line = Console.ReadLine()) != null && line.Trim() != "quit")
    Commands.Run(line);
Host.Shutdown();
