// The host program: it registers the game's scenes, opens the main menu and hands the terminal to the
// stand-in engine's host.
using UnityEngine;

Scenes.Register();
Host.Start("MainMenu");
Host.Run(Console.In);
