/*
 * Moves this object to a clicked footstep marker with a NavMeshAgent and turns the agent off on
 * arrival. The agent and the MeshCollider of the object named NavMesh are always switched in
 * opposite ways: the collider is on while the agent is off, and off while it walks.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.AI;

public class FootstepsNavigation_bak20220322 : MonoBehaviour
{

    Camera fpsCam;
    // Start is called before the first frame update
    void Start()
    {
        // The camera is found by the name held in Parameters.FPSIIName; clicks are cast from it.
        fpsCam = GameObject.Find(Parameters.FPSIIName).GetComponent<Camera>();
           
        gameObject.GetComponent<NavMeshAgent>().isStopped= true;
        gameObject.GetComponent<NavMeshAgent>().enabled = false;            
        GameObject.Find("NavMesh").GetComponent<MeshCollider>().enabled = true;
    }

    // Update is called once per frame
    void Update()
    {
        // Detect if left mouse clicked
        if (Input.GetMouseButtonDown(0))
        {

            // Get the rays
            Vector3 origin = fpsCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0));
            Ray rayOrigin = Camera.main.ScreenPointToRay(Input.mousePosition);

            RaycastHit hit;

            // Find the object with the selected (hit) tag
            if (Physics.Raycast(origin, fpsCam.transform.forward, out hit, 200f))
            {
                // The ray starts at the centre of the first-person camera's view and reaches at
                // most 200 units; only hits on objects tagged Footsteps start a walk.
                if (hit.transform != null && hit.transform.tag == "Footsteps")
                {
                    Debug.Log("HIT " + hit.transform.tag + " -> " + hit.transform.name);
                    gameObject.GetComponent<NavMeshAgent>().enabled = true;
                    GameObject.Find("NavMesh").GetComponent<MeshCollider>().enabled = false;
                    gameObject.GetComponent<NavMeshAgent>().destination = hit.transform.position;
                    gameObject.GetComponent<NavMeshAgent>().SetDestination(hit.transform.position);

                }
            }

        }

        // pathPending is checked first so remainingDistance isn't read before the path is
        // computed; within 0.1 units the walk ends.
        if (gameObject.GetComponent<NavMeshAgent>().enabled && !gameObject.GetComponent<NavMeshAgent>().pathPending)
        {
            if (gameObject.GetComponent<NavMeshAgent>().remainingDistance < 0.1)
            {
                Debug.Log("Stop! Remaining distance: " + gameObject.GetComponent<NavMeshAgent>().remainingDistance);
                gameObject.GetComponent<NavMeshAgent>().isStopped = true;
                gameObject.GetComponent<NavMeshAgent>().enabled = false;                
                GameObject.Find("NavMesh").GetComponent<MeshCollider>().enabled = true;
            }
        }
    }
}
