/*
 * Moves one animal with a CharacterController through four modes picked each frame from the
 * Attack, idle and prey flags. The modes are walking a WaypointGroup loop, charging and striking
 * the Player-tagged object (or running the loop when wild is false), standing still, and stalking
 * the prey-tagged object. While walking, a collision with an Enivorment-tagged object switches to
 * a rest pose for a random number of frames, after which walking resumes. Each branch sets a
 * horizontal moveDirection, carries fallvelocity in its y, calls Move, then adds gravity while
 * GroundChecking reports airborne. Each prey strike sends PreyDeath to the object named
 * GUI_Manager.
 */
using UnityEngine;

public class AnimalMovementFree : MonoBehaviour
{
	public float GravityMult = 1.0f;
	public float Slip = 10.0f;
	public float moveSpeed;
	public float runSpeed;
	public WaypointGroup waypointGroup;
	public Transform currWayPoint;
	public AudioClip[] animalSounds;
	[Tooltip("Minimum Distance to the current way point")]
	public float minDist;
	public string[] IdlePose;
	public string[] attackAnimations;
	public string preyAttackAnim;
	public string RunPose = "Run";
	public string roarPose = "roar";
	public string die = "Run";
	public string walkPose = "aimPose";
	public bool idle;
	public bool prey;
	public bool Attack;
	public bool wild;
	public GameObject playerTarget;
	public GameObject preyTarget;
	public float chaseDistance;
	public float attackDistance;
	public float preyAttackDist;
	public float DistanceToGround = 0.1f;
	public Transform lookobj;
	public Transform lookobjPrey;
	/// <summary>
	/// Frames of rest left: a collision sets it, and every wandering frame ticks it down, even
	/// while the animal walks.
	/// </summary>
	public int timethink;
	/// <summary>
	/// Wandering uses 0 to walk and 1 to rest; the wild attack uses 0 to run, 1 to strike and 3 to
	/// stand during the roar.
	/// </summary>
	public int state;
	public int preyState;
	public float attackTime;
	public float playerDamage;

	private float timer;
	private Vector3 moveDirection;
	private float fallvelocity;
	private CharacterController characterController;
	private int tempAttack;
	private int tempIdle;
	private bool roarOnce;
	private AudioSource audioSource;
	private Animation animationComponent;
	private bool once;
	private int currWayPointIndex;
	private bool isGrounded;



	//Start function
	void Start ()
	{
		characterController = GetComponent<CharacterController>();
		waypointGroup = FindObjectOfType<WaypointGroup>();
		once = false;
		if(GameObject.FindGameObjectWithTag("Player"))
		{
			playerTarget = GameObject.FindGameObjectWithTag("Player");
			lookobj = playerTarget.transform.GetChild(0);
		}
		if(GameObject.FindGameObjectWithTag("prey"))
		{
			preyTarget = GameObject.FindGameObjectWithTag("prey");
			lookobjPrey = preyTarget.transform.GetChild(0);
		}
		roarOnce = false;
		audioSource = GetComponent<AudioSource>();
		animationComponent = GetComponent<Animation>();

	}
	
