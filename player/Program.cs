// The start: does the host's part of the Unity player. It puts the first scene's script on a new
// object, runs the host loop until that scene asks for the next level, and prints the level.
// The data folders and the screen size come from the settings in the README.
using System;
using UnityEngine;

public static class Program
{
	public static int Main (string[] args)
	{
		Debug.Log ("[Player] persistentDataPath: " + Application.persistentDataPath);
		Debug.Log ("[Player] streamingAssetsPath: " + Application.streamingAssetsPath);
		new GameObject ("LoadingScene").AddComponent<LoadingSceneScript> ();
		Host.RunUntil (() => Host.LevelAsked != null, 600);
		Console.WriteLine ("Level asked for: " + (Host.LevelAsked ?? "(none)"));
		return 0;
	}
}
