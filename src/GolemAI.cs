/*
 * Drives a golem through a state machine that Update runs while it is alive: idle pauses, Patrol
 * wanders to random NavMesh points, and once the EnemyManager flags an attack at its current
 * engage point, FindCover picks one of three attacks and switches to Attack. Attack closes on the
 * player and performs that attack once, then a timed coroutine returns the golem to idle, which
 * leads back into FindCover while the flag stays set. Its first Attack frame also starts a
 * one-time cycle that spawns more enemies, sends the golem to restPoint in halfBreak, and resumes
 * FindCover after a rest. Legacy Animation clips are played by name, and currentAnim records the
 * last one so pauseAnim can resume it.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof (UnityEngine.AI.NavMeshAgent))]
[RequireComponent(typeof (Animator))]
public class GolemAI : MonoBehaviour
{
	Animation anim; 
	public GameObject player; 		
	public Transform spwanPoint;   
	public Transform restPoint;   
	AudioSource audio;  
	public RewardScript rewards;  
	UnityEngine.AI.NavMeshAgent agent; 				
	public AudioClip[] clips;    
	public bool AlertState;         
	bool canAtack;                   
	bool lookAtTom;           
	string currentAnim;  
	public ParticleSystem fireUrine;     
	EnemyManager enemyManager;     
	/// <summary>
	/// halfBreak is a resting state entered only from FillWithEnemy.
	/// </summary>
	public enum AIState {idle, Patrol, Attack, FindCover, halfBreak}; 
	public AIState aiState;              
	bool jumpUsed;            
	int attackType;          
	bool idleBool = true;         
	bool diebool = true;
	float timeVar;
	/// <summary>
	/// Set false by EnemyHealth when health runs out; Update then stops running the state machine.
	/// </summary>
	public bool alive = true;
	bool fill = true;                  
	Vector2 smoothDeltaPosition = Vector2.zero;     
	Vector2 velocity = Vector2.zero;                
	public float WeaponHandType = 2;               
	/// <summary>
	/// Passed to EnemyManager.cancelEngageRequest when this golem dies.
	/// </summary>
	public int EngageForce = 20;                                     
	bool CanRequest = true;  
	bool half = true;    
	public float TurnRate = 10;       
	public float updatePlayerPos = 0.5f;
	public float attackRandomness = 1;
	public float againAttack = 0.4f;    
	public bool canHit = true; 


	// Use this for initialization
	void Start ()
	{                                                                              // Set up references.
		player = GameObject.FindWithTag("Player");
		anim = GetComponent<Animation>();
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		enemyManager = GameObject.FindWithTag("EnemyManager").GetComponent<EnemyManager> ();		
		audio = GetComponent <AudioSource> ();		
		aiState = AIState.idle;
		fireUrine.Stop();
	}



	// Update is called once per frame
	void Update ()
	{
		if(alive){
			switch(aiState)
			{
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
				case AIState.halfBreak:
					halfBreak(); 
					break;
			}
		}
		else if( diebool){
			anim.Play ("Death");
			rewards.delayShow();
			diebool = false;	
		}
	}
	
	/// <summary>
	/// Called by EnemyHealth right after it plays the Hit clip: plays clips[3], then after 3
	/// seconds replays whatever currentAnim was, resuming the interrupted action.
	/// </summary>
	public void pauseAnim(){
		audio.clip = clips[3];
		audio.Play ();
		StartCoroutine (pauseEnum ());
	}

	/// <summary>
	/// EnemyHealth.Death calls this so waiting coroutines cannot change state or animation after
	/// death.
	/// </summary>
	public void stopCoroutine(){
		StopAllCoroutines ();
		}


	IEnumerator pauseEnum(){
		yield return new WaitForSeconds(3f);
		anim.Play(currentAnim);
	}


	
	public void idleState ()
	{
		// Reads the manager's flag for its current engage point index.
		bool startAttack = enemyManager.startAttack[enemyManager.currentEngagePointIndex];
			
		if( startAttack ){
			// AlertState stays true from here on, which keeps StopIdle from sending the golem back
			// to Patrol.
			AlertState = true;	
			aiState = AIState.FindCover; 
		}
		else if(idleBool && !startAttack){
			idleBool = false;
			agent.speed = 0;
			anim.Play("idle");	
			currentAnim = "idle";		
			StartCoroutine (StopIdle ());
			}
			
			
	}
	
	IEnumerator StopIdle ()
	{
		// Integer Random.Range excludes the upper bound, so this waits 5 to 9 seconds and the
		// second wait 4 or 5.
		yield return new WaitForSeconds (Random.Range(5,10));           
		anim.Play("idle_action");	
		currentAnim = "idle_action";	
		yield return new WaitForSeconds (Random.Range(4,6));
		if(!AlertState){
			aiState = AIState.Patrol;
			anim.Play("walk");
			currentAnim = "walk";
			agent.speed = 3;
			idleBool = true;
		}
	}
	
	public void patrolState() {	
		// On arrival it picks a point up to 10 units away, snaps it to the NavMesh within 20
		// units, and idles before walking there, so patrol alternates walks and idle pauses.
		if (agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending) {
			Vector3 randDirection = (UnityEngine.Random.insideUnitSphere * 10);
			UnityEngine.AI.NavMeshHit NavHit;
			UnityEngine.AI.NavMesh.SamplePosition (transform.position + randDirection, out NavHit, 20, UnityEngine.AI.NavMesh.AllAreas);
			agent.destination = NavHit.position;
			aiState = AIState.idle;
		} else {	
			agent.speed = 2.2f;
			anim.Play("walk");
			currentAnim = "walk";	
		}       
	}
	
	public void halfBreak(){
		// Runs once after FillWithEnemy sends it toward restPoint; half is never reset, so later
		// halfBreak calls do nothing.
		if(agent.remainingDistance <= agent.stoppingDistance && half){
			half = false;
			agent.speed = 0;
			anim.Play("idle");	
			currentAnim = "idle";		
			StartCoroutine (FillWithEnemyEnd ());  
		}
	}
	
	public void findCoverState ()
	{	
		anim.Play("walk");
		currentAnim = "walk";		
		agent.speed = 3;
		transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(player.transform.position - transform.position), Time.deltaTime * TurnRate);
		// Either branch here may pick a point near the midpoint between golem and player, but the
		// destination and state set below replace it, so each call ends heading for the player in
		// Attack.
		if (agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending) {
			Vector3 averagePosition = Vector3.Lerp(player.transform.position,
                                               transform.position, 0.5f);
			Vector3 result = Vector3.zero;
			if (RandomPoint(averagePosition, 10f, out result)) {
   			 agent.destination = result; 
  			 aiState = AIState.idle;
			}
		}
		else if (!agent.pathPending) {
			Vector3 averagePosition = Vector3.Lerp(player.transform.position,
                                               transform.position, 0.5f);
			Vector3 result = Vector3.zero;
			if (RandomPoint(averagePosition, 10f, out result)) {
   			 agent.destination = result; 
  			 aiState = AIState.idle;
			}
		}
		else{
			agent.speed = 4;
				}
		agent.destination = player.transform.position;
		anim.Play("walk");
		currentAnim = "walk";	
		timeVar = 0 ;
		// Gives 0, 1 or 2: 0 stops at 7.7 units for the slowed hit, 1 at 5.5 for hit2, and 2 at 11
		// for the rage attack.
		attackType = Random.Range(0,3); 
		if(attackType == 0 || attackType ==4){
			agent.stoppingDistance = 7.7f;
			anim["hit"].speed = 0.2f;
		}
		if(attackType == 1 || attackType ==5){
			agent.stoppingDistance = 5.5f;
			anim["hit2"].speed = 0.12f;
		}
		if(attackType == 2){
			agent.stoppingDistance = 11.0f;
			anim["rage"].speed = 0.12f;
		}
		agent.destination = player.transform.position;
		anim.Play("walk");
		currentAnim = "walk";			
		canAtack = true;
		aiState = AIState.Attack; 	
		
	}
	
	IEnumerator AttackRequest(){
	yield return new WaitForSeconds (2.0f);
	CanRequest = true;
	}
	public void fireAttack(){
		
		}
	public void attackState ()
	{		
		// fill is never set true again, so the spawn and rest cycle starts only once per golem.
		if(fill){
			fill = false;
			StartCoroutine (FillWithEnemy ());
			}	
		
		// The jump plays only for attack type 0 while the golem is between 10 and 18 units of path
		// from the player.
		if(attackType == 0 && agent.remainingDistance < 18 && !jumpUsed && agent.remainingDistance > 10){ //jump attack
			jumpUsed = true;
			anim.Play("jump");
			currentAnim = "jump";
			StartCoroutine (JumpSeq ());
			}
		// canHit goes false for againAttack seconds; the punch colliders deal damage only while it
		// is false. canAtack allows one attack each time findCoverState enters Attack.
		if (agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending && canHit && canAtack) {	
			canHit = false;	
			canAtack = false;
			StartCoroutine(enableCanHit ());						
			if(attackType == 1 ){
				anim.Play("hit2");
				currentAnim = "hit2";	
				audio.clip = clips[2];
				audio.Play ();
				StartCoroutine (afterHit2 ());
			}
			if(attackType == 0){
				anim.Play("hit");
				currentAnim = "hit";	
				audio.clip = clips[0];
				audio.Play ();
				StartCoroutine (afterHit ());
			}
			if(attackType == 2){
				StartCoroutine (afterRage ());
				audio.clip = clips[1];
				audio.Play ();
				}
		
		}
		else{
		// RotateTowards with Time.deltaTime * TurnRate turns at most TurnRate degrees per second,
		// 10 by default.
		transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.LookRotation(player.transform.position - transform.position), Time.deltaTime * TurnRate);
		}
	}
	
	/// <summary>
	/// Returns to idle 6 seconds after the hit: 4 seconds of hit, then 2 of idle.
	/// </summary>
	IEnumerator afterHit ()
	{
		yield return new WaitForSeconds (4.0f);
		anim.Play ("idle");
		currentAnim = "idle";
		yield return new WaitForSeconds (2.0f);
		aiState = AIState.idle;
	}
	
	/// <summary>
	/// Same sequence as afterHit, but over 7 seconds.
	/// </summary>
	IEnumerator afterHit2 ()
	{
		yield return new WaitForSeconds (5.0f);
		anim.Play ("idle");
		currentAnim = "idle";		
		yield return new WaitForSeconds (2.0f);
		aiState = AIState.idle;
	}
	
	/// <summary>
	/// Rage takes 20 seconds in all: 3 idle, 10 with the fire particles, 2 more of rage, then 5
	/// idle before the state returns to idle.
	/// </summary>
	IEnumerator afterRage ()
	{
		
		anim.Play ("idle");
		currentAnim = "idle";
		
		yield return new WaitForSeconds (3.0f);
		 anim.Play ("rage");
		currentAnim = "rage";	
		fireUrine.Play();
		yield return new WaitForSeconds (10.0f);
		fireUrine.Stop();
		yield return new WaitForSeconds (2.0f);
		anim.Play ("idle");
		currentAnim = "idle";	
		yield return new WaitForSeconds (5.0f);
		aiState = AIState.idle;
	}
	
	
	/// <summary>
	/// Reopens canHit after againAttack seconds, 0.4 by default.
	/// </summary>
	IEnumerator enableCanHit(){
		yield return new WaitForSeconds (againAttack);
		canHit = true;
		
	}
	

	
	IEnumerator JumpSeq(){
		yield return new WaitForSeconds (1.5f);
		anim.Play("fly");
		currentAnim = "fly";
		yield return new WaitForSeconds (1.0f);
		// jumpUsed clears 2.5 seconds after the jump starts, so a golem still between 10 and 18
		// units away can jump again.
		jumpUsed = false;
		anim["land"].speed = 1.5f;
		anim.Play("land");
				currentAnim = "land";
		}
	
	/// <summary>
	/// An empty OnAnimatorMove keeps an Animator from applying root motion to this transform.
	/// </summary>
	void OnAnimatorMove ()
	{
	}
	
	
	/// <summary>
	/// Fifty seconds after the first attack it spawns reinforcements and sends the golem to
	/// restPoint; halfBreak is set again at 5 and 8 seconds so attack coroutines that return to
	/// idle in the meantime are overridden.
	/// </summary>
	IEnumerator FillWithEnemy(){
		yield return new WaitForSeconds(50);
		enemyManager.SpawnEnemy(0,spwanPoint,3, 0.5f);  
		aiState = AIState.halfBreak;
		agent.destination = restPoint.transform.position;	
		yield return new WaitForSeconds(5f);
		aiState = AIState.halfBreak;
		yield return new WaitForSeconds(3f);
		aiState = AIState.halfBreak;
	}
	
	/// <summary>
	/// Tries up to 30 random points within range of center and keeps the first that lies within 1
	/// unit of the NavMesh; on failure result is zero and it returns false.
	/// </summary>
	bool RandomPoint(Vector3 center, float range, out Vector3 result) {
  for (int i = 0; i < 30; i++) {
    Vector3 randomPoint = center + Random.insideUnitSphere * range;
    UnityEngine.AI.NavMeshHit hit;
    if (UnityEngine.AI.NavMesh.SamplePosition(randomPoint, out hit, 1.0f, UnityEngine.AI.NavMesh.AllAreas)) {
      result = hit.position;
      return true;
    }
  }
  result = Vector3.zero;
  return false;
}

	IEnumerator FillWithEnemyEnd(){
		// After 30 seconds at the rest point the golem goes back to choosing an attack.
		yield return new WaitForSeconds(30);
		aiState = AIState.FindCover;
	}
}
