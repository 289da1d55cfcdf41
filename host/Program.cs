using System;
using System.IO;
using UnityEngine;

// The console host: starts the game and reads commands, one a line, until quit or the end of input.
string data = Environment.GetEnvironmentVariable("GAME_DATA_DIR") ?? Path.Combine(Environment.CurrentDirectory, "savedata");
Console.WriteLine("The game starts on its menu. Type a command (help lists them).");
var host = Host.Start(data);
string line;
while ((line = Console.ReadLine()) != null && host.Execute(line)) { }
// As the engine does when the game quits.
PlayerPrefs.Save();
