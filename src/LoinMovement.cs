/*
 * Drives a creature that patrols waypoints, charges and strikes the object tagged "Player", or
 * stalks and kills the object tagged "prey", moving it through a CharacterController. Each frame,
 * Update runs one branch chosen by the Attack, idle and prey flags, and patrols when all three are
 * false. Coming within chaseDistance of the player sets Attack, which nothing here clears. Every
 * branch puts the shared fallvelocity into moveDirection.y, calls Move, and adds gravity when
 * GroundChecking found no ground. The zeroing at the top of the next frame relies on that stored
 * result.
 */
using UnityEngine;

public class LoinMovement : MonoBehaviour
{
    Vector3 moveDirection;
    public float moveSpeed;
	public float runSpeed;
    public float GravityMult = 1;
    public float Slip = 10;
	public string die ="Run";
    public string walkPose = "aimPose";
    public string RunPose = "Run";
	public string roarPose = "roar";
	/// <summary>
	/// Vertical speed that builds up while airborne.
	/// </summary>
	float fallvelocity = 0;
    public float DistanceToGround = 0.1f;
    public WaypointGroup waypointGroup;
    public Transform currWayPoint;
	public AudioClip[] loinSounds;
	
    [Tooltip("Minimum Distance to the current way point")]
    public float minDist;
    CharacterController characterController;
	public string[] IdlePose;
	public string[] attackAnimations;
	public string preyAttackAnim;
	int tempAttack = 0;
	int tempIdle = 0;
	/// <summary>
	/// Whether the roar for the current approach has played; it is cleared while the player is
	/// within strike range.
	/// </summary>
	bool roarOnce = false;

	public bool idle = false;
	public bool prey = false;
	public bool Attack = false;
    public GameObject playerTarget;
	public GameObject preyTarget;
	public float chaseDistance;
	public float attackDistance;
	public float preyAttackDist;
	public Transform lookobj;
	public Transform lookobjPrey;

	AudioSource audioSource;
	/// <summary>
	/// Whether the opening strike has played during the current stay in range.
	/// </summary>
	bool once = false;
	int currWayPointIndex = 0;
	bool isGrounded;

	/// <summary>
	/// Patrol countdown, in frames, until the next waypoint and state pick.
	/// </summary>
	public int timethink = 0;
    /// <summary>
    /// 0 moves toward the target, 1 stands (idle or striking), and 3 holds still while the roar
    /// plays.
    /// </summary>
    public int state = 0;
	public int preyState;
	public float attackTime;
	public float playerDamage;
	/// <summary>
	/// Seconds until the next strike, used by both player and prey attacks.
	/// </summary>
	float timer;
	Animation animationComponent;
	void Start ()
    {
		
		characterController = GetComponent<CharacterController> ();
		waypointGroup = FindObjectOfType<WaypointGroup> ();
		once = false;
		// Tagged objects are looked up only once; the creature faces each target's first child.
		if (GameObject.FindGameObjectWithTag ("Player")) {
						playerTarget = GameObject.FindGameObjectWithTag ("Player");
			lookobj = playerTarget.transform.GetChild(0);
				}

		if (GameObject.FindGameObjectWithTag ("prey")) {
			preyTarget = GameObject.FindGameObjectWithTag ("prey");
			lookobjPrey = preyTarget.transform.GetChild(0);
		}

		roarOnce = false;
		audioSource = GetComponent<AudioSource>();
		animationComponent = GetComponent<Animation> ();
    }

