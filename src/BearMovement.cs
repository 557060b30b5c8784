/*
 * Drives a creature that wanders between waypoints, charges and strikes the object tagged
 * "Player", or stalks the object tagged "prey", by moving a CharacterController each frame. Update
 * runs one mode per frame, chosen by the Attack, idle and prey flags, and patrols when all three
 * are false. Once the player comes within chaseDistance, Attack is set, and nothing here clears
 * it. Each mode sets moveDirection, puts the shared fallvelocity into its y component, calls Move,
 * and then adds gravity if GroundChecking reported no ground.
 */
using UnityEngine;

public class BearMovement : MonoBehaviour
{
    /// <summary>
    /// Current heading, eased toward the target each frame by Slip; its y is replaced by
    /// fallvelocity just before every Move.
    /// </summary>
    Vector3 moveDirection;
    public float moveSpeed;
	public float runSpeed;
    public float GravityMult = 1;
    public float Slip = 10;
    public string RunPose = "Run";
	public string roarPose = "roar";
	public string die ="Run";
    public string walkPose = "aimPose";
	/// <summary>
	/// Vertical speed that grows more negative on each airborne frame.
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
	int tempAttack = 0;
	int tempIdle = 0;
	public string preyAttackAnim;
	bool roarOnce = false;

	public bool idle = false;
	public bool prey = false;
	public bool Attack = false;
    public GameObject playerTarget;
	public GameObject preyTarget;
	public GameObject attackCollider;

	public float chaseDistance;
	public float attackDistance;
	public float preyAttackDist;
	public Transform lookobj;
	public Transform lookobjPrey;

	AudioSource audioSource;
	/// <summary>
	/// Set once the opening strike of an attack has played, and cleared while running, so each new
	/// approach opens with attackAnimations[0] again.
	/// </summary>
	bool once = false;
	int currWayPointIndex = 0;
	bool isGrounded;

	/// <summary>
	/// Frames left before patrol picks a new waypoint and state; it counts down by one per frame,
	/// not by time.
	/// </summary>
	public int timethink = 0;
    /// <summary>
    /// Mode within the active branch: 0 moves toward the target, 1 stands (idle pose while
    /// patrolling, striking while attacking), and 3 holds still while the roar plays.
    /// </summary>
    public int state = 0;
	public int preyState;
	public float attackTime;
	public float playerDamage;
	/// <summary>
	/// Seconds until the next strike, shared by the player attack and the prey attack.
	/// </summary>
	float timer;
	Animation animationComponent;
	void Start ()
    {
		characterController = GetComponent<CharacterController> ();
		waypointGroup = FindObjectOfType<WaypointGroup> ();
		once = false;
		// The tagged lookups run only once here. lookobj is the player's first child, which LookAt
		// faces while chasing.
		if (GameObject.FindGameObjectWithTag ("Player")) {
			playerTarget = GameObject.FindGameObjectWithTag ("Player");
			lookobj = playerTarget.transform.GetChild (0);
		}

		if (GameObject.FindGameObjectWithTag ("prey")) {
			preyTarget = GameObject.FindGameObjectWithTag ("prey");
			lookobjPrey = preyTarget.transform.GetChild (0);
		}
		roarOnce = false;
		audioSource = GetComponent<AudioSource>();
		animationComponent = GetComponent<Animation> ();

		// The attack collider is switched on two seconds after Start rather than at once.
		Invoke ("ActivateAttackTrigger", 2);
	}

