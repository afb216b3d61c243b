// The Bookcase scene (see Scenes.cs).
using UnityEngine;

public static partial class Scenes
{
	public static void Bookcase()
	{
		Add<Camera>("Camera").tag = "MainCamera";
	}
}
