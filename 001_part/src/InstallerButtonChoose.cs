/*
 * OnClick asks the assigned InstallerSystem to show the package selection.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstallerButtonChoose : MonoBehaviour
{
	public InstallerSystem installerSystem;

	private void OnClick()
	{
		this.installerSystem.ShowSelectPackages();
	}
}
