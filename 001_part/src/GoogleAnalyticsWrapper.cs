using UnityEngine;

public class GoogleAnalyticsWrapper : MonoBehaviour {
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
	}
	
	/// <summary>
	/// This calls a static Java method through JNI, so it only works in an Android player.
	/// </summary>
	public static void StartSession() {
		AndroidJavaClass activityClass = new AndroidJavaClass ("com.zalrevia.googleanalyticsplugin.GoogleAnalyticsPlugin");
		activityClass.CallStatic("startSession");
	}
}
