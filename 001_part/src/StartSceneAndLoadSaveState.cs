using UnityEngine;
using System.Collections;

// Start a specific scene state (normally a certain level) and then 
// ask to load a save state file
public class StartSceneAndLoadSaveState : MonoBehaviour {

	public string fileName = string.Empty;

	private void Start () {
		StartCoroutine(AskToLoad());
	}

	/// <summary>
	/// Four frames pass in total before the save state loads, and then this object removes itself.
	/// </summary>
	private IEnumerator AskToLoad() {
		// let all frames pass and maybe some extra ones
		yield return null;
		for(int i=0; i < 3; i++) {
			yield return null;
		}

		SaveManager.Instance.LoadSaveStateNow (fileName);
		Destroy (gameObject);
	}
}
