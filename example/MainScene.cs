// The Main scene (the main menu) (see Scenes.cs).
using UnityEngine;

public static partial class Scenes
{
	public static void MainMenu()
	{
		Add<Camera>("Camera").tag = "MainCamera";
	}
}
