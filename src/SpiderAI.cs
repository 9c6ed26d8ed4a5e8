/*
 * Drives a melee spider enemy that plays legacy Animation clips by name and runs the same idle,
 * patrol, reposition and attack cycle from Update while alive. When EnemyManager flags an attack
 * at its current engage point, the spider runs toward a random spot near its midpoint with the
 * player and asks for an engage slot. Once the slot is granted it chases the player and plays
 * Attack on arrival. canHit is the state shared with SpiderStick on the same object, which deals
 * damage on collision only while a strike is under way.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (UnityEngine.AI.NavMeshAgent))]
[RequireComponent (typeof (Animator))]
public class SpiderAI : MonoBehaviour
{
	//	CacheComponent references and preferences
	private Animation anim;
	public bool alive = true;
	public GameObject player;
	public AudioClip[] clips;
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
	/// <summary>
	/// Public so SpiderStick can read it. It is false during a strike and set back by enableCanHit.
	/// </summary>
	public bool canHit=true;                     
	private bool CanRequest = true;
	private bool canAtack;
	/// <summary>
	/// Seconds since the chase destination was last refreshed; it is reset to zero on entering
	/// Attack.
	/// </summary>
	private float timeVar;
	private bool lookAtTom;
	private EnemyManager enemyManager;
	public AIState aiState;
	/// <summary>
	/// Degrees per second used by RotateTowards.
	/// </summary>
	public float TurnRate = 10;
	// Use this for initialization
	void Start ()
	{
		player = GameObject.FindWithTag("Player");
		// Clips are played by name, so this Animation needs clips named Idle, Walk, Run and
		// Attack.
		anim = GetComponent<Animation>();
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		enemyManager = GameObject.FindWithTag("EnemyManager").GetComponent<EnemyManager>();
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
		 bool startAttack = enemyManager.startAttack[enemyManager.currentEngagePointIndex];
		if(startAttack){ // someone engaged in attack
			AlertState = true;
			aiState = AIState.FindCover;
			return;
		}
		if(idleBool == true && startAttack == false){
			idleBool = false;
			agent.speed = 0;
			anim.Play("Idle");
				StartCoroutine(StopIdle());
		}
	}

	IEnumerator StopIdle(){ // handles the idle state
		// The integer overload gives 0 to 4 seconds, so a pause can end almost at once.
		yield return new WaitForSeconds(Random.Range(0,5));
		// An alert during the wait leaves aiState alone, since idleState has already switched to
		// FindCover.
		if(AlertState == false){
			aiState = AIState.Patrol;
			anim.Play("Walk");
			idleBool = true;
		}
	}
	public void patrolState(){
		// On arrival a new point is chosen, snapped to the NavMesh from up to 10 units away, and
		// the spider pauses in idle before walking there.
		if(agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending){
			Vector3 randomDirection = Random.insideUnitSphere * 10;
			UnityEngine.AI.NavMeshHit hit = new UnityEngine.AI.NavMeshHit();
			UnityEngine.AI.NavMesh.SamplePosition(transform.position + randomDirection, out hit, 20, UnityEngine.AI.NavMesh.AllAreas);
			agent.destination = hit.position;
			aiState = AIState.idle;
		}else{
			agent.speed = 2.2f;
			anim.Play("Walk");
		}
	}
	public void findCoverState(){
		anim.Play("Run");
		agent.speed = 3f;
		transform.rotation = Quaternion.RotateTowards(transform.rotation,Quaternion.LookRotation(player.transform.position - transform.position),Time.deltaTime * TurnRate);
		if(agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending){
			Vector3 middleCord = Vector3.Lerp(player.transform.position,transform.position,0.5f);
			Vector3 result = Vector3.zero;
			// On success the spider drops to idle, and idle sends it straight back to FindCover
			// while the attack flag holds, so repositioning repeats.
			if(RandomPoint(middleCord, 10.0f, out result)){
				agent.destination = result;
				aiState = AIState.idle;
			}
		}else{
			agent.speed = 4f;
		}

		// The request runs on any FindCover frame where CanRequest is set, whatever the movement
		// above is doing. A refusal starts the three-second AttackRequest timer.
		if(CanRequest == true){
			CanRequest = false;
			if (enemyManager.engageRequest (EngageForce) == true) {
				agent.destination = player.transform.position;
				anim.Play("Run");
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
		// With updatePlayerPos at 0.5 the chase target refreshes twice a second. The refresh
		// pauses while canHit is false, so the spider keeps its last target during a strike.
		if (timeVar >updatePlayerPos && canHit == true) {	
			timeVar = 0f;
			anim.Play("Run");
			agent.destination = player.transform.position;
		}

		// remainingDistance can still read 0 just after a new destination is set, so a strike
		// waits until the path is no longer pending.
		if(agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending && canHit == true){
			canHit = false;
			StartCoroutine (enableCanHit ());
			anim.Play("Attack");
		}else{
			// The spider turns toward the player while still closing in.
			transform.rotation = Quaternion.RotateTowards(transform.rotation,Quaternion.LookRotation(player.transform.position - transform.position),Time.deltaTime * TurnRate);
		}
	}

	/// <summary>
	/// A strike shows Attack for againAttack seconds, then Idle for 2 more, so with 0.4 the next
	/// strike can start 2.4 seconds later. SpiderStick's damage window covers that whole span.
	/// </summary>
	IEnumerator enableCanHit(){
		yield return new WaitForSeconds (againAttack);
		anim.Play("Idle");
		yield return new WaitForSeconds(2);
		canHit = true;
	}

	void OnAnimatorMove ()
	{
	}
	/// <summary>
	/// Same 30-try NavMesh sampling as the other enemies. Here it searches a 10-unit radius.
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

/// <summary>
/// Deals 4 damage to a colliding Player while the SpiderAI on the same object is mid-strike, then
/// blocks further damage for three seconds through canPunch.
/// </summary>
public class SpiderStick : MonoBehaviour {
	private SpiderAI spider;
	private bool canPunch = true;
	// Use this for initialization
	void Start () {
		// A SpiderAI on the same GameObject is needed, because OnCollisionEnter reads its canHit.
		spider = GetComponent<SpiderAI> ();
	}
	
	void OnCollisionEnter (Collision collision) {
		if (collision.gameObject.tag == "Player" && (spider.canHit == false) && canPunch == true) {
			canPunch = false;
			// The colliding Player object must carry a PlayerHealth component.
			collision.gameObject.GetComponent<PlayerHealth> ().TakeDamage (4);
			StartCoroutine (punchAgain ());
		}
	}

	IEnumerator punchAgain(){
		yield return new WaitForSeconds (3);
		canPunch = true;
	}
}
