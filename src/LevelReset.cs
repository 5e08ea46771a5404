/*
 * Reloads the first loaded scene, looked up by name, when this object is clicked.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class LevelReset : MonoBehaviour, UnityEngine.EventSystems.IPointerClickHandler {

	public void OnPointerClick (UnityEngine.EventSystems.PointerEventData data) {
		
		// Loads in single mode, replacing all loaded scenes.
		SceneManager.LoadScene(SceneManager.GetSceneAt(0).name);
	}
	// Update is called once per frame
	void Update () {
	
	}
}
