/*
 * Runs a witch enemy through idle, patrol, find-cover and attack states, one handler per frame
 * chosen by aiState, using legacy Animation clips and a NavMeshAgent. Idle and patrol alternate
 * until EnemyManager raises the attack flag at its current engage point; while that flag is true,
 * idle sends the witch straight back to FindCover. In FindCover it moves near the midpoint to the
 * player and asks EnemyManager for EngageForce of the engage budget. An accepted request leads to
 * Attack, and enableCanHit later returns the budget.
 */
using UnityEngine;
using UnityEngine.AI;
using System.Collections;

[RequireComponent(typeof(NavMeshAgent))]
[RequireComponent(typeof(Animator))]


public class WitchAI : MonoBehaviour {

	public GameObject player;
    public AudioClip[] clips;



	public ParticleSystem gunParticles;
	public bool alive = true;


	private AudioSource sound;
	private Animation anim;
	private NavMeshAgent agent;


	public bool AlertState;


	bool idleBool = true;
	private bool canAtack;
	public enum AIState { idle, Patrol, Attack, FindCover };
	private bool lookAtTom;


	private Vector2 smoothDeltaPosition = Vector2.zero;
	private Vector2 velocity = Vector2.zero;


	EnemyManager enemyManager;


	public AIState aiState;


	float timeVar;


	public float WeaponHandType = 2f;
	public int EngageForce = 20;
	bool CanRequest = true;
	public float TurnRate = 10f;
	public float updatePlayerPos = 0.5f;
	public float attackRandomness = 1f;
	public float againAttack = 0.1f;
	bool canHit = true;

	// Use this for initialization
	void Start () {
		player = GameObject.FindWithTag ("Player");


		sound = GetComponent<AudioSource> ();
		anim = GetComponent<Animation> ();

		agent = GetComponent<NavMeshAgent> ();

		enemyManager = GameObject.FindWithTag ("EnemyManager").GetComponent<EnemyManager> ();


		aiState = AIState.idle;


		agent.speed = 1.2f;
		anim.Play ("free");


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


		// This is checked first so an attack order interrupts idling at once; AlertState set here
		// also stops StopIdle from resuming the patrol.
		if (enemyManager.startAttack [enemyManager.currentEngagePointIndex] == true) {
			AlertState = true;
			aiState = AIState.FindCover;
			return;
		}
		
		// idleBool makes the stop and the wait coroutine start once per idle spell instead of
		// every frame.
		if (idleBool == true) {
			idleBool = false;
			agent.speed = 0;
			anim.Play("free");
			StartCoroutine (StopIdle ());
		}

	}

	IEnumerator StopIdle(){

		// The int overload of Random.Range excludes its max, so the wait is a whole 0 to 4 s.
		yield return new WaitForSeconds (Random.Range (0, 5));

		if(AlertState == false){

			aiState = AIState.Patrol;
			agent.speed = 0.8f;
			anim.Play("walk");
	
			idleBool = true;
		}
	}


	public void patrolState(){



		NavMeshHit hitPoint = new NavMeshHit(); 

		// On arrival a new target up to 10 units away is snapped to the navmesh within 20 units,
		// and the witch rests in idle before walking there.
		if (agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending) { //done with path
			Vector3 randomPos = Random.insideUnitSphere * 10;
	
			NavMesh.SamplePosition(transform.position+randomPos, out hitPoint, 20, NavMesh.AllAreas);

			agent.destination = hitPoint.position;
			aiState = AIState.idle;
		}
		else{
	
			agent.speed = 1.5f;
			anim.Play("walk");
		}



	}


	public void findCoverState(){




		agent.speed = 2;
		anim.Play("walk");


		transform.rotation = Quaternion.RotateTowards(transform.rotation, 
		                                              Quaternion.LookRotation(player.transform.position - transform.position), 
		                                              (Time.deltaTime * TurnRate));



		// The cover point is random within 10 units of the halfway point to the player; if all 30
		// samples miss, the old destination stays and the state does not change.
		if (agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending) { //done with path

			Vector3 midpoint = Vector3.Lerp(player.transform.position,transform.position,0.5f);
			Vector3 result = Vector3.zero;

			if(RandomPoint (midpoint, 10.0f, out result) == true){
				agent.destination = result;
				aiState = AIState.idle;
			}
		

		
		}
		else{


			agent.speed = 2;
		}


		// The request runs even in the frame a cover point is chosen, so an accepted request
		// overrides the switch to idle.
		if (CanRequest == true) {
			CanRequest = false;
			if (enemyManager.engageRequest (EngageForce)) {		//request to engage player
				
				Debug.Log ("Request Accepted");
				agent.destination = player.transform.position;
				timeVar = 0;
				aiState = AIState.Attack;
			}
			else{			//if the request is not accepted wait for next request 
				// A refused request leaves CanRequest false for 3 s, so the manager is asked at
				// most once every 3 s.
				StartCoroutine(AttackRequest());
			}
			
		}
		}


	IEnumerator AttackRequest(){
		yield return new WaitForSeconds (3);		//wait for seconds until it can request another engage access
		CanRequest = true;
	}
	


	public void attackState(){


		timeVar += Time.deltaTime;


		//movement 
		if (timeVar > updatePlayerPos && canHit == true) {
			// Re-aims at the player's latest position every updatePlayerPos seconds, 0.5 by
			// default, rather than every frame; this pauses while a strike is under way.
			timeVar = 0;

			agent.speed = 2.2f;
			anim.Play("walk");

			agent.destination = player.transform.position;

		}


		//attack stop when near to player 
		if (agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending && canHit == true) {
	
			// The witch has reached the player with a strike ready. Setting canHit false blocks
			// both chasing and a second strike until enableCanHit resets it, and the attack clip
			// runs at a fifth of its speed.
			sound.clip = clips[0];
			sound.Play ();
			canHit = false;
			anim["attack"].speed = 0.2f;
			anim.Play("attack");
			StartCoroutine (enableCanHit ());
			
		} else {
			transform.rotation = Quaternion.RotateTowards(transform.rotation, 
		                                              Quaternion.LookRotation(player.transform.position - transform.position), 
		                                              (Time.deltaTime * TurnRate));

		}



	}

	/// <summary>
	/// Flame fires 1.5 s into the attack and lasts againAttack seconds; then the engage budget is
	/// returned and 5 s later, 6.6 s in all at the default 0.1, the witch asks for a new one.
	/// </summary>
	IEnumerator enableCanHit(){
		yield return new WaitForSeconds (1.5f);
		gunParticles.Play();
		sound.clip = clips[1];
		sound.Play ();	
		yield return new WaitForSeconds (againAttack);
		gunParticles.Stop();
		sound.Stop ();	
		enemyManager.cancelEngageRequest(EngageForce);
		yield return new WaitForSeconds (5);
		canHit = true;
		// The slot was given back, so the next attack asks for a new one from FindCover.
		aiState = AIState.FindCover;
		CanRequest = true;
		           

	}



	void OnAnimatorMove()
	{
	}




	/// <summary>
	/// Uses the same sampling as EnemyManager.RandomPoint: up to 30 random points within range,
	/// each accepted only if the navmesh lies within 1 unit.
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
