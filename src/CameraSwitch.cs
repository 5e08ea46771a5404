/*
 * Keeps exactly one object of a list active, moving to the next on each call, and shows the active
 * object's name in a UI text.
 */
using UnityEngine;
using UnityEngine.UI;

public class CameraSwitch : MonoBehaviour
{
	public GameObject[] objects;
	public Text text;

	int m_CurrentActiveObject;

	/// <summary>
	/// Only refreshes the label for the current index, which starts at 0; it does not change which
	/// objects are active.
	/// </summary>
	void OnEnable()
	{
		text.text = objects[m_CurrentActiveObject].name;
	}

	public void NextCamera()
	{
		// Wraps past the end: with 3 objects, index 2 gives 0, and index 0 gives 1.
		int nextActiveObject = m_CurrentActiveObject + 1 >= objects.Length ? 0 : m_CurrentActiveObject + 1;

		for (int i = 0; i < objects.Length; i++)
		{
			// Deactivates every other object, so only the chosen one stays active.
			objects[i].SetActive(i == nextActiveObject);
		}

		m_CurrentActiveObject = nextActiveObject;

		text.text = objects[m_CurrentActiveObject].name;
	}
}
