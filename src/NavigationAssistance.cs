using UnityEngine;
using UnityEngine.AI;

/// <summary>
/// Gaze-driven walk: resting the crosshair on a "NavigationAssistancePoints" object for 2 seconds,
/// or clicking, moves the player with a NavMeshAgent. The CharacterController takes over again once
/// the target is reached.
/// </summary>
public class NavigationAssistance : MonoBehaviour
{
    public bool activeNavigationAssistance = false;
    public GameObject navigationElements;

    Camera fpsCam;
    float timeLeft = 2f;
    const float timeLimit = 2f;

    private float gotStuckTimer = gotStuckTimeLimit;
    const float gotStuckTimeLimit = 1f;
    private Vector3 gotStuckPosition;

    // Start is called before the first frame update
    void Start()
    {
        if (activeNavigationAssistance)
            navigationElements.SetActive(true);
        else
            navigationElements.SetActive(false);

        // Find the FPSController main camera
        fpsCam = GameObject.Find(Parameters.FPSIIName).GetComponent<Camera>();

        // The agent stays stopped and disabled while idle. It is enabled only for a gaze-triggered
        // walk.
        gameObject.GetComponent<NavMeshAgent>().isStopped = true;
        gameObject.GetComponent<NavMeshAgent>().enabled = false;
    }

    // Update is called once per frame
    void Update()
    {
        RaycastHit hit;

        // Ray goes from the screen centre along the view direction, up to 200 units.
        if (Physics.Raycast(fpsCam.ViewportToWorldPoint(new Vector3(0.5f, 0.5f, 0f)), fpsCam.transform.forward, out hit, 200f))
        {
            if (hit.transform != null && hit.transform.tag == "NavigationAssistancePoints")
            {
                // The dwell timer counts down only while a point is under the crosshair. Looking
                // at anything else resets it to 2 seconds. After it runs out, it starts again, so
                // the destination is set again every 2 seconds the gaze stays on the point.
                this.timeLeft -= Time.deltaTime;

                if (Input.GetMouseButtonDown(0) || this.timeLeft <= 0f)
                {
                    this.timeLeft = timeLimit;
                    // Enable agent
                    gameObject.GetComponent<NavMeshAgent>().enabled = true;

                    // Disable collider of custom NavMesh
                    for (int i = 0; i < GameObject.FindGameObjectsWithTag("WalkableAreaForNavMesh").Length; i++)
                        GameObject.FindGameObjectsWithTag("WalkableAreaForNavMesh")[i].GetComponent<MeshCollider>().enabled = false;

                    gameObject.GetComponent<NavMeshAgent>().destination = hit.transform.position;
                    gameObject.GetComponent<NavMeshAgent>().SetDestination(hit.transform.position);
                    // A value of exactly gotStuckTimeLimit means no start position has been sampled yet
                    // for the stuck check below.
                    this.gotStuckTimer = gotStuckTimeLimit;
                }
            }
            else
                this.timeLeft = timeLimit;
        }

        // Enable character controller once a path is ready
        if (!gameObject.GetComponent<NavMeshAgent>().enabled)
        { }
        else if (gameObject.GetComponent<NavMeshAgent>().pathPending)
        { }
        else if (gameObject.GetComponent<NavMeshAgent>().enabled)
            gameObject.GetComponent<CharacterController>().enabled = true;

        // Handle if agent is enabled and is trying to reach target
        if (!gameObject.GetComponent<NavMeshAgent>().enabled)
        { }
        else if (gameObject.GetComponent<NavMeshAgent>().pathPending)
        { }
        else if (gameObject.GetComponent<NavMeshAgent>().remainingDistance > 0.1)
        { }
        else if (gameObject.GetComponent<NavMeshAgent>().remainingDistance < 0.1)
        {
            // Arrival means a remaining distance under 0.1. A distance of exactly 0.1 matches
            // neither branch for that frame.
            Debug.Log("Stop! Remaining distance: " + gameObject.GetComponent<NavMeshAgent>().remainingDistance);

            // Disable agent
            gameObject.GetComponent<NavMeshAgent>().isStopped = true;
            gameObject.GetComponent<NavMeshAgent>().enabled = false;

            // Enable collider of custom NavMesh
            for (int i = 0; i < GameObject.FindGameObjectsWithTag("WalkableAreaForNavMesh").Length; i++)
                GameObject.FindGameObjectsWithTag("WalkableAreaForNavMesh")[i].GetComponent<MeshCollider>().enabled = true;
        }

        // Disable character controller while the agent is moving
        if (!gameObject.GetComponent<NavMeshAgent>().enabled)
        { }
        else if (gameObject.GetComponent<NavMeshAgent>().remainingDistance > 0.1)
            gameObject.GetComponent<CharacterController>().enabled = false;

        // Handle if FPSController is stuck at a nevMesh area
        if (!gameObject.GetComponent<NavMeshAgent>().enabled)
        { }
        else if (gameObject.GetComponent<NavMeshAgent>().remainingDistance > 0.1)
        {
            // The exact comparison holds because the timer is only ever reset to gotStuckTimeLimit.
            if (gotStuckTimer == gotStuckTimeLimit)
            {
                gotStuckPosition = gameObject.transform.position;
                gotStuckTimer -= Time.deltaTime;
                return;
            }

            gotStuckTimer -= Time.deltaTime;
            Debug.Log("Stuck timer value " + gotStuckTimer);
            Debug.Log("Stuck distance" + Vector3.Distance(gotStuckPosition, gameObject.transform.position));

            // If about a second has passed and the player moved less than 1 unit, it is placed at
            // the destination raised by 1.5. For example, a destination at y 0 puts it at y 1.5.
            // If it moved further, a new start position is sampled for the next second.
            if (gotStuckTimer <= 0 && Vector3.Distance(gotStuckPosition, gameObject.transform.position) < 1)
            {
                Vector3 moveTo = gameObject.GetComponent<NavMeshAgent>().destination;
                moveTo.y += 1.5f;
                gameObject.transform.position = moveTo;

                // Disable agent, and hand the player back to the character controller
                gameObject.GetComponent<NavMeshAgent>().enabled = false;
                gameObject.GetComponent<CharacterController>().enabled = true;

                // Enable collider of custom NavMesh
                for (int i = 0; i < GameObject.FindGameObjectsWithTag("WalkableAreaForNavMesh").Length; i++)
                    GameObject.FindGameObjectsWithTag("WalkableAreaForNavMesh")[i].GetComponent<MeshCollider>().enabled = true;

                gotStuckTimer = gotStuckTimeLimit;
            }
            else if (gotStuckTimer <= 0)
                gotStuckTimer = gotStuckTimeLimit;

        }

    }

}
