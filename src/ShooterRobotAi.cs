/*
 * Drives a NavMesh robot enemy through an idle, patrol, reposition and attack cycle, which Update
 * runs each frame while alive is set. The idle state waits a random time. Patrol then walks to a
 * random nearby NavMesh point. Once the shared EnemyManager flags an attack at its current engage
 * point, the robot closes to shooting range and asks the manager for an engage slot. A granted
 * request starts Attack, which fires a short burst of raycast-checked shots through the animator,
 * then releases the slot and goes back to FindCover. Coroutines act as timers that reopen
 * idleBool, CanRequest and canFire after each cooldown.
 */
using UnityEngine;
using System.Collections;

[RequireComponent (typeof (UnityEngine.AI.NavMeshAgent))]
[RequireComponent (typeof (Animator))]
public class ShooterRobotAi : MonoBehaviour
{
	//	CacheComponent references and preferences
	private Animator anim;
	public bool alive = true;
	public GameObject player;
	private UnityEngine.AI.NavMeshAgent agent;

	private bool idleBool = true;
	private Vector2 smoothDeltaPosition = Vector2.zero;
	private Vector2 velocity = Vector2.zero;

	private string state = "idle";

	public bool stationary;    

	//Soldier and Cartridge
	public Rigidbody projectile;          // Assign a prefab of a Rigidbody that is spawned as a projectile
	public float WeaponHandType = 2;
	private bool resettingCartridge = true;
	public Transform projectileSpwanOne;                // Determines from where projectiles are spawned on the right hand
	public Transform projectileSpwanTwo;                // Determines from where projectiles are spawned on the left hand

	//Attack And Engage
	public float accurecy = 0.055f;
	/// <summary>
	/// The same value goes to engageRequest when asking for a slot and to cancelEngageRequest when
	/// the burst ends.
	/// </summary>
	public int EngageForce = 20;                      
	/// <summary>
	/// Splits FindCover between moving closer and requesting to engage, and ends a burst once the
	/// player is this far or farther.
	/// </summary>
	public float shootingRange = 10f;
	public float coverRange = 3f;
	public bool AlertState;
	private bool lookAtTom;
	/// <summary>
	/// Cleared when a request is made and set again three seconds later by AttackRequest, so
	/// requests come at most once per three seconds.
	/// </summary>
	private bool CanRequest = true;
	/// <summary>
	/// A burst keeps firing while hasFired &lt;= fireCount, so a fireCount of 1 to 3 gives 2 to 4
	/// confirmed shots.
	/// </summary>
	private int hasFired;
	private int fireCount;
	private bool canFire = true;
	private EnemyManager enemyManager;
	public AIState aiState;
	/// <summary>
	/// Degrees per second for RotateTowards: 150 in FindCover and 225 in Attack, which multiplies
	/// it by 1.5.
	/// </summary>
	public float TurnRate = 150f;
	// Use this for initialization
	void Start ()
	{
		player = GameObject.FindWithTag("Player");
		anim = GetComponent<Animator>();
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		// If no object carries the EnemyManager tag, FindWithTag returns null and this line
		// throws.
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
		if(enemyManager.startAttack[enemyManager.currentEngagePointIndex]){ // someone engaged in attack
			AlertState = true;
			aiState = AIState.FindCover;
		}else{
			// idleBool keeps one StopIdle coroutine per idle spell; without it every idle frame
			// would start another timer.
			if(idleBool == true){
				idleBool = false;
				agent.speed = 0;
				anim.SetFloat("velocity",0);
				StartCoroutine(StopIdle());
			}
		}
	}

