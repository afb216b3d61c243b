/*
 * OnClick asks the assigned InstallerSystem to show the terms of use.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstallerButtonTermsOfUse : MonoBehaviour
{
	public InstallerSystem installerSystem;

	private void OnClick()
	{
		this.installerSystem.ShowTermsOfUse();
	}
}
