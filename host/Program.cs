// The engine's part: registers the scenes, loads the main menu, then runs one typed command a line
// until the input ends or the game quits, and destroys the scene at the end.
using System;
using System.Globalization;
using UnityEngine;
using UnityEngine.SceneManagement;

CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
bool quit = false;
Application.quitting += () => quit = true;
Scenes.Register();
SceneManager.LoadScene("MainMenu");
for (string line; !quit && (line = Console.ReadLine()) != null;)
    Commands.Run(line);
PlayerLoop.Unload();
