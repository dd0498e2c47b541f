// The start: plays the host's part for the build's first scene (Splash, one object holding LoadMenu),
// runs frames until another scene loads, and prints which one and when.
using System;
using UnityEngine;

Host.Reset();
new GameObject("LoadMenu").AddComponent<LoadMenu>();
while (Application.loadedLevel == 0)
	Host.Frame();
Console.WriteLine($"Loaded {Application.loadedLevelName} (build index {Application.loadedLevel}) at {Time.time:0.#} s");
