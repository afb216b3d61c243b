// Stand-in for the Unity engine (UnityEngine.dll): immediate-mode GUI. OnGUI runs once a frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class GUI
	{
		internal static void RunOnGUI(List<MonoBehaviour> scripts)
		{
			foreach (MonoBehaviour mb in scripts) Engine.Message(mb, "OnGUI");
		}
	}
}
