/*
 * OnClick starts installation through the assigned InstallerSystem, passing false.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstallerButtonInstall : MonoBehaviour
{
	public InstallerSystem installerSystem;

	private void OnClick()
	{
		this.installerSystem.Install(false);
	}
}
