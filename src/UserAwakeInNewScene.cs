/*
 * On load, moves this object to the position and rotation saved in ScenesPersistentData, unless
 * the saved position is exactly the origin.
 */
using UnityEngine;

public class UserAwakeInNewScene : MonoBehaviour
{
    void Awake()
    {
        Debug.Log("User awake");
        if (!ScenesPersistentData.userPosition.Equals(new Vector3(0.0f, 0.0f, 0.0f)))
        {
            Debug.Log("Take user to position " + ScenesPersistentData.userPosition.ToString());
            gameObject.transform.SetPositionAndRotation(ScenesPersistentData.userPosition, ScenesPersistentData.userRotation);
        }
    }
}
