/*
 * Switches scenes after closing the child pause menu, or opens a URL.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class SceneAndURLLoader : MonoBehaviour
{
	PauseMenu m_PauseMenu;

	void Awake()
	{
		m_PauseMenu = GetComponentInChildren<PauseMenu>();
	}

	public void SceneLoad(string sceneName)
	{
		// Closes the menu before the scene is replaced.
		m_PauseMenu.MenuOff();

		SceneManager.LoadScene(sceneName);
	}

	public void LoadURL(string url)
	{
		// Hands the URL to the platform's default handler.
		Application.OpenURL(url);
	}
}