    // Update is called once per frame
    void Update ()
    {
		// A frame that began on the ground ends any fall, so the next fall starts from rest.
		if (isGrounded) {
			fallvelocity = 0;
		}

		// Update reads playerTarget without a check, so a player must exist by the time this runs.
		Vector3 targetPosition = playerTarget.transform.position - this.transform.position;

		if (targetPosition.magnitude <= chaseDistance) {
			Attack = true;
		}

		if (!Attack && !idle && !prey)
        {
            if (timethink <= 0)
            {
                currWayPoint = waypointGroup.wayPoints[currWayPointIndex];
                timethink = Random.Range(100, 500);
                state = Random.Range(0, 2);
                // Picks an idle pose index from 0 to IdlePose.Length - 1 and waits 100 to 499
                // frames before the next pick.
                tempIdle = Random.Range(0, IdlePose.Length);
            }
            else
            {
                timethink--;
                // Within minDist of the waypoint, the next index is taken and the pick happens on
                // the next frame; index Count - 1 wraps to 0.
                if (Vector3.Distance(currWayPoint.position, transform.position) <= minDist)
                {
                    timethink = 0;
                    if (currWayPointIndex >= waypointGroup.wayPoints.Count - 1)
                    {
                        currWayPointIndex = 0;
                    }
                    else if (currWayPointIndex < waypointGroup.wayPoints.Count - 1)
                    {
                        currWayPointIndex++;
                    }
                }
            }

            isGrounded = GroundChecking();

            switch (state)
            {

                case 0:
				animationComponent.CrossFade(walkPose,0.3f);

				var rot = Quaternion.LookRotation((currWayPoint.position -transform.position).normalized);

                        transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * 5);
                        var targetDirection = ((currWayPoint.position - transform.position).normalized);
                        moveDirection = Vector3.Lerp(moveDirection, targetDirection, Time.deltaTime * Slip);
                    break;

                case 1:
				animationComponent.CrossFade(IdlePose[tempIdle],0.8f);
                        moveDirection = Vector3.zero;
                    break;
            }

                // y gets the same moveSpeed scaling as the walk.
                moveDirection.y = fallvelocity;
                characterController.slopeLimit = 45;
                characterController.Move(moveDirection * moveSpeed * Time.deltaTime);

                if (!isGrounded)
                {
                    fallvelocity -= 90 * GravityMult * Time.deltaTime;
                }
				
		}
		else if (Attack) {
			
			idle = false;
			prey = false;
			audioSource.volume = 1;
			// Within range the creature strikes; leaving range again replays the roar, because
			// roarOnce is cleared here.
			if(targetPosition.magnitude<= attackDistance)
			{
				state =1;
				roarOnce =false;
			}
			else if (targetPosition.magnitude > attackDistance){
				
				if(!roarOnce)
				{
			
					state =3;
					audioSource.PlayOneShot(loinSounds[0]);	
					animationComponent.Play(roarPose,PlayMode.StopAll);

					roarOnce =true;
				}
				else if(!animationComponent.isPlaying && roarOnce)
				{
					state =0;
				}
			}


			
			isGrounded = GroundChecking();
			transform.LookAt (lookobj);
			switch (state)
			{
			    case 0:
				// The run plays at 0.9 of normal speed.
				animationComponent[RunPose].speed = 0.9f;
				animationComponent.CrossFade(RunPose,0.3f);
				var moveTowards = ((playerTarget.transform.position -transform.position).normalized);
				moveDirection = Vector3.Lerp(moveDirection, moveTowards , Time.deltaTime * Slip);
				once = false;
				break;
			    case 1:
				timer -= Time.deltaTime;
				// The opening strike uses attackAnimations[0], deals damage immediately, and
				// restarts the timer.
				if(!once)
				{
					animationComponent[attackAnimations[0]].speed = 0.95f;
					animationComponent.Play(attackAnimations[0],PlayMode.StopAll);
					once = true;
					timer = attackTime;
					audioSource.PlayOneShot(loinSounds[1]);	
					playerTarget.GetComponent<SelfDamage>().Damage(playerDamage);
				}
				if(timer <= 0)
				{
					timer= attackTime;
					// Later strikes choose an index from 1 to Length - 1 and play at 0.75 speed;
					// with attackTime 2 the player is hit on arrival and then every 2 seconds
					// while in range.
					tempAttack = Random.Range(1,attackAnimations.Length);
					animationComponent[attackAnimations[tempAttack]].speed = 0.75f;
					animationComponent.CrossFade(attackAnimations[tempAttack],0.3f);
					audioSource.PlayOneShot(loinSounds[1]);	

					playerTarget.GetComponent<SelfDamage>().Damage(playerDamage);

				}
				moveDirection = Vector3.zero;
				break;
			case 3:
				
				moveDirection = Vector3.zero;
				break;
				
			}
			
			moveDirection.y = fallvelocity;

			// Running uses runSpeed and allows slopes up to 75 degrees.
			characterController.slopeLimit = 75;
			characterController.Move(moveDirection * runSpeed * Time.deltaTime);
			
			if (!isGrounded)
			{
				fallvelocity -= 90 * GravityMult * Time.deltaTime;
			}
			
		} else if (idle) {
			// Idle only settles under gravity and leaves the current animation as it is.
			isGrounded = GroundChecking();
			moveDirection = Vector3.zero;
			
			moveDirection.y = fallvelocity;
			characterController.slopeLimit = 45;
			characterController.Move(moveDirection * moveSpeed * Time.deltaTime);
			
			if (!isGrounded)
			{
				fallvelocity -= 90 * GravityMult * Time.deltaTime;
			}
		} else if (prey) {
			
			idle = false;

			// Within preyAttackDist the creature stops and strikes; otherwise it walks toward the
			// prey.
			if ((preyTarget.transform.position - this.transform.position).magnitude <= preyAttackDist) {
					preyState = 1;
				} else {
					preyState = 0;
				}

			isGrounded = GroundChecking ();
			transform.LookAt (lookobjPrey);
			switch (preyState) {
			case 0:		
				animationComponent.CrossFade (walkPose, 0.3f);
			
				var moveTowards = ((preyTarget.transform.position - transform.position).normalized);
				moveDirection = Vector3.Lerp (moveDirection, moveTowards, Time.deltaTime * Slip);
				once = false;
				break;
			case 1:
				timer -= Time.deltaTime;
	
				// A strike reuses whatever timer value was left, so it can fire on the first frame
				// in range. It lowers the audio volume to 0.1 and sends PreyDeath to the object
				// named GUI_Manager.
				if (timer <= 0) {
					timer = attackTime;
					animationComponent [preyAttackAnim].speed = 0.7f;
					animationComponent.Play (preyAttackAnim, PlayMode.StopAll);
					audioSource.PlayOneShot (loinSounds [1]);	
					audioSource.volume = 0.1f;
					GameObject.Find("GUI_Manager").SendMessage ("PreyDeath");
				}

				moveDirection = Vector3.zero;
				break;
			
			}
		
			moveDirection.y = fallvelocity;
			characterController.slopeLimit = 75;
			characterController.Move(moveDirection * moveSpeed * Time.deltaTime);

			if (!isGrounded) {
				fallvelocity -= 90 * GravityMult * Time.deltaTime;
			}

		}
    }

    /// <summary>
    /// Returns true when the last Move touched ground, or when a downward ray from the collider
    /// center finds something within DistanceToGround + 0.1; returns false if there is no Collider.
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
    /// <summary>
    /// Runs during Move; hitting an "Enivorment"-tagged object outside an attack sets state 1,
    /// which halts patrol until the next pick.
    /// </summary>
    void OnControllerColliderHit (ControllerColliderHit hit)
    {
           if(hit.transform.tag == "Enivorment" && !Attack)
           {
            state = 1;
           }
    }


    /// <summary>
    /// Stores n + 1, so patrol targets the waypoint after n on its next pick.
    /// </summary>
    public void SetCurrWayPointIndex(int n)
    {
        currWayPointIndex = (n+1);
    }
}
