/*
 * Holds four scene scripts for a hunting game: a touch-drag slider value, a loading screen that
 * picks a scene from a saved level number, a level setup that places a sniper and tracks a
 * remaining-target count, and a wolf controller. The loading screen and LevelManager both read the
 * PlayerPrefs key "StartDeerlevel" (default 1), so one saved number decides both which scene loads
 * and which mission is set up inside it. LevelManager keeps the target count in the static field
 * deers and reports completion to GameManagerScript once it reaches zero. WolfMovement moves
 * through a CharacterController and chooses each frame between wandering waypoints, attacking the
 * player, idling or chasing a prey object.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
/// <summary>
/// Turns horizontal drags of the first touch into a value kept between 0 and 1; a drag to the right
/// lowers it.
/// </summary>
public class GunTOuch : MonoBehaviour 
{
public float  percentage;
public float speed;
	void Start () 
	{
	
	}
	
	void Update ()
	{
		if (Input.touchCount>0)
		{
		Touch  touch = Input.GetTouch(0);
		if(touch.phase==TouchPhase.Moved)
		{
		// Dividing by screen height makes the same drag give a similar change on screens of
		// different resolution; with speed 1, a 50-pixel drag right on a 1000-pixel-high screen
		// lowers percentage by 0.05 before clamping.
		percentage -= touch.deltaPosition.x*speed/ Screen.height;
		percentage =Mathf.Clamp01(percentage);
		}
		}
	}
}
/// <summary>
/// Fills a progress image toward full, shows an interstitial ad partway through, and then loads the
/// environment scene for the saved level.
/// </summary>
public class Loadiing : MonoBehaviour 
{
  public UnityEngine.UI.Image  loading;
  public UnityEngine.UI.Text  loadTxt;
	public float speed;
	public bool once;
	public bool loadOnce;
int lvl;
	void Start () 
	{
	once=false;
	loadOnce=false;
	// Update's fill depends on Time.deltaTime, which stays zero if a paused scene left the time
	// scale at 0, so the scale is reset here.
	Time.timeScale =1;
	 lvl =PlayerPrefs.GetInt ("StartDeerlevel",1);
	// The interstitial is requested on entry so the request is made before Update shows it at 55%
	// fill.
	GoogleMobileAdsScript.Instance.RequestInterstitial();

	}
	
	void Update () 
	{
	// Each frame closes a fraction speed*deltaTime of the remaining gap, so the fill slows as it
	// nears 1 and never quite reaches it; with speed 2 at 60 fps about 3.3% of the gap closes per
	// frame.
	loading.fillAmount = Mathf.Lerp(loading.fillAmount,1,(speed*Time.deltaTime));
	// The fill is shown as a rounded percentage, so 0.554 displays as "55%".
	loadTxt.text =Mathf.Round(loading.fillAmount*100).ToString()+"%";
	// loadOnce limits the scene load to one call, since the fill stays above 0.9 on every later
	// frame.
	if(loading.fillAmount>0.9f && loadOnce==false)
		{
		// Levels 1, 2, 7 and 8 load the forest scene, 3, 4, 9, 10, 11 and 14 the snow scene, and
		// 5, 6, 12, 13 and 15 the desert scene.
		if(lvl==1||lvl==2||lvl==7||lvl==8)
			{
			SceneManager.LoadScene("Forest_Scene");
			}
	else	if(lvl==3||lvl==4||lvl==9||lvl==10||lvl==11||lvl==14)
			{
			SceneManager.LoadScene("Snow_Scene");
			}
		else if(lvl==5||lvl==6||lvl==12||lvl==13||lvl==15)
			{
			SceneManager.LoadScene("Desert_Scene");
			}
	// Set after the whole chain whether or not a branch matched, so a level number outside these
	// lists loads nothing and is not tried again.
	loadOnce=true;
		}
		// Because the fill rises smoothly, this 0.55 threshold is normally crossed on an earlier
		// frame than the 0.9 threshold, so the ad is shown before the scene change is requested.
		if(loading.fillAmount>.55f && once==false)
			{
			GoogleMobileAdsScript.Instance.ShowInterstitial();
			once = true;
			}
	}

}
/// <summary>
/// Sets up the mission for the saved level number: picks and places the sniper, sets the target
/// count and timer, and watches for completion.
/// </summary>
public class LevelManager : MonoBehaviour 
{
public GameObject[] level;
public GameObject[] spawnPoint;
public GameObject[] animals;
public float[] timers;
public GameObject  Sniper1,Sniper2,Sniper3 ,Sniper4;
public GameObject finalSniper;
public Text remainingDeers;	
public int n;//deer level
public int fSniper;
/// <summary>
/// Static, so it outlives scene loads; Awake zeroes it, together with levelsActivated, before
/// setting this level's count so a previous level's value cannot complete this one early.
/// </summary>
public static int deers;
public static bool  levelsActivated;
public Canvas canvas;
public GameObject pickup;
bool lvlOnce;
bool sOnce;

	void Awake () 
	{
	deers =0;
		lvlOnce =false;
	// Values 1 to 4 of "Sniper" pick Sniper1 to Sniper4; any other value leaves finalSniper as it
	// was assigned in the Inspector.
	fSniper = PlayerPrefs.GetInt ("Sniper",1);
	n =  PlayerPrefs.GetInt ("StartDeerlevel",1);
	levelsActivated =false;
	if(fSniper==1)
	{
	finalSniper =Sniper1;
	}
	else if(fSniper==2)
	{
	finalSniper =Sniper2;
	}
	else if(fSniper==3)
	{
	finalSniper =Sniper3;
	}
		else if(fSniper==4)
	{
	finalSniper =Sniper4;
	}
	// Each case shows the objective text, sets the target count, takes Timer.timeLeft from
	// timers[n-1], activates the sniper and moves it to spawnPoint[n-1]; a number outside 1 to 15
	// matches no case and leaves deers at 0.
	switch(n)
		{
		case 1:
		GetComponent<TextTyper>().Messenger("Hunt down two deers within time to complete the level");
		deers = 2;
		canvas.enabled = true;
		Timer.timeLeft =timers[n-1];
		finalSniper.SetActive(true);
		finalSniper.transform.position =spawnPoint[0].transform.position;
		finalSniper.transform.rotation=spawnPoint[0].transform.rotation;
		break;
		
		case 2:
		GetComponent<TextTyper>().Messenger("Become real safari hunter by Hunting three deers within time");
		deers = 3;
		canvas.enabled = true;
		Timer.timeLeft =timers[n-1];
		finalSniper.SetActive(true);
		finalSniper.transform.position =spawnPoint[1].transform.position;
		finalSniper.transform.rotation=spawnPoint[1].transform.rotation;
		break;
		
		case 3:
		GetComponent<TextTyper>().Messenger("Protect deer from the group of wolfs. Kill all the wolfs to comlpete the level.");
		deers = 3;
		canvas.enabled = true;
		Timer.timeLeft =timers[n-1];
		finalSniper.SetActive(true);
		finalSniper.transform.position =spawnPoint[2].transform.position;
		finalSniper.transform.rotation=spawnPoint[2].transform.rotation;
		break;
		
		case 4:
		GetComponent<TextTyper>().Messenger("Become a Lion Slayer, Eliminate all Targets Showing on screen and BeAware off there Attacks, Try to Shoot From a Distance.");
		deers = 3;
		canvas.enabled = true;
		Timer.timeLeft =timers[n-1];
		finalSniper.SetActive(true);
		finalSniper.transform.position =spawnPoint[3].transform.position;
		finalSniper.transform.rotation=spawnPoint[3].transform.rotation;
		break;
		
		case 5:
		deers = 3;
		GetComponent<TextTyper>().Messenger("Your Objective is to hunt down 3 deers in the desert to clear the level.");
		canvas.enabled = true;
		Timer.timeLeft =timers[n-1];
		finalSniper.SetActive(true);
		finalSniper.transform.position =spawnPoint[4].transform.position;
		finalSniper.transform.rotation=spawnPoint[4].transform.rotation;
		break;
		
		case 6:
		GetComponent<TextTyper>().Messenger("Hunt down four deers by shooting from the moving safari jeep.");
		deers = 4;
		canvas.enabled = true;
		Timer.timeLeft =timers[n-1];
		finalSniper.SetActive(true);
		// Level 6, like levels 12, 13 and 15, enables MoveJeep on the pickup object.
		pickup.GetComponent<MoveJeep>().enabled =true;
		finalSniper.transform.position =spawnPoint[5].transform.position;
		finalSniper.transform.rotation=spawnPoint[5].transform.rotation;
		break;
		
		case 7:
		GetComponent<TextTyper>().Messenger("Hunt down three deers and don't let them disappear.");
		deers = 3;
		canvas.enabled = true;
		Timer.timeLeft =timers[n-1];
		finalSniper.SetActive(true);
		finalSniper.transform.position =spawnPoint[6].transform.position;
		finalSniper.transform.rotation=spawnPoint[6].transform.rotation;
		break;
		
		case 8:
		GetComponent<TextTyper>().Messenger("Kill 3 loins showing on the screen to complete the level and stay unharmed.");
		deers = 3;
		canvas.enabled = true;
		Timer.timeLeft =timers[n-1];
		finalSniper.SetActive(true);
		finalSniper.transform.position =spawnPoint[7].transform.position;
		finalSniper.transform.rotation=spawnPoint[7].transform.rotation;
		break;
		
		case 9:
		GetComponent<TextTyper>().Messenger("It's Time to show your Hunting Skills,hunt two deers with head-shot.");
		deers = 2;
		canvas.enabled = true;
		Timer.timeLeft =timers[8];
		finalSniper.SetActive(true);
		finalSniper.transform.position =spawnPoint[8].transform.position;
		finalSniper.transform.rotation=spawnPoint[8].transform.rotation;
		break;
		
		case 10:
		GetComponent<TextTyper>().Messenger("Improve your hunting skills by hunting down three deers with head-shot.");
		deers = 3;
		canvas.enabled = true;
		Timer.timeLeft =timers[9];
		finalSniper.SetActive(true);
		finalSniper.transform.position =spawnPoint[9].transform.position;
		finalSniper.transform.rotation=spawnPoint[9].transform.rotation;
		break;
		
		case 11:
		GetComponent<TextTyper>().Messenger("This is a Dangerous Mission, there are too many Wild beasts in the jungle. Eliminate all of them, Be quick and Show your expertise.");
		deers = 3;
		canvas.enabled = true;
		Timer.timeLeft =timers[10];
		finalSniper.SetActive(true);
		finalSniper.transform.position =spawnPoint[10].transform.position;
		finalSniper.transform.rotation=spawnPoint[10].transform.rotation;
		break;
		
		// Levels 12, 13 and 15 skip the spawn-point placement, so the sniper stays at its position
		// in the scene.
		case 12:
		GetComponent<TextTyper>().Messenger("Warning! this is a deadly mission there are loins every where, Kill them and keep an eye on the clock.");
		deers = 4;
		canvas.enabled = true;
		Timer.timeLeft =timers[11];
		pickup.GetComponent<MoveJeep>().enabled =true;
		finalSniper.SetActive(true);
		break;
		
		case 13:
		GetComponent<TextTyper>().Messenger("Hunting in this deadly desert is getting more Difficult and Dangerous with dust storm, kill 4 wolfs and don't get your self killed, Good Luck.");
		deers = 4;
		canvas.enabled = true;
		Timer.timeLeft =timers[12];
		pickup.GetComponent<MoveJeep>().enabled =true;
		finalSniper.SetActive(true);
		break;
		
		case 14:
		GetComponent<TextTyper>().Messenger("Deer Hunting again, Hunt Down all of them, One Shot One Kill Don't Let them Escape.Good Luck.");
		deers = 5;
		canvas.enabled = true;
		Timer.timeLeft =timers[13];
		finalSniper.SetActive(true);
		finalSniper.transform.position =spawnPoint[13].transform.position;
		finalSniper.transform.rotation=spawnPoint[13].transform.rotation;
		break;
		
		case 15:
		GetComponent<TextTyper>().Messenger("There are plenty of wolves, bears and loins that are going to attack you, Eliminate all targets before they kill you.");
		deers = 5;
		canvas.enabled = true;
		Timer.timeLeft =timers[14];
		pickup.GetComponent<MoveJeep>().enabled =true;
		finalSniper.SetActive(true);
		break;
		}
	}
	
	 	
	void Update () 
	{
	 remainingDeers.text = deers.ToString();
		// lvlOnce makes the two-second delayed completion fire once, even though deers stays at 0
		// on later frames.
		if(deers==0 && lvlOnce==false)
		{
		lvlOnce =true;
		Invoke("LevelCompleteFunc",2);
		}
		// levelsActivated is set outside this class; once it is true, the object for this level
		// number, level[n-1], is activated a single time.
		if(levelsActivated== true && sOnce ==false)
		{
		sOnce =true;
		level[n-1].SetActive(true);
		}
	}
		/// <summary>
		/// Reached only through Invoke by name, so renaming it also needs the string in Update
		/// changed.
		/// </summary>
		void LevelCompleteFunc()
	{
	print("Level complete");
	GameManagerScript.Instance.LevelComplete();
	}
}
/// <summary>
/// Drives a wolf through four behaviours picked in Update by fixed priority: attacking the player
/// wins over idling, idling over following prey, and waypoint wandering runs only when all three
/// flags are false.
/// </summary>
public class WolfMovement : MonoBehaviour 
{
public float moveSpeed, runSpeed;
public WaypointGroup waypointGroup;
public Transform currWayPoint;
public string RunPose="Run";
public string roarPose= "roar";
public string die="Run";
public string walkPose = "aimPose";
public AudioClip[] wolfSounds;
[Tooltip("Minimum Distance to the current way point")]
public float minDist;
public string[] IdlePose;
public string[] attackAnimations;
public string preyAttackAnim;
public bool idle;
public bool prey;
public bool Attack;
public GameObject playerTarget;
public GameObject preyTarget;
public float  chaseDistance;
public  float attackDistance;
public float  preyAttackDist;
public float GravityMult = 1;
public float Slip = 10;
public float DistanceToGround = 0.1f;
public Transform lookobj;
public Transform lookobjPrey;
/// <summary>
/// Counts calls to the wandering routine, so it is measured in frames, not seconds, before a new
/// waypoint and state are chosen.
/// </summary>
public int timethink;
/// <summary>
/// Read by both wandering and attacking: 0 moves, 1 idles while wandering or bites while attacking,
/// and 3 holds still during the roar.
/// </summary>
public int state;
public int preyState;
public float attackTime;
public float playerDamage ;

private float timer;
Vector3 moveDirection;
float fallvelocity;
CharacterController characterController;
int tempAttack;
int tempIdle;
bool roarOnce;
AudioSource audioSource;
Animation animationComponent;
bool once;
int currWayPointIndex;
bool isGrounded;
	
	void Start () 
	{
	characterController = GetComponent<CharacterController>();
	waypointGroup = FindObjectOfType<WaypointGroup>();
	once = false;
	
	
	if(GameObject.FindGameObjectWithTag("Player"))
		{
		playerTarget= GameObject.FindGameObjectWithTag("Player");
		lookobj =playerTarget.transform.GetChild(0);
		}
	if(GameObject.FindGameObjectWithTag("prey"))
		{
		preyTarget= GameObject.FindGameObjectWithTag("prey");
		lookobjPrey =preyTarget.transform.GetChild(0);
		}
	roarOnce =false;
	
	audioSource =GetComponent<AudioSource>();
	animationComponent  =GetComponent<Animation>();
	
	
	}
	
	 
	void Update () 
	{
	// A frame that began on the ground ends any fall, so the next fall starts from rest.
	if(isGrounded)
		{
		fallvelocity =0;
		}
	float distance =(playerTarget.transform.position-transform.position).magnitude;
		// Nothing in this class sets Attack back to false, so once the player comes within
		// chaseDistance the wolf keeps using the attack routine.
		if(distance<=chaseDistance)
		{
		Attack =true;
		}
	if(Attack==false && idle==false && prey==false)
		{
		WallkingAndInsameMovement();
		}
	else if(Attack ==true)
		{
		RunningAndAttacking();
		}
	else if(idle==true)
		{
		IdlePosing();
		}
	else if(prey==true )
		{
		idle =false;
		Following();
		}
		
	}

	//*******WALKING AND IN SAME MOVEMENT*****************//
