using UnityEngine;

public class MoveVRPlayer : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        player = GameObject.Find("GVR_player");
        q = player.transform.rotation;
        // Height and rotation are captured once, so every teleport keeps the starting height and
        // facing.
        y = player.transform.position.y;
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    /// <summary>
    /// Moves the player to this object's x and z.
    /// </summary>
    public void whenGazeAtiSphere()
    {
        Debug.Log("Move VR player");
        x = gameObject.transform.position.x;
        z = gameObject.transform.position.z;
        player.transform.SetPositionAndRotation(new Vector3(x, y, z), q);
    }

    private GameObject player;
    private float y;
    private Quaternion q;
    private float x;
    private float z;
}
