/*
 * OnClick opens URL, which can be set per button, with Application.OpenURL.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstallerButtonHiperlink : MonoBehaviour
{
	public string URL = "http://dradevo.example";

	private void OnClick()
	{
		Application.OpenURL(this.URL);
	}
}
