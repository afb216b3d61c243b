using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Events are kept in memory, one line each ("SelectScene;name;seconds since start"), until a post
/// to serviceURL succeeds.
/// </summary>
public static class AnalyticsManager
{
	public static string serviceURL = "http://analytics.example/collect";

	private static List<string> events = new List<string>();

	public static void OnSelectScene(string scene)
	{
		events.Add("SelectScene;" + scene + ";" + Time.realtimeSinceStartup.ToString(System.Globalization.CultureInfo.InvariantCulture));
	}

	/// <summary>
	/// Posts the events as the form field "events", one a line. The callback runs when the answer
	/// comes, also after an error; only a post without error clears the events it sent.
	/// </summary>
	public static void SendEventsDataToServer(System.Action callback)
	{
		int sent = events.Count;
		Dictionary<string, string> form = new Dictionary<string, string>();
		form.Add("events", string.Join("\n", events.ToArray()));

		new XConnection(serviceURL, form, XConnection.Mode.None, new XConnection.DataText(delegate(string text, string error)
		{
			if(string.IsNullOrEmpty(error))
				events.RemoveRange(0, sent);
			else
				Debug.LogWarning("Analytics not sent: " + error);
			if(callback != null)
				callback();
		}));
	}
}
