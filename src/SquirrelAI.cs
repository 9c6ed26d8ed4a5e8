/*
 * Drives a NavMesh enemy through a state switch that runs each frame while it is alive. Idle waits
 * 0 or 1 second, then Patrol walks to a random nearby point and returns to idle. Once the
 * EnemyManager reports an attack at its current engage point, the squirrel turns alert and heads
 * for points around the halfway mark to the player. Meanwhile it asks the manager to engage,
 * retrying every 3 seconds. When the request is granted, it chases and swings; SquirrelStick,
 * which finds the squirrel above it, hurts the player only while a swing is cooling down.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (UnityEngine.AI.NavMeshAgent))]
[RequireComponent (typeof (Animator))]
public class SquirrelAI : MonoBehaviour
{	
	//	CacheComponent references and preferences
	private Animator anim;
	public bool alive = true;
	public GameObject player;
	public AudioClip[] clips;
	private AudioSource audio;
	private UnityEngine.AI.NavMeshAgent agent;
	private bool idleBool = true;
	private Vector2 smoothDeltaPosition = Vector2.zero;
	private Vector2 velocity = Vector2.zero;

	public float WeaponHandType = 2;

	//Attack And Engage
	public int EngageForce = 20;
	public bool AlertState;
	public float updatePlayerPos = 0.5f; // time to update player position
	public float attackRandomness = 1f;
	public float againAttack = 0.4f; //	time b/w punch n punch	
	public bool canHit=true;                     
	private bool CanRequest = true;
	private bool canAtack;
	private float timeVar;
	private bool lookAtTom;
	private EnemyManager enemyManager;
	public AIState aiState;
	public float TurnRate = 10;
	// Use this for initialization
	void Start ()
	{
		player = GameObject.FindWithTag("Player");
		anim = GetComponent<Animator>();
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		enemyManager = GameObject.FindWithTag("EnemyManager").GetComponent<EnemyManager>();
		audio = GetComponent<AudioSource>();
		aiState = AIState.idle;
	}

	void Update()
	{
		if(alive){
			switch (aiState){
			case AIState.Patrol:
				patrolState();
				break;
			case AIState.idle:
				idleState();
				break;
			case AIState.FindCover:
				findCoverState();
				break;
			case AIState.Attack:
				attackState();
				break;
			}
		}
	}

	public enum AIState{idle, Patrol, Attack, FindCover};

	public void idleState(){
		 // The attack flag is read at the manager's current engage point. AlertState is only ever
		 // set to true in this class, and it stops StopIdle from sending the squirrel back on
		 // patrol.
		 bool startAttack = enemyManager.startAttack[enemyManager.currentEngagePointIndex];
		if(startAttack){ // someone engaged in attack
			AlertState = true;
			aiState = AIState.FindCover;
			return;
		}
		// idleBool lets only one StopIdle run for each idle spell. StopIdle sets it back once
		// patrol resumes.
		if(idleBool == true && startAttack == false){
			idleBool = false;
			agent.speed = 0;
			anim.SetFloat("velocity",0);
				StartCoroutine(StopIdle());
		}
	}

	IEnumerator StopIdle(){ // handles the idle state
		// The integer Range excludes its maximum, so the wait is 0 or 1 second.
		yield return new WaitForSeconds(Random.Range(0,2));
		if(AlertState == false){
			aiState = AIState.Patrol;
			anim.SetFloat("velocity",1.9f);
			idleBool = true;
		}
	}
	public void patrolState(){
		// Arrival means the agent is within its stopping distance and no path is still being
		// computed.
		if(agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending){
			Vector3 randomDirection = Random.insideUnitSphere * 10;
			UnityEngine.AI.NavMeshHit hit = new UnityEngine.AI.NavMeshHit();
			// Picks a point up to 10 units away and snaps it to the nearest NavMesh point within
			// 20 units.
			UnityEngine.AI.NavMesh.SamplePosition(transform.position + randomDirection, out hit, 20, UnityEngine.AI.NavMesh.AllAreas);
			agent.destination = hit.position;
			aiState = AIState.idle;
		}else{
			agent.speed = 2.2f;
			anim.SetFloat("velocity",0.8f);
		}
	}
	public void findCoverState(){
		anim.SetFloat("velocity",2f);
		agent.speed = 3f;
		transform.rotation = Quaternion.RotateTowards(transform.rotation,Quaternion.LookRotation(player.transform.position - transform.position),Time.deltaTime * TurnRate);
		if(agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending){
			// The search centre is halfway between the player and the squirrel. RandomPoint then
			// looks up to 10 units around it.
			Vector3 middleCord = Vector3.Lerp(player.transform.position,transform.position,0.5f);
			Vector3 result = Vector3.zero;
			if(RandomPoint(middleCord, 10.0f, out result)){
				agent.destination = result;
				aiState = AIState.idle;
			}
		}else{
			agent.speed = 4f;
		}

		// Only one engage request is made at a time. A refusal reopens the gate after 3 seconds. A
		// grant leaves CanRequest false, so no further requests follow.
		if(CanRequest == true){
			CanRequest = false;
			if (enemyManager.engageRequest (EngageForce) == true) {
				agent.destination = player.transform.position;
				anim.SetFloat("velocity",2);
				 timeVar = 0f;
				aiState = AIState.Attack;
			}else{
				StartCoroutine (AttackRequest ());
			}
		}
	}

	IEnumerator AttackRequest(){
		yield return new WaitForSeconds (3);
		CanRequest = true;
	}

	public void attackState(){
		timeVar+=Time.deltaTime;
		// The chase target is refreshed at most every updatePlayerPos seconds (0.5 by default),
		// and only between swings.
		if (timeVar >updatePlayerPos && canHit == true) {	
			timeVar = 0f;
			anim.SetFloat("velocity",2);
			agent.destination = player.transform.position;
		}

		// A swing starts on arrival while canHit is true. enableCanHit then stops the run after
		// 0.4 s, clears attack_bool 1 s later and allows the next swing 4 s after that: 5.4 s in
		// all.
		if(agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending && canHit == true){
			canHit = false;
			audio.clip = clips[0];
			audio.Play();
			StartCoroutine (enableCanHit ());
			anim.SetBool("attack_bool",true);
		}else{
			// RotateTowards turns by degrees, so with TurnRate 10 and a 0.02 s frame the squirrel
			// turns 0.2 degrees toward the player each frame.
			transform.rotation = Quaternion.RotateTowards(transform.rotation,Quaternion.LookRotation(player.transform.position - transform.position),Time.deltaTime * TurnRate);
		}
	}

	IEnumerator enableCanHit(){
		yield return new WaitForSeconds (againAttack);
		anim.SetFloat("velocity",0);
		yield return new WaitForSeconds (1);
		anim.SetBool("attack_bool",false);
		yield return new WaitForSeconds(4);
		canHit = true;
	}

	/// <summary>
	/// Defining OnAnimatorMove, even with an empty body, keeps the Animator from applying root
	/// motion itself, which leaves movement to the NavMeshAgent.
	/// </summary>
	void OnAnimatorMove ()
	{
	}
	/// <summary>
	/// Makes up to 30 tries, each snapping a random point to the NavMesh within 1 unit. If every
	/// try fails, it returns false with zero, and findCoverState simply tries again next frame.
	/// </summary>
	private bool RandomPoint(Vector3 center, float range, out Vector3 result) {
		for (int i = 0; i < 30; i++) {
			Vector3 randomPoint = center + Random.insideUnitSphere * range;
			UnityEngine.AI.NavMeshHit hit = new UnityEngine.AI.NavMeshHit();
			if (UnityEngine.AI.NavMesh.SamplePosition(randomPoint, out hit, 1.0f, UnityEngine.AI.NavMesh.AllAreas)) {
				result = hit.position;
				return true;
			}
		}
		result = Vector3.zero;
		return false;
	}
}

public class SquirrelStick : MonoBehaviour {
	private SquirrelAI squirrel;
	private bool canPunch = true;
	// Use this for initialization
	void Start () {
		squirrel = GetComponentInParent<SquirrelAI> ();
	}
	
	void OnTriggerEnter (Collider collision) {
		// The stick hurts only while squirrel.canHit is false, which is the 5.4 s after a swing
		// starts.
		if (collision.gameObject.tag == "Player" && (squirrel.canHit == false) && canPunch == true) {
			canPunch = false;
			Debug.Log("sqrell @@@@@@@@@@@@ damages player");
			collision.gameObject.GetComponent<PlayerHealth> ().TakeDamage (4);
			// Hits come at most once every 2 seconds, so one swing window allows up to three hits
			// of 4 if the trigger is entered again.
			StartCoroutine (punchAgain ());
		}
	}

	IEnumerator punchAgain(){
		yield return new WaitForSeconds (2);
		canPunch = true;
	}
}
