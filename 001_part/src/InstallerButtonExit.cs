/*
 * Writes CODE_TRUE to the installer output file, then quits only once analytics sending calls
 * back.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstallerButtonExit : MonoBehaviour
{
	void OnClick()
	{
		XFile.WriteAllText(InstallerService.outputFilePath, InstallerService.CODE_TRUE);

		AnalyticsManager.SendEventsDataToServer(
			() => 
			{
				Application.Quit();
			}
		);
	}
}
