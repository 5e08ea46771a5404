/*
 * Moves the player with a NavMeshAgent to footstep markers chosen by gaze. Each frame, a ray from
 * the camera centre looks for an object tagged "Footsteps". A click, or aiming at footstep markers
 * for timeLimit seconds, enables the agent and sends it to the marker. While the agent moves, the
 * "NavMesh" object's collider is off. On arrival the agent is stopped and disabled again and the
 * collider turned back on.
 */
using UnityEngine;
using UnityEngine.AI;

public class FootstepsNavigation : MonoBehaviour
{
    private Camera fpsCam;
    private float timeLeft = 2; // a second is more than enough for the player to take a footstep
    private const float timeLimit = 2;
    void Start()
    {
        fpsCam = GameObject.Find(Parameters.FPSIIName).GetComponent<Camera>();
        gameObject.GetComponent<NavMeshAgent>().isStopped = true;
        gameObject.GetComponent<NavMeshAgent>().enabled = false;
        GameObject.Find("NavMesh").GetComponent<MeshCollider>().enabled = true;

    }

    // Update is called once per frame
    void Update()
    {
        Ray ray;
        RaycastHit hit;

        Vector3 aim_pos = fpsCam.ViewportToWorldPoint(new Vector3(.5f, .5f, 0));
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        if (Physics.Raycast(aim_pos, fpsCam.transform.forward, out hit, 200))
        {
            if (hit.transform != null && hit.transform.tag == "Footsteps")
            {
                // Example: at 60 frames per second, about 120 frames of steady aim bring the timer
                // to zero. Hitting an untagged object resets it, but a ray that hits nothing
                // leaves it unchanged.
                timeLeft -= Time.deltaTime;
                if (Input.GetMouseButtonDown(0) || timeLeft <= 0)
                {
                    timeLeft = timeLimit;
                    Debug.Log("HIT " + hit.transform.tag + " -> " + hit.transform.name);
                    gameObject.GetComponent<NavMeshAgent>().enabled = true;
                    GameObject.Find("NavMesh").GetComponent<MeshCollider>().enabled = false;
                    gameObject.GetComponent<NavMeshAgent>().destination = hit.transform.position;
                    gameObject.GetComponent<NavMeshAgent>().SetDestination(hit.transform.position);
                }
            }
            else
            {
                timeLeft = timeLimit;
            }
        }
        // Once the agent is disabled on arrival, this stays false until the next target re-enables
        // it.
        if (gameObject.GetComponent<NavMeshAgent>().enabled == true && !gameObject.GetComponent<NavMeshAgent>().pathPending && gameObject.GetComponent<NavMeshAgent>().remainingDistance < 0.1)
        {
            Debug.Log("Stop! Remaining distance: " + gameObject.GetComponent<NavMeshAgent>().remainingDistance);
            gameObject.GetComponent<NavMeshAgent>().isStopped = true;
            gameObject.GetComponent<NavMeshAgent>().enabled = false;
            GameObject.Find("NavMesh").GetComponent<MeshCollider>().enabled = true;

        }

    }

}