void WallkingAndInsameMovement()
{
	   if(timethink <=0)
		{
		// currWayPoint is refreshed only in this branch, so after the index advances the wolf
		// keeps its old target until the next call finds timethink at zero.
		currWayPoint = waypointGroup.wayPoints[currWayPointIndex];// set the current way point,
		// Integer Random.Range excludes its upper bound: timethink falls between 100 and 499, and
		// state is 0 (walk) or 1 (idle pose).
		timethink = Random.Range(100,500);
		state =Random.Range(0,2);
		tempIdle =Random.Range(0,IdlePose.Length);
		}
	else
		{
		timethink--;	
		if(Vector3.Distance(currWayPoint.position,transform.position)<=minDist)
			{
		   // if the wolf is too close to the current way point, it moves on to the next one in the array.
		   timethink =0;
		   
		   // Wraps the index; with four waypoints, index 3 goes back to 0.
		   if(currWayPointIndex >=waypointGroup.wayPoints.Count-1)
				{
				currWayPointIndex =0;
				}
			else
				{
				currWayPointIndex+=1;
				}
			}
		}
		
		isGrounded = GroundChecking();
			switch (state)
			{
			case 0:
			
			animationComponent.CrossFade(walkPose, 0.3f);
			Quaternion lookrotation = Quaternion.LookRotation((currWayPoint.position-transform.position).normalized);
			transform.rotation =Quaternion.Lerp(transform.rotation,lookrotation,Time.deltaTime*5);
			Vector3 targetDirection=(currWayPoint.position-transform.position).normalized;
			// Blends the heading instead of snapping it; with Slip 10 at 50 fps, 20% of the gap
			// closes each frame.
			moveDirection= Vector3.Lerp(moveDirection,targetDirection,Time.deltaTime*Slip);
			break;
						
			case 1:
			animationComponent.CrossFade(IdlePose[tempIdle],0.8f);
			moveDirection =Vector3.zero;
			break;
			}
			
		// The vertical part is replaced by the fall speed each frame and is then scaled by
		// moveSpeed along with the rest.
		moveDirection.y =fallvelocity;
		
		// Wandering and idling use a 45-degree slope limit, while running and prey-following use
		// 75.
		characterController.slopeLimit =45;
		characterController.Move(moveDirection * moveSpeed * Time.deltaTime);	
		
		
		
		if(isGrounded== false)
			{
			// Gravity is added after the move, so it takes effect next frame; with GravityMult 1
			// at 50 fps the fall speed drops by 1.8 per frame until GroundChecking reports ground.
			fallvelocity -=90*GravityMult*Time.deltaTime;
			}
}
		
	//**********************RUNNING AND ATTACKING  ****//