	//Update Function
	void Update ()
	{
		// A frame that began on the ground ends any fall, so the next fall starts from rest.
		if(isGrounded)
		{
			fallvelocity = 0;
		}

		Vector3 dist = playerTarget.transform.position - transform.position;
		if(dist.magnitude <= chaseDistance)
		{
			Attack = true;
		}
		if(!Attack && !idle && !prey)
		{
			// The waypoint is refreshed every frame, with no walk or rest plans. The animal keeps
			// walking, and a collision makes it rest until timethink runs out.
			currWayPoint = waypointGroup.wayPoints[currWayPointIndex];
			timethink--;
			// At zero or below, walking resumes; because the count keeps falling, only a new
			// collision starts another rest.
			if(timethink <= 0)
			{
				state = 0;
			}

			// Reaching the point zeroes timethink, which ends any rest from the next frame, and
			// advances the index with wrap; with 3 points the order is 0, 1, 2, 0, and the new
			// target is read on the next frame.
			if(Vector3.Distance(currWayPoint.position,transform.position) <= minDist)
			{
				timethink = 0;
				if(currWayPointIndex >= waypointGroup.wayPoints.Count - 1)
				{
					currWayPointIndex = 0;
				}
				
				else 	
				{
					currWayPointIndex+=1;
				}
				
			}
		

			isGrounded = GroundChecking();
			switch(state)
			{
			case 0:
				animationComponent.CrossFade(walkPose,0.3f);
				Quaternion lookrotation = Quaternion.LookRotation((currWayPoint.position-transform.position).normalized);
				transform.rotation = Quaternion.Lerp(transform.rotation,lookrotation,Time.deltaTime * 5);
				Vector3 targetDirection = (currWayPoint.position-transform.position).normalized;
				// Slip sets how fast the heading turns: Slip 10 at 60 frames per second closes
				// about a sixth of the gap each frame.
				moveDirection = Vector3.Lerp(moveDirection,targetDirection, Time.deltaTime*Slip);
				break;
			case 1:
				animationComponent.CrossFade(IdlePose[tempIdle],0.8f);
				moveDirection = Vector3.zero;
				break;
			}
			moveDirection.y = fallvelocity;
			characterController.slopeLimit = 45.0f;
			// The y part is scaled by moveSpeed too: with GravityMult 1, half a second airborne
			// gives fallvelocity -45, which at moveSpeed 2 moves the animal down 90 units per
			// second.
			characterController.Move(moveDirection*moveSpeed * Time.deltaTime);
			if(!isGrounded)
			{
				fallvelocity -= (90f * GravityMult) * Time.deltaTime;
			}
			
		}
		else if(Attack)
		{
			idle = false; 
			prey = false;
			audioSource.volume = 1.0f;
			if ( wild )
			{
				if(dist.magnitude <= attackDistance)
				{
					state = 1;
					roarOnce = false;
				}
				else if(dist.magnitude > attackDistance)
				{
					// Outside range it roars once, holds still in state 3 while the roar plays,
					// then switches to running once no animation is playing.
					if(roarOnce == false)
					{
						state = 3;
						audioSource.PlayOneShot(animalSounds[0]);
						animationComponent.Play(roarPose, PlayMode.StopAll);
						roarOnce = true;
					}
					else if(!animationComponent.isPlaying && roarOnce == true)
					{
						state = 0;
					}
				}
				isGrounded = GroundChecking();
				transform.LookAt(lookobj);
				
				switch(state)
				{
				case 0:
					animationComponent[RunPose].speed = 0.9f;
					animationComponent.CrossFade(RunPose,0.3f);
					Vector3 targetDirection = (playerTarget.transform.position-transform.position).normalized;
					moveDirection = Vector3.Lerp(moveDirection,targetDirection, Time.deltaTime*Slip);
					once = false;
					break;
				case 1:
					timer-=Time.deltaTime;
					// The opening strike deals damage at once and restarts the timer, so the
					// player is hit on arrival rather than after attackTime.
					if(once == false)
					{
						animationComponent[attackAnimations[0]].speed = 0.95f;
						animationComponent.Play(attackAnimations[0], PlayMode.StopAll);
						once = true;
						timer = attackTime;
						audioSource.PlayOneShot(animalSounds[1]);
						playerTarget.GetComponent<SelfDamage>().Damage(playerDamage);
					}
					if(timer <= 0)
					{
						timer = attackTime;
						// Later strikes pick index 1 to Length - 1, leaving element 0 for the
						// opening; with 3 animations that is 1 or 2, with one hit every attackTime
						// seconds.
						tempAttack = Random.Range(1,attackAnimations.Length);
						animationComponent[attackAnimations[tempAttack]].speed = 0.75f;
						animationComponent.CrossFade(attackAnimations[tempAttack],0.3f);
						audioSource.PlayOneShot(animalSounds[1]);
						playerTarget.GetComponent<SelfDamage>().Damage(playerDamage);
					}
					moveDirection = Vector3.zero;
					break;
				case 3:
					moveDirection = Vector3.zero;
					break;
				}
			}
			else 
			{
				// Without wild, the animal runs the waypoint loop at runSpeed instead of going for
				// the player, and it switches to the next point as soon as it is within minDist.
				isGrounded = GroundChecking();
				GetComponentInChildren<Animation>().CrossFade(RunPose,0.3f);
				Quaternion lookrotation = Quaternion.LookRotation((currWayPoint.position-transform.position).normalized);
				transform.rotation = Quaternion.Lerp(transform.rotation,lookrotation,Time.deltaTime * 5);
				Vector3 targetDirection = (currWayPoint.position-transform.position).normalized;
				moveDirection = Vector3.Lerp(moveDirection,targetDirection, Time.deltaTime*Slip);
				if(Vector3.Distance(currWayPoint.position,transform.position) <= minDist)
				{
					if(currWayPointIndex >= waypointGroup.wayPoints.Count - 1)
					{
						currWayPointIndex = 0;
					}
					
					else 	
					{
						currWayPointIndex+=1;
					}
					currWayPoint = waypointGroup.wayPoints[currWayPointIndex];
				}
			}
			moveDirection.y = fallvelocity;
			characterController.slopeLimit = 75.0f;
			characterController.Move(moveDirection*runSpeed * Time.deltaTime);
			if(!isGrounded)
			{
				fallvelocity -= (90f * GravityMult) * Time.deltaTime;
			}
			
		}
		else if(idle == true)
		{
			isGrounded = GroundChecking();
			moveDirection = Vector3.zero;
			moveDirection.y = fallvelocity;
			characterController.slopeLimit = 45.0f;
			characterController.Move(moveDirection*moveSpeed * Time.deltaTime);
			if(!isGrounded)
			{
				fallvelocity -= (90f * GravityMult) * Time.deltaTime;
			}
		}
		else if(prey == true)
		{
			idle = false;
			Vector3 dist2 = preyTarget.transform.position - transform.position;
			if(dist2.magnitude <= preyAttackDist)
			{
				preyState = 1;
			}
			else 
			{
				preyState = 0;
			}
			isGrounded = GroundChecking();
			transform.LookAt(lookobjPrey);
			switch(preyState)
			{
			case 0:
				animationComponent.CrossFade(walkPose,0.3f);
				Vector3 targetDirection = (preyTarget.transform.position-transform.position).normalized;
				moveDirection = Vector3.Lerp(moveDirection,targetDirection, Time.deltaTime*Slip);
				once = false;
				break;
			case 1:
				timer-=Time.deltaTime;
				if(timer <= 0)
				{
					timer = attackTime;
					animationComponent[preyAttackAnim].speed = 0.7f;
					animationComponent.Play(preyAttackAnim, PlayMode.StopAll);
					audioSource.PlayOneShot(animalSounds[1]);
					audioSource.volume = 0.1f;
					// Every strike, not only the first, sends PreyDeath to the object named
					// GUI_Manager, so an object with exactly that name must exist.
					GameObject.Find("GUI_Manager").SendMessage("PreyDeath");
				}
				moveDirection = Vector3.zero;
				break;
			}
			moveDirection.y = fallvelocity;
			characterController.slopeLimit = 75.0f;
			characterController.Move(moveDirection*moveSpeed * Time.deltaTime);
			if(!isGrounded)
			{
				fallvelocity -= (90f * GravityMult) * Time.deltaTime;
			}
		}
	}
	
	/// <summary>
	/// Returns true if the controller touched ground during its last Move, or if a downward ray
	/// from the collider's centre hits within DistanceToGround + 0.1, which is 0.2 units by
	/// default; with no Collider it reports airborne.
	/// </summary>
	public bool GroundChecking()
	{
		if(GetComponent<Collider>())
		{
			if(characterController.isGrounded)
			{
				return true;
			}
			RaycastHit hit;
			if(Physics.Raycast(GetComponent<Collider>().bounds.center, -Vector3.up, out hit , DistanceToGround + 0.1f))
			{
				return true;
			}
		}
		return false;
	}
	
	void OnControllerColliderHit(ControllerColliderHit hit)
	{
		// Outside Attack this starts a rest of 100 to 499 frames with a random idle pose, because
		// integer Random.Range excludes the maximum.
		if(hit.transform.tag == "Enivorment" && !Attack)
		{
			state = 1;	
			timethink = Random.Range(100,500);
			tempIdle = Random.Range(0,IdlePose.Length);
		}
		
	}

	public void SetCurrWayPointIndex(int n)
	{
		// Stores n + 1, so n = 2 sends the animal to index 3, which wander mode reads on the next
		// frame.
		currWayPointIndex = (n+1);
	}
}
