/*
 * Drives a melee troll through the same idle, patrol, reposition and attack states from Update. It
 * steers an Animator through its speed and a velocity float rather than named clips. An attack
 * flag raised by EnemyManager at its current engage point sends the troll toward a spot near its
 * midpoint with the player while it asks for an engage slot. Once the slot is granted it chases
 * the player, refreshing the destination every updatePlayerPos seconds. On arrival it plays the
 * first audio clip and triggers one of two attack animations, after which canHit blocks further
 * strikes for againAttack plus 3 seconds.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(Animator))]


public class TrollAI : MonoBehaviour {

	public GameObject player;
    /// <summary>
    /// Only clips[0] is played, as the strike sound, so the array needs at least one entry.
    /// </summary>
    public AudioClip[] clips;


	public AudioSource growl;
	public bool alive = true;


	/// <summary>
	/// Fetched from this GameObject in Start. attackState plays through it, so an AudioSource must
	/// be present.
	/// </summary>
	private AudioSource sound;
	private Animator anim;
	private NavMeshAgent agent;


	/// <summary>
	/// Set once the attack flag is seen. StopIdle then leaves the troll in its alert states instead
	/// of sending it to patrol.
	/// </summary>
	public bool AlertState;


	bool idleBool = true;
	private bool canAtack;
	public enum AIState { idle, Patrol, Attack, FindCover };
	private bool lookAtTom;


	private Vector2 smoothDeltaPosition = Vector2.zero;
	private Vector2 velocity = Vector2.zero;


	EnemyManager enemyManager;


	public AIState aiState;


	/// <summary>
	/// Seconds since the chase destination was last refreshed.
	/// </summary>
	float timeVar;


	public float WeaponHandType = 2f;
	public int EngageForce = 20;
	bool CanRequest = true;
	public float TurnRate = 10f;
	public float updatePlayerPos = 0.5f;
	public float attackRandomness = 1f;
	public float againAttack = 0.4f;
	/// <summary>
	/// Cleared at the start of a strike and restored by enableCanHit. Both the chase refresh and
	/// the next strike wait on it.
	/// </summary>
	public bool canHit = true;

	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag ("Player");


		sound = GetComponent<AudioSource> ();
		anim = GetComponent<Animator> ();

		agent = GetComponent<NavMeshAgent> ();

		enemyManager = GameObject.FindWithTag ("EnemyManager").GetComponent<EnemyManager> ();


		aiState = AIState.idle;


		// Idle zeroes speed and velocity on the first frame, so these values apply only until
		// then.
		agent.speed = 1.2f;
		anim.speed = 1.2f;
		anim.SetFloat ("velocity", 1);


	}
	
	// Update is called once per frame
	void Update () {
		if (alive == true) {
			switch (aiState) {


			case AIState.Patrol:
				patrolState ();
				break;
			case AIState.idle:
				idleState ();
				break;
			case AIState.FindCover:
				findCoverState ();
				break;
			case AIState.Attack:
				attackState ();
				break;	

			}	
		
		}

	}



	public void idleState(){


		if (enemyManager.startAttack [enemyManager.currentEngagePointIndex] == true) {
			AlertState = true;
			aiState = AIState.FindCover;
			return;
		}
		
		if (idleBool == true) {
			idleBool = false;
			agent.speed = 0;
			anim.SetFloat ("velocity", 0f);
			StartCoroutine (StopIdle ());
		}

	}

	IEnumerator StopIdle(){

		// The integer overload gives a pause of 0 to 4 seconds.
		yield return new WaitForSeconds (Random.Range (0, 5));

		if(AlertState == false){

			aiState = AIState.Patrol;
			// These are walking settings. patrolState raises them to 1.5 on the next frame while a
			// path remains.
			agent.speed = 0.8f;
			anim.speed = 0.8f;
			anim.SetFloat ("velocity", 0.5f);
	
			idleBool = true;
		}
	}


	public void patrolState(){



		NavMeshHit hitPoint = new NavMeshHit(); 

		// pathPending is checked so that a destination still being computed does not count as
		// arrival.
		if (agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending) { //done with path
			Vector3 randomPos = Random.insideUnitSphere * 10;
	
			// A random offset of up to 10 units is snapped to the nearest NavMesh spot within 20
			// units.
			NavMesh.SamplePosition(transform.position+randomPos, out hitPoint, 20, NavMesh.AllAreas);

			agent.destination = hitPoint.position;
			aiState = AIState.idle;
		}
		else{
	
			agent.speed = 1.5f;
			anim.speed = 1.5f;
			anim.SetFloat ("velocity", 1.5f);
		}



	}


	public void findCoverState(){




		agent.speed = 2;
		anim.speed = 2f;
		anim.SetFloat ("velocity", 2.0f);


		// The troll faces the player at TurnRate degrees per second while it repositions.
		transform.rotation = Quaternion.RotateTowards(transform.rotation, 
		                                              Quaternion.LookRotation(player.transform.position - transform.position), 
		                                              (Time.deltaTime * TurnRate));



		if (agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending) { //done with path

			Vector3 midpoint = Vector3.Lerp(player.transform.position,transform.position,0.5f);
			Vector3 result = Vector3.zero;

			// Success drops the troll to idle, and idle returns it to FindCover on the next frame
			// while the attack flag holds.
			if(RandomPoint (midpoint, 10.0f, out result) == true){
				agent.destination = result;
				aiState = AIState.idle;
			}
		

		
		}
		else{


			agent.speed = 2;
		}


		if (CanRequest == true) {
			CanRequest = false;
			// The request is made whether or not the troll is still moving, whenever CanRequest is
			// set.
			if (enemyManager.engageRequest (EngageForce)) {		//request to engage player
				
				Debug.Log ("Request Accepted");
				agent.destination = player.transform.position;
				timeVar = 0;
				aiState = AIState.Attack;
			}
			else{			//if the request is not accepted wait for next request 
				StartCoroutine(AttackRequest());
			}
			
		}
		}


	IEnumerator AttackRequest(){
		yield return new WaitForSeconds (3);		//wait for seconds until it can request another engage access
		CanRequest = true;
	}
	


	public void attackState(){


		// Counts up each Attack frame. With updatePlayerPos at 0.5 the destination is refreshed
		// twice a second.
		timeVar += Time.deltaTime;


		//movement 
		if (timeVar > updatePlayerPos && canHit == true) {
			timeVar = 0;

			agent.speed = 2.2f;
			anim.speed = 2.2f;
			anim.SetFloat ("velocity", 2.5f);

			agent.destination = player.transform.position;

		}


		//attack stop when near to player 
		if (agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending && canHit == true) {
	
			sound.clip = clips[0];
			sound.Play ();
			canHit = false;
			// The integer overload returns 0 or 1, choosing between two attack animations.
			anim.SetInteger ("attack_index", Random.Range (0, 2));
			anim.SetBool ("attack_bool", true);
			StartCoroutine (enableCanHit ());
			
		} else {
			transform.rotation = Quaternion.RotateTowards(transform.rotation, 
		                                              Quaternion.LookRotation(player.transform.position - transform.position), 
		                                              (Time.deltaTime * TurnRate));

		}



	}

	/// <summary>
	/// With againAttack at 0.4, attack_bool clears after 0.4 seconds and the next strike is allowed
	/// 3.4 seconds after this one.
	/// </summary>
	IEnumerator enableCanHit(){
		yield return new WaitForSeconds (againAttack);
		anim.SetBool ("attack_bool", false);
		yield return new WaitForSeconds (3);
		canHit = true;
		           

	}



	void OnAnimatorMove()
	{
	}




	/// <summary>
	/// Tries up to 30 random points within range of center and accepts the first one within 1 unit
	/// of the NavMesh. Otherwise it returns false with a zero result, and findCoverState keeps its
	/// current state.
	/// </summary>
	bool RandomPoint(Vector3 center, float range, out Vector3 result) 
	{
		for (int i = 0; i < 30; i++) 
		{
			Vector3 randomPoint = center + Random.insideUnitSphere * range;
			NavMeshHit hit = new NavMeshHit(); 

			if (NavMesh.SamplePosition(randomPoint, out hit, 1.0f, NavMesh.AllAreas)) 
			{
				result = hit.position;
				return true;
			}
		}
		result = Vector3.zero;
		return false;
	}

}
