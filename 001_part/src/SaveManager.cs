using UnityEngine;

/// <summary>
/// Applies save states kept in persistentDataPath/SaveStates/ to the running scene.
/// </summary>
public class SaveManager : MonoBehaviour
{
	public static SaveManager Instance
	{
		get { return (SaveManager)XBehaviour.GetSingleInstance<SaveManager>(); }
	}

	/// <summary>
	/// fileName has no ".xml". Sets the main camera, the current step (when the scene has an
	/// HtmlManager) and the active state of each saved selectable found by name in the scene. A
	/// missing or empty file changes nothing.
	/// </summary>
	public void LoadSaveStateNow(string fileName)
	{
		SaveState state = SaveStateManipulator.LoadSaveState(Application.persistentDataPath + "/SaveStates/" + fileName);
		if(state == null)
		{
			Debug.LogWarning("Save state '" + fileName + "' is missing or empty!");
			return;
		}
		SaveState.SaveStateData data = state.data;

		Camera camera = Camera.main;
		if(camera != null)
		{
			camera.transform.position = data.cameraPosition;
			// A rotation never saved reads back as all zeros, which is no rotation at all.
			if(Quaternion.Dot(data.cameraRotation, data.cameraRotation) > 0.0f)
				camera.transform.rotation = data.cameraRotation;
		}

		if(!string.IsNullOrEmpty(data.currentStep) && FindObjectOfType(typeof(HtmlManager)) != null)
			HtmlManager.Instance.SelectStepByID(data.currentStep);

		if(data.selectables != null)
		{
			foreach(SavedSelectedObject selectable in data.selectables)
			{
				GameObject target = string.IsNullOrEmpty(selectable.objID) ? null : GameObject.Find(selectable.objID);
				if(target != null)
					target.SetActive(selectable.active);
			}
		}
	}
}
