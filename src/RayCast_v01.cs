/*
 * Each frame casts a ray from the centre of the first-person camera along its forward axis, up to
 * 10 units. If it hits a UserPointsStamp_v01, a left click opens its zoom canvas and a right click
 * closes it.
 */
using UnityEngine;

public class RayCast_v01 : MonoBehaviour
{
    private Camera fpsCam;
    private float rayCastDistance = 10.0f;

    void Start()
    {
        this.fpsCam = GameObject.Find(Parameters.FPSIIName).GetComponent<Camera>();
        
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;
        // The viewport point (0.5, 0.5) at depth 0 is the camera's own position at the centre of
        // the screen.
        if (Physics.Raycast(fpsCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f)), fpsCam.transform.forward, out hit, rayCastDistance))
        {
            UserPointsStamp_v01 userPointsStamp = hit.collider.GetComponent<UserPointsStamp_v01>();
            if ( userPointsStamp != null)
            {
             if (Input.GetMouseButtonDown(0))
             {
                 userPointsStamp.openZoomCanvas(command: true);
             }
             if (Input.GetMouseButtonDown(1))
             {
                    userPointsStamp.openZoomCanvas(command: false);
             }
            }
        }
    }
}
