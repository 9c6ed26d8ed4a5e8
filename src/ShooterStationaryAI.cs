using UnityEngine;
using System.Collections;

/// <summary>
/// Fixed gunner: stays put, sweeps by rotating, and fires only once another enemy has started an
/// attack and a slot is granted.
/// </summary>
[RequireComponent (typeof (UnityEngine.AI.NavMeshAgent))]
[RequireComponent (typeof (Animator))]
public class ShooterStationaryAI : MonoBehaviour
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
	public int EngageForce = 20;                      
	public float shootingRange = 10f;
	public float coverRange = 3f;
	public bool AlertState;
	private bool lookAtTom;
	private bool CanRequest = true;
	private int hasFired;
	private int fireCount;
	private bool canFire = true;
	private EnemyManager enemyManager;
	public AIState aiState;
	/// <summary>
	/// Sweep speed in degrees per second; it is re-rolled to between -50 and 49 each time StopIdle
	/// finishes.
	/// </summary>
	private int rotateAm = 25;
	private bool canEngage = true;
	public float TurnRate = 150f;
	// Use this for initialization
	void Start ()
	{
		player = GameObject.FindWithTag("Player");
		anim = GetComponent<Animator>();
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		enemyManager = GameObject.FindWithTag("EnemyManager").GetComponent<EnemyManager>();
		aiState = AIState.idle;
	}

	void Update()
	{
		if(alive){
			switch (aiState){
			case AIState.idle:
				idleState();
				break;
			case AIState.rotate:
				rotateState();
				break;
			case AIState.Attack:
				attackState();
				break;
			}
		}
	}

	public enum AIState{idle, Attack, rotate};

	public void idleState(){
		// canEngage lets only one engage attempt be made per alert; it is cleared here and set again
		// by AttackRequest or the next idle cycle. A burst in progress (AlertState) holds its slot.
		if(enemyManager.startAttack[enemyManager.currentEngagePointIndex] && canEngage && !AlertState){ // someone engaged in attack
			canEngage = false;
			// Out of range or on request cooldown falls through to the ordinary idle sweep.
			if (Vector3.Distance (player.transform.position, transform.position) < shootingRange && CanRequest == true) { // IF CAN'T ENGAGE FIREROUTINE GOES TO IDLE STATE
				CanRequest = false;
				if (enemyManager.engageRequest (EngageForce) == true) {
					AlertState = true;
					agent.speed = 0;
					fireCount = Random.Range(1,4);
					anim.SetBool("fireStart",true);
					anim.SetBool("fireEnd",false);
					hasFired = 0;
					aiState = AIState.Attack;
				}
				StartCoroutine (AttackRequest ());
				// The return skips the idle setup below, so a refused request waits for the next
				// frame rather than starting a new idle timer.
				return;
			}
		} 
		if(idleBool == true) {
			canEngage = true;
			idleBool = false;
			agent.speed = 0;
			anim.SetFloat ("velocity", 0);
			StartCoroutine (StopIdle ());
		}
	}

	IEnumerator StopIdle(){ // handles the idle state
		yield return new WaitForSeconds(Random.Range(1,5));
		if(AlertState){
			// AlertState is set by a granted request and cleared when the burst ends, so idle
			// cycles go back to Attack only during a burst.
			aiState = AIState.Attack;
		}else{
			aiState = AIState.rotate;
		}
		idleBool = true;
		rotateAm = Random.Range (-50, 50);
		// stopRotate always returns the state to idle, including from Attack if it was resumed.
		StartCoroutine (stopRotate ());
	}

	IEnumerator stopRotate(){ // returns to the idle state
		yield return new WaitForSeconds(Random.Range(0.7f,4));
		aiState = AIState.idle;
	}

	public void rotateState(){
		transform.Rotate (Vector3.up, rotateAm * Time.deltaTime);
	}

	IEnumerator AttackRequest(){
		yield return new WaitForSeconds (3);
		CanRequest = true;
		canEngage = true;
	}

	public void attackState(){
		transform.rotation = Quaternion.RotateTowards(transform.rotation,Quaternion.LookRotation(player.transform.position - transform.position),Time.deltaTime * TurnRate * 1.5f);
		// Same burst rule as the mobile gunner: fireCount + 1 confirmed shots, with a cooldown of
		// 6 to 12 seconds between tries.
		if(hasFired <= fireCount && canFire == true){
			canFire = false;
			RaycastHit hit;
			if((Vector3.Distance(transform.position,player.transform.position) < shootingRange) && (Physics.Raycast(this.transform.position + Vector3.up* 0.8f, (player.transform.position - Vector3.up*0.4f) - transform.position + Vector3.up*0.8f, out hit, 300))){
				Debug.Log("================================hitted element is "+hit.transform.name);
				if(hit.transform.tag == "Player"){
					anim.SetTrigger("fire");
					hasFired++;
				}
			}
			StartCoroutine(canFireEnable());
		}else if(hasFired > fireCount || Vector3.Distance(transform.position,player.transform.position) >= shootingRange){
			anim.SetBool("fireStart",false);
			anim.SetBool("fireEnd",true);
			enemyManager.cancelEngageRequest (EngageForce);
			StartCoroutine(fireEndDisable());
			aiState = AIState.idle;
			AlertState = false;
			// Blocks an immediate new request; the next idle cycle sets it back to true.
			canEngage = false;
		}
	}

	IEnumerator fireEndDisable(){
		yield return new WaitForSeconds(0.6f);
		anim.SetBool("fireEnd",false);
	}

	IEnumerator canFireEnable(){
		yield return new WaitForSeconds(Random.Range(6.0f,12f));
		canFire = true;
	}

	public void RightHandProjectile(){
		createProjectile(4f, projectileSpwanOne);
	}
	public void LeftHandProjectile(){
		createProjectile(4f, projectileSpwanTwo);
	}

	public void createProjectile(float velocity, Transform origin){
		var shot = Instantiate(projectile,origin.position,origin.transform.rotation);
		Vector3 direction = player.transform.position- origin.transform.position;
		// Aim jitter of up to 1 unit; the speed of 4 is multiplied by the unnormalised distance.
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
