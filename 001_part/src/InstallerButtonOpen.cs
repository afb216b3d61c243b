/*
 * OnClick asks the assigned InstallerSystem to open the application.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstallerButtonOpen : MonoBehaviour
{
	public InstallerSystem installerSystem;

	private void OnClick()
	{
		this.installerSystem.OpenApplication();
	}
}
