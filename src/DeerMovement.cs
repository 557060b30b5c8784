/*
 * Moves a creature between waypoints with a CharacterController, switching at random between
 * walking and standing idle. While running is set, it instead keeps moving at runSpeed with the
 * run animation. Update counts timethink down per frame to decide when to re-pick a waypoint and
 * state, then steers, moves, and applies or clears gravity using this frame's GroundChecking
 * result.
 */
using UnityEngine;

public class DeerMovement : MonoBehaviour
{
    Vector3 moveDirection;
    public float moveSpeed;
    public float runSpeed;
    public bool running;
    public float GravityMult = 1;
    public float Slip = 10;
    public string RunPose = "Run";
	public string IdlePose1 = "Idle";
	public string IdlePose2 = "Idle";
    public string die = "Run";
    public string walkPose = "aimPose";
    float fallvelocity = 0;
    public float DistanceToGround = 0.1f;
    public WaypointGroup waypointGroup;
    public Transform currWayPoint;
    [Tooltip("Minimum Distance to the current way point")]
    public float minDist;
    CharacterController characterController;
    /// <summary>
    /// Makes a running deer re-pick once, so it switches to state 0 without waiting; nothing here
    /// resets it, so this happens once per component.
    /// </summary>
    bool once = false;
    int currWayPointIndex = 0;
    bool isGrounded;
    public int timethink = 0;
    public int state = 0;
    void Start ()
    {
        characterController = GetComponent<CharacterController> ();
        waypointGroup = FindObjectOfType<WaypointGroup> ();
        once = false;
    }

    // Update is called once per frame
    void Update ()
    {
        if (timethink <= 0)
        {
            currWayPoint = waypointGroup.wayPoints[currWayPointIndex];
            timethink = Random.Range(100, 500);
            // While running, state is forced to 0, so the deer never stops.
            if (running)
            {
                state = 0;
            }
            else
            {
                state = Random.Range(0, 2);
            }
        }
        else
        {
            timethink--;
            // Reaching the waypoint forces a re-pick on the next frame with the next index,
            // wrapping to 0 after the last one.
            if (Vector3.Distance(currWayPoint.position, transform.position) <= minDist)
            {
                timethink = 0;
                if (currWayPointIndex >= waypointGroup.wayPoints.Count - 1)
                {
                    currWayPointIndex = 0;
                }
                else if (currWayPointIndex < waypointGroup.wayPoints.Count-1)
                {
                    currWayPointIndex++;
                }
            }
            if (running && !once)
            {
                timethink = 0;
                once = true;
            }
        }

        isGrounded = GroundChecking();

        switch (state)
        {

            case 0:
                if (!running)
                {
                    // The Animation is looked up among the children on each call rather than
                    // cached.
                    GetComponentInChildren<Animation>().CrossFade(walkPose,0.3f);
                }
                else if (running)
                {
				GetComponentInChildren<Animation>().CrossFade(RunPose,0.3f);
                }
                var rot = Quaternion.LookRotation((currWayPoint.position -transform.position).normalized);

                        transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * 5);
                        var targetDirection = ((currWayPoint.position - transform.position).normalized);
                        moveDirection = Vector3.Lerp(moveDirection, targetDirection, Time.deltaTime * Slip);
                    break;

                case 1:
				GetComponentInChildren<Animation>().CrossFade(IdlePose1,0.3f);
				moveDirection = Vector3.zero;
                    break;
            }

        // y is scaled by the same speed as the horizontal move, so falls are faster while running.
        moveDirection.y = fallvelocity;
        if (running)
        {
            characterController.slopeLimit = 75;
            characterController.Move(moveDirection * runSpeed * Time.deltaTime);
        }
        else if(!running)
        {
            characterController.slopeLimit = 45;
            characterController.Move(moveDirection * moveSpeed * Time.deltaTime);
        }

        // Ground is checked before Move, so fallvelocity resets in the same frame; while airborne
        // it drops by 90 * GravityMult per second.
        if (!isGrounded)
        {
            fallvelocity -= 90 * GravityMult * Time.deltaTime;
        }
        else
        {
            fallvelocity = 0;
        }
    }

    /// <summary>
    /// Returns true if the last Move touched ground, or else if a downward ray from the collider
    /// center reaches something within DistanceToGround + 0.1; returns false without a Collider.
    /// </summary>
    public bool GroundChecking()
    {
        if (GetComponent<Collider>())
        {
            if (characterController.isGrounded == true)
            {
                return true;
            }
            else
            {
                RaycastHit hit;


                if (Physics.Raycast(GetComponent<Collider>().bounds.center, -Vector3.up, out hit, DistanceToGround + 0.1f))
                {
                    return true;
                }
                return false;
            }
        }
        else return false;
    }
    void OnControllerColliderHit (ControllerColliderHit hit)
    {
           // Touching an "Enivorment"-tagged object while walking stops the deer until the next
           // pick.
           if(hit.transform.tag == "Enivorment" && !running)
           {
                state = 1;
           }
    }



    public void SetCurrWayPointIndex(int n)
    {
        // The waypoint after n becomes the target at the next pick.
        currWayPointIndex = (n+1);
    }
}
