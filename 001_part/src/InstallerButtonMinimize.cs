/*
 * OnClick minimizes the application window through XApplication.SetWindowMode.
 */
using UnityEngine;
using UnityEngine.UI;

public class InstallerButtonMinimize : MonoBehaviour
{
	private void OnClick()
	{
		XApplication.SetWindowMode(XApplication.WindowMode.Minimized);
	}
}