void RunningAndAttacking()
{
			Vector3 dist =playerTarget.transform.position - transform.position;
					idle =false;
					prey =false;
					// Volume goes back to 1 because a bite in Following lowers it to 0.1.
					audioSource.volume=1;
			
			if(dist.magnitude<=attackDistance) // check the distance to the player
			{
			// Clearing roarOnce here makes the wolf roar again the next time the player steps out
			// of attack range.
			state =1;
			roarOnce =false;
			}
			else if(dist.magnitude>attackDistance)
			{
				if(roarOnce==false)
				{
				state =3;
				audioSource.PlayOneShot(wolfSounds[0]);
				animationComponent.Play(roarPose, PlayMode.StopSameLayer);
				roarOnce = true;
				}
				else if(animationComponent.isPlaying==false && roarOnce ==true)
				{
				state =0;
				
				}
			}
			
			isGrounded = GroundChecking();
			// Faces the player's first child, taken in Start, rather than the player's root.
			transform.LookAt(lookobj);
			switch (state)
			{
			case 0:
				 animationComponent.CrossFade(RunPose,0.3f);
				Vector3 targetDirection=(playerTarget.transform.position-transform.position).normalized;// direction towards the player
			 	moveDirection = Vector3.Lerp(moveDirection,targetDirection,Time.deltaTime*Slip);
			
			 
			 once = false;
			break;
			
			case 1:
				// timer is checked before it is decremented, so with timer starting at 0 the first
				// bite happens at once and later bites every attackTime seconds, each calling
				// SelfDamage.Damage on the player with playerDamage.
				if(timer <=0)
				{
				timer = attackTime;
				tempAttack =Random.Range(0,attackAnimations.Length);
				animationComponent[attackAnimations[tempAttack]].speed =0.75f;
				animationComponent.CrossFade(attackAnimations[tempAttack],0.3f);
				audioSource.PlayOneShot(wolfSounds[1]);
				playerTarget.GetComponent<SelfDamage>().Damage(playerDamage);
				}
				
				timer -=Time.deltaTime;
				moveDirection =Vector3.zero;
			 
			break;
			
			case 3:
			moveDirection =Vector3.zero;

			break;
			}
			moveDirection.y =fallvelocity;
			
			characterController.slopeLimit =75;
			characterController.Move(moveDirection *runSpeed * Time.deltaTime);	
			
			
			
			if(isGrounded== false)
			{
			fallvelocity -=90*GravityMult*Time.deltaTime;
			}
}
	
	//***********************Idle posing**//