	IEnumerator StopIdle(){ // handles the idle state
		// The integer overload of Random.Range excludes the upper bound, so the pause lasts 1 to 4
		// whole seconds.
		yield return new WaitForSeconds(Random.Range(1,5));
		if(aiState != AIState.idle){
			// A wait that ends after the robot has left idle leaves its state alone.
		}else if(AlertState){
			aiState = AIState.FindCover;
		}else{
			aiState = AIState.Patrol;
		}
		// These reset even when the state changed during the wait, so the next idle entry can
		// start a fresh timer.
		anim.SetFloat("velocity",1);
		idleBool = true;
	}
	public void patrolState(){
		// pathPending is checked so that a destination just set, still being computed, does not
		// count as arrival.
		if(agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending){
			Vector3 randomDirection = Random.insideUnitSphere * 10;
			UnityEngine.AI.NavMeshHit hit = new UnityEngine.AI.NavMeshHit();
			UnityEngine.AI.NavMesh.SamplePosition(transform.position + randomDirection, out hit, 20, UnityEngine.AI.NavMesh.AllAreas);
			agent.destination = hit.position;
			// Going idle right after setting the destination makes the robot pause first; when
			// patrol resumes, the else branch sets walking speed until arrival.
			aiState = AIState.idle;
		}else{
			agent.speed = 1.5f;
			anim.speed = 1;
		}
	}
	public void findCoverState(){
		anim.SetFloat("velocity",1.4f);
		transform.rotation = Quaternion.RotateTowards(transform.rotation,Quaternion.LookRotation(player.transform.position - transform.position),Time.deltaTime * TurnRate);
		if(Vector3.Distance(player.transform.position,transform.position) > shootingRange){
			if(agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending){
				// Example: with the player 30 units away the midpoint lies 15 units off, and
				// RandomPoint may pick any NavMesh spot within 25 units of it.
				Vector3 middleCord = Vector3.Lerp(player.transform.position,transform.position,0.5f);
				Vector3 result = Vector3.zero;
				if(RandomPoint(middleCord, 25.0f, out result)){
					agent.destination = result;
					// Patrol walks to this point. On arrival it goes idle, and idle sends the
					// robot back to FindCover while the attack flag stays set.
					aiState = AIState.Patrol;
				}
			}else{
				agent.speed = 4f;
				anim.speed = 2f;
			}
		}else{
			if(CanRequest == true){
				CanRequest = false;
				// A refused request still starts AttackRequest, so the robot stays in FindCover
				// and asks again three seconds later.
				if (enemyManager.engageRequest (EngageForce) == true) {
					agent.speed = 0;
					fireCount = Random.Range(1,4);
					Debug.Log("fire started");
					anim.SetBool("fireStart",true);
					anim.SetBool("fireEnd",false);
					hasFired = 0;
					aiState = AIState.Attack;
				}
				StartCoroutine (AttackRequest ());
			}
		}
	}

	IEnumerator AttackRequest(){
		yield return new WaitForSeconds (3);
		CanRequest = true;
	}

	public void attackState(){
		transform.rotation = Quaternion.RotateTowards(transform.rotation,Quaternion.LookRotation(player.transform.position - transform.position),Time.deltaTime * TurnRate * 1.5f);
		if(hasFired <= fireCount && canFire == true){
			canFire = false;
			RaycastHit hit;
			// The offsets in the direction add up to 0.4 units up, so from an origin 0.8 units up
			// the ray heads for a point 1.2 units above the player's pivot. Its reach is 300
			// units.
			if((Vector3.Distance(transform.position,player.transform.position) < shootingRange) && (Physics.Raycast(this.transform.position + Vector3.up* 0.8f, (player.transform.position - Vector3.up*0.4f) - transform.position + Vector3.up*0.8f, out hit, 300))){
				Debug.Log("================================hitted element is "+hit.transform.name);
				// Only a hit on the Player counts toward the burst, so an obstacle in between uses
				// up a cooldown without adding a shot.
				if(hit.transform.tag == "Player"){
					anim.SetTrigger("fire");
					hasFired++;
				}
			}
			// Started after every attempt, hit or not, so the next check waits 5 to 8 seconds
			// either way.
			StartCoroutine(canFireEnable());
		}else if(hasFired > fireCount || Vector3.Distance(transform.position,player.transform.position) >= shootingRange){
			// A player out of shooting range ends the burst too, so the slot is freed.
			anim.SetBool("fireStart",false);
			anim.SetBool("fireEnd",true);
			enemyManager.cancelEngageRequest (EngageForce);
			// fireEnd is cleared after 0.6 seconds, so it acts as a short pulse to the animator.
			StartCoroutine(fireEndDisable());
			aiState = AIState.FindCover;
		}
	}

	IEnumerator fireEndDisable(){
		yield return new WaitForSeconds(0.6f);
		anim.SetBool("fireEnd",false);
	}

	IEnumerator canFireEnable(){
		yield return new WaitForSeconds(Random.Range(5.0f,8f));
		canFire = true;
	}

	public void RightHandProjectile(){
		createProjectile(4.5f, projectileSpwanOne);
	}
	public void LeftHandProjectile(){
		createProjectile(4.5f, projectileSpwanTwo);
	}

	public void createProjectile(float velocity, Transform origin){
		var shot = Instantiate(projectile,origin.position,origin.transform.rotation);
		// The direction is not normalised, so shot speed grows with distance: at 10 units with
		// multiplier 4.5 it is 45 units per second. insideUnitCircle adds up to one unit of spread
		// on x and y only.
		Vector3 direction = player.transform.position- origin.transform.position;
		direction += (Vector3)Random.insideUnitCircle * 1f;
		shot.velocity = velocity*direction;
		StartCoroutine (LoadNextBullet ());
	}

	IEnumerator LoadNextBullet(){
		yield return new WaitForSeconds(2.5f);
		resettingCartridge = true;
	}

	void OnAnimatorMove ()
	{
	}
	/// <summary>
	/// Samples up to 30 random points within range of center and accepts the first one within 1
	/// unit of the NavMesh. After 30 misses it returns false with a zero result, and the caller
	/// keeps its state and tries again on a later frame.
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
