using System;
using UnityEngine;

// Runs one stage as the engine would: dotnet run --project example -- <stage> <level>
int stageNumber = args.Length > 0 ? int.Parse(args[0]) : 1;
int levelNumber = args.Length > 1 ? int.Parse(args[1]) : 1;

Stage stage = new Stage();
stage.Begin(stageNumber, levelNumber);
Console.WriteLine("Stage " + stageNumber + ", level " + levelNumber);
// Spawned cargo is told apart by the suffix that Instantiate gives every copy.
foreach (GameObject gameObject in Engine.Scene)
	if (gameObject.name.EndsWith("(Clone)"))
		Console.WriteLine("cargo: " + gameObject.name + " at " + gameObject.transform.position);

Input.axes["Vertical"] = 1;
stage.Run(1);
Console.WriteLine("timer before Startline: " + stage.Car.GUITextStageTime.text);
stage.Cross("Startline");
stage.Run(6);
Console.WriteLine("timer after 6 s: " + stage.Car.GUITextStageTime.text + ", speed " + stage.Car.CurrentSpeed + " km/h, distance " + stage.Car.DistanceTravelledWithCargo.ToString("F1"));
stage.Cross("Finishline");
// The results scene loads three seconds after the finish, so at 2.9 s none is loaded yet and the
// next 0.2 s passes the mark.
stage.Run(2.9f);
Console.WriteLine("scene 2.9 s after Finishline: " + (Application.loadedLevelName ?? "none yet"));
stage.Run(0.2f);
Console.WriteLine("timer after Finishline: " + stage.Car.GUITextStageTime.text);

string key = "Stage" + stageNumber + "Level" + levelNumber;
Console.WriteLine("FinishedTime: " + PlayerPrefs.GetFloat("FinishedTime", 0));
Console.WriteLine(key + "Succeeded: " + PlayerPrefs.GetInt(key + "Succeeded", 0));
Console.WriteLine(key + "BestTime: " + PlayerPrefs.GetFloat(key + "BestTime", 0));
Console.WriteLine("NewBestTime: " + PlayerPrefs.GetInt("NewBestTime", 0));
Console.WriteLine("scene loaded: " + Application.loadedLevelName);