void IdlePosing()
{
	isGrounded = GroundChecking();
			moveDirection =Vector3.zero;
			
			moveDirection.y =fallvelocity;
			
			characterController.slopeLimit =45;
			characterController.Move(moveDirection * moveSpeed * Time.deltaTime);	
			
			
			
			if(isGrounded== false)
			{
			fallvelocity -=90*GravityMult*Time.deltaTime;
			}
}

//****FOLLOWING PREY**//

void Following()
{
			Vector3 dist =preyTarget.transform.position - transform.position;
					
				
		if(dist.magnitude <=preyAttackDist) 
		{
		preyState =1;
		}
		else if(dist.magnitude >preyAttackDist)
		{
		preyState =0;
		
		}
			isGrounded = GroundChecking();
			transform.LookAt(lookobjPrey);
			switch (preyState)
			{
			case 0:
			animationComponent.CrossFade(walkPose,0.3f);
			Vector3 targetDirection=(preyTarget.transform.position-transform.position).normalized;// direction towards the prey
			moveDirection = Vector3.Lerp(moveDirection,targetDirection,Time.deltaTime*Slip);
			 once = false;
			break;
			
			case 1:
				// Shares timer with the attack path, but decrements before checking, so a bite
				// here lands one frame's time earlier than the same timer would allow there.
				timer -=Time.deltaTime;
				if(timer<=0)
				{
				timer = attackTime;
				animationComponent[preyAttackAnim].speed= 0.7f;
				animationComponent.Play(preyAttackAnim,PlayMode.StopSameLayer);
				
				audioSource.PlayOneShot(wolfSounds[1]);
				audioSource.volume=0.1f;
				// Each bite, at most once per attackTime seconds while in range, sends PreyDeath
				// to the object named GUI_Manager, looked up by name every time.
				GameObject.Find("GUI_Manager").SendMessage("PreyDeath");
				
				
				
				}
				moveDirection =Vector3.zero;
			
			break;
			}
			moveDirection.y =fallvelocity;
			
			characterController.slopeLimit =75;
			characterController.Move(moveDirection *moveSpeed * Time.deltaTime);	
			
			
			
			if(isGrounded== false)
			{
			fallvelocity -=90*GravityMult*Time.deltaTime;
			}
}	

/// <summary>
/// Reports ground when the CharacterController touches it or when a ray cast down from the centre
/// of the collider's bounds hits within DistanceToGround plus 0.1; without a Collider it returns
/// false.
/// </summary>
public bool GroundChecking()
{
	if(GetComponent<Collider>())
		{
		if(characterController.isGrounded)
			{
			return true;
			}
		RaycastHit hits;
		if(Physics.Raycast(GetComponent<Collider>().bounds.center ,-Vector3.up, out hits,DistanceToGround+0.1f))
			{
			return true;
			}
		}
		return false;
}
	 /// <summary>
	 /// Bumping an object tagged "Enivorment" while not attacking sets state 1, which the wandering
	 /// routine plays as the idle pose until timethink runs out and the state is rolled again.
	 /// </summary>
	 void OnControllerColliderHit(ControllerColliderHit hit) 
	{
	if(hit.transform.tag =="Enivorment" && Attack==false)
		{
		state = 1;
		}
	}	

/// <summary>
/// Aims wandering at the waypoint after n; the new index is read the next time timethink reaches
/// zero.
/// </summary>
public void SetCurrWayPointIndex(int n)
{
	currWayPointIndex = n+1;
}
}
