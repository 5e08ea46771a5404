using UnityEngine;

/// <summary>
/// Start and Update are empty; this component adds no behaviour.
/// </summary>
public class sci : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
