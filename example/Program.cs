using System;
using UnityEngine;
using UnityEngine.SceneManagement;

// The start: does the engine's part for the player, printing the log as it goes.
Host.PrintLog = true;
Host.Reset();
Host.StartPlayer();
Host.StepSeconds(1);
Console.WriteLine($"scene {SceneManager.GetActiveScene().name}, frame {Time.frameCount}");
