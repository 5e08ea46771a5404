/*
 * Bobs the object vertically around its start height: Start records the start position, and each
 * frame Update steps it by a twentieth of moveY toward whichever end it is heading for. For moveY
 * = 1, each step is 0.05, so the swing runs from 1 above to 1 below the start.
 */
using UnityEngine;

public class MoveObjectUpAndDown : MonoBehaviour
{

    [SerializeField] private float moveX;
    [SerializeField] private float moveY;
    [SerializeField] private float moveZ;

    Vector3 initPosition;

    bool directionUp;

    // Start is called before the first frame update
    void Start()
    {
        initPosition = this.gameObject.transform.position;
        directionUp = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Going up, it steps only while still below the top. The first frame that finds it at or
        // past the top flips direction in the else branch.
        if(this.gameObject.transform.position.y < initPosition.y + moveY && directionUp)
        {
            this.gameObject.transform.Translate(new Vector3(0, moveY/20, 0));
        }
        else
        {
            // A flip here lets the downward block below run in the same frame, so the object turns
            // without pausing for a frame.
            if(this.gameObject.transform.position.y >= initPosition.y + moveY)
                directionUp = false;
        }
        if(!directionUp)
        {
            this.gameObject.transform.Translate(new Vector3(0, -1 * (moveY / 20), 0));
            if (this.gameObject.transform.position.y < initPosition.y - moveY)
                directionUp = true;
        }
    }
}
