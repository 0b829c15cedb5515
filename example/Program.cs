using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: does the engine's part for the player (StartScenes fills InitScene and MainMenu as they
// load), presses Play for age 5 in the menu and ends when the map has loaded, printing the log.
Host.PrintLog = true;
SceneManager.activeSceneChanged += (last, next) => Console.WriteLine($"scene {next.name}, frame {Time.frameCount}");
StartScenes.Start();
StartScenes.StepUntilScene("MainMenu", 1f);
Host.StepSeconds(2f);
Host.ClickUI(StartScenes.PlayButton5.gameObject);
Console.WriteLine("Play (age 5)");
bool map = StartScenes.StepUntilScene("Map", 2f);
return map ? 0 : 1;