    // Update is called once per frame
    void Update ()
    {
		// A frame that began on the ground ends any fall, so the next fall starts from rest.
		if (isGrounded) {
			fallvelocity = 0;
		}

		// Update reads playerTarget without a check, so a player must exist; reaching
		// chaseDistance latches Attack, which wins over idle and prey below.
		Vector3 targetPosition = playerTarget.transform.position - this.transform.position;

		if (targetPosition.magnitude <= chaseDistance) {
			Attack = true;
		}

		if (!Attack && !idle && !prey)
        {
            if (timethink <= 0)
            {
                currWayPoint = waypointGroup.wayPoints[currWayPointIndex];
                // Integer Random.Range excludes the upper bound, so this waits 100 to 499 frames
                // and state comes out as 0 or 1.
                timethink = Random.Range(100, 500);
                state = Random.Range(0, 2);
                tempIdle = Random.Range(0, IdlePose.Length);
            }
            else
            {
                timethink--;
                // Reaching the waypoint zeroes timethink, so the next frame re-picks at once with
                // the advanced index; with three waypoints the index runs 0, 1, 2, then back to 0.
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

                        // A lerp factor of Time.deltaTime * 5 turns through a fraction of the
                        // remaining angle each frame, so turning slows as the heading lines up.
                        transform.rotation = Quaternion.Lerp(transform.rotation, rot, Time.deltaTime * 5);
                        var targetDirection = ((currWayPoint.position - transform.position).normalized);
                        moveDirection = Vector3.Lerp(moveDirection, targetDirection, Time.deltaTime * Slip);
                    break;

                case 1:
				animationComponent.CrossFade(IdlePose[tempIdle],0.8f);
                        moveDirection = Vector3.zero;
                    break;
            }

                // Move scales y by moveSpeed too, so fall speed scales with walk speed.
                moveDirection.y = fallvelocity;
                characterController.slopeLimit = 45;
                characterController.Move(moveDirection * moveSpeed * Time.deltaTime);

                if (!isGrounded)
                {
                    // With GravityMult 1 at 50 frames per second, this subtracts 1.8 per frame.
                    fallvelocity -= 90 * GravityMult * Time.deltaTime;
                }
				
		}
		else if (Attack) {
			
			idle = false;
			prey = false;
			audioSource.volume = 1;
			// Entering strike range clears roarOnce, so leaving range later triggers a fresh roar
			// before the run resumes.
			if(targetPosition.magnitude<= attackDistance)
			{
				state =1;
				roarOnce =false;
			}
			else if (targetPosition.magnitude > attackDistance){
				
				// On the first frame out of range the creature roars and holds still in state 3;
				// once no clip is playing, state 0 starts the run.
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
				animationComponent[RunPose].speed = 0.95f;
				animationComponent.CrossFade(RunPose,0.3f);
				var moveTowards = ((playerTarget.transform.position -transform.position).normalized);
				moveDirection = Vector3.Lerp(moveDirection, moveTowards , Time.deltaTime * Slip);
				once = false;
				break;
			case 1:
				// The timer counts down on every frame of state 1; the first frame of a strike run
				// deals damage at once and restarts the timer.
				timer -= Time.deltaTime;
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
					// Follow-up strikes pick from index 1 upward, so attackAnimations[0] serves
					// only as the opener; with attackTime 1.5 the player is hit on arrival and
					// then every 1.5 seconds.
					tempAttack = Random.Range(1,attackAnimations.Length);
					animationComponent[attackAnimations[tempAttack]].speed = 0.95f;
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

			// Chasing uses runSpeed and a steeper slope limit of 75 degrees.
			characterController.slopeLimit = 75;
			characterController.Move(moveDirection * runSpeed * Time.deltaTime);
			
			if (!isGrounded)
			{
				fallvelocity -= 90 * GravityMult * Time.deltaTime;
			}
			
		} else if (idle) {
			// The idle branch plays no animation and only lets the creature settle under gravity.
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

			// The chase check at the top of Update still pulls the creature into the attack branch
			// if the player comes near during a hunt.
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
	
				// The timer keeps whatever value it already had, so a strike can land on the first
				// frame in range. Each strike drops the volume to 0.1 and sends PreyDeath to the
				// object named GUI_Manager.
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
			// Prey movement uses moveSpeed even with the 75 degree slope limit.
			characterController.Move(moveDirection * moveSpeed * Time.deltaTime);

			if (!isGrounded) {
				fallvelocity -= 90 * GravityMult * Time.deltaTime;
			}

		}
    }

    /// <summary>
    /// Reports ground when the controller touched ground during its last Move. Otherwise it casts a
    /// ray straight down from the collider's bounds center with length DistanceToGround + 0.1,
    /// which is 0.2 with the default. It returns false when no Collider is attached.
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
    /// Called during Move; touching an object tagged "Enivorment" while not attacking switches to
    /// state 1, which halts patrol until timethink next runs out.
    /// </summary>
    void OnControllerColliderHit (ControllerColliderHit hit)
    {
           if(hit.transform.tag == "Enivorment" && !Attack)
           {
            state = 1;
           }
    }


    /// <summary>
    /// Stores n + 1, so patrol takes the waypoint after n when it next picks a target.
    /// </summary>
    public void SetCurrWayPointIndex(int n)
    {
        currWayPointIndex = (n+1);
    }

	void ActivateAttackTrigger()
	{
		attackCollider.SetActive (true);
	}
}
