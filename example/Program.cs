// The host's part: loads the splash and plays the game with the commands read from standard input.
using System;
using UnityEngine;

Host.Start();
string line;
while (!Engine.HasQuit && (line = Console.ReadLine()) != null)
{
    Host.Run(line);
}
if (Engine.HasQuit)
{
    Console.WriteLine("The game has quit.");
}
