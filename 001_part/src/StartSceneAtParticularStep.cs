using UnityEngine;

// Start the level/scene in a particular guide step
public class StartSceneAtParticularStep : MonoBehaviour {

	public string stepName = string.Empty;
	public string scene = string.Empty;

	// Update is called once per frame
	private void Update () {
		// Polls every frame until the named scene is loaded, then sets the step once.
		if (Application.loadedLevelName == scene) {
			HtmlManager.Instance.SetInitialStepID(stepName);
			Destroy(gameObject);
		}
	}
}
