/*
 * Saves screenshot bytes. On Android, a Java plugin's static saveScreenShot receives them with the
 * file name and a localized message. In the Windows or macOS editor they are written under
 * persistentDataPath, replacing any same-named file, and on other platforms nothing happens.
 */
using UnityEngine;
using System.IO;
public class ScreenshotWrapper : MonoBehaviour {
	public static void TakeScreenshot(byte[] image, string fileName) {
		if(Application.platform == RuntimePlatform.Android) {
			AndroidJavaClass activityClass = new AndroidJavaClass ("com.zalrevia.screenshotplugin.ScreenshotPlugin");
			activityClass.CallStatic("saveScreenShot", image, fileName, LanguageManager.GetMessage("SCREENSHOT_SAVED_ANDROID"));
		}else if(Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXEditor) {
			fileName = Application.persistentDataPath + "/" + fileName;
			File.WriteAllBytes(fileName, image);
		}
	}
}
