// The Installer scene (see Scenes.cs).
using UnityEngine;

public static partial class Scenes
{
	public static void Installer()
	{
		Add<Camera>("Camera").tag = "MainCamera";
	}
}
