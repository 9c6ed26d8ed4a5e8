/*
 * Moves a ranged enemy with the NavMeshAgent only planning the path: updatePosition is off, move
 * turns the agent's next position into local-space velocity for the Animator, and OnAnimatorMove
 * places the body at the animation's root position. Update runs an idle, patrol and find-cover
 * loop. Find cover closes in on the player until within shootingRange, then shuffles within
 * coverRange and asks the EnemyManager for engagement, switching to Attack once that is granted.
 * createProjectile fires the Rigidbody projectile from bulletSpwan.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof (UnityEngine.AI.NavMeshAgent))]
[RequireComponent(typeof (Animator))]
public class LocomotionSimpleAgent : MonoBehaviour
{
	Animator anim; 
	public Rigidbody projectile;
	public GameObject player; 
	public Transform bulletSpwan;   
	UnityEngine.AI.NavMeshAgent agent; 				
	bool AlertState;                    
	bool canAtack;                   
	bool lookAtTom;               
	EnemyManager enemyManager;     
	public enum AIState {idle, Patrol, Attack, FindCover}; 
	public AIState aiState;              
	private bool idleBool = true;                          
	public float accurecy = 0.055f;        
	Vector2 smoothDeltaPosition = Vector2.zero;     
	Vector2 velocity = Vector2.zero;                 
	string  state = "idle";      
	bool alive = true;     
	bool resettingCartridge = true;                  
	public int EngageForce = 20;                                  
	public float shootingRange = 10;         
	public float coverRange = 3;      
	bool CanRequest = true;     

	// Use this for initialization
	void Start ()
	{  
		player = GameObject.FindWithTag("Player");
		anim = GetComponent<Animator>();			 
		agent = GetComponent<UnityEngine.AI.NavMeshAgent>();
		// With updatePosition false the agent simulates nextPosition but leaves the transform to
		// OnAnimatorMove.
		agent.updatePosition = false;	
		enemyManager = GameObject.FindWithTag("EnemyManager").GetComponent<EnemyManager> ();				
		aiState = AIState.idle;
		
	}
	
	// Update is called once per frame
	void Update ()
	{
		Debug.Log(aiState);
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
		}
	}
	
	public void idleState ()
	{
		// The same engage flag the golem reads; when true it sends this enemy straight to
		// FindCover.
		bool startAttack = enemyManager.startAttack[enemyManager.currentEngagePointIndex];
		
		if( startAttack ){
			aiState = AIState.FindCover; 
		}
		else if(idleBool){
			idleBool = false;
			anim.SetBool ("move",false);
			anim.SetFloat("velx",0);
			anim.SetFloat("vely",0);
			// Stopped here and resumed in StopIdle, so the agent holds still for the whole idle
			// wait.
			agent.Stop();
			StartCoroutine (StopIdle ());
			}
			
			
	}
	
	IEnumerator StopIdle ()
	{
		// Waits 0 to 9 whole seconds before moving on; it patrols only if it is still idle.
		yield return new WaitForSeconds (Random.Range(0,10));
		if(AlertState){
			aiState = AIState.FindCover;
		}
		else if(aiState == AIState.idle){
			aiState = AIState.Patrol;
		}
		agent.Resume ();
		idleBool = true;
	}
	
	public void patrolState() {	
		if (agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending) {
			Vector3 randDirection = (UnityEngine.Random.insideUnitSphere * 10);
			UnityEngine.AI.NavMeshHit NavHit;
			UnityEngine.AI.NavMesh.SamplePosition (transform.position + randDirection, out NavHit, 20, UnityEngine.AI.NavMesh.AllAreas);
			agent.destination = NavHit.position;
			aiState = AIState.idle;
		} else {		
			move();
		}       
	}
	
	public void findCoverState ()
	{	
		// Outside shootingRange it walks to the midpoint with the player; for example from 30
		// units with range 10 it heads to 15, then halves again, closing in by halving steps.
		if ((player.transform.position - transform.position).magnitude > shootingRange) {
			canAtack = false;
			if (agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending) {
  			 Vector3 averagePosition = Vector3.Lerp(player.transform.position,
                                               transform.position, 0.5f);
			UnityEngine.AI.NavMeshHit hit;
 			 UnityEngine.AI.NavMesh.SamplePosition(averagePosition, out hit, 20, UnityEngine.AI.NavMesh.AllAreas);
  			 agent.destination = hit.position; 
			} else {		
			move();
			}
		}
		else{
		if(!canAtack){
		// CanRequest lets only one AttackRequest wait at a time; a refused request clears it for
		// another try.
		if(CanRequest){
			CanRequest = false;
		StartCoroutine (AttackRequest());}
		
		if (agent.remainingDistance <= agent.stoppingDistance && !agent.pathPending) {
			// Inside range it picks a spot within coverRange and idles, and idle sends it back
			// here while the attack flag stays set.
			Vector3 randDirection = (UnityEngine.Random.insideUnitSphere * coverRange);
			UnityEngine.AI.NavMeshHit NavHit;
			UnityEngine.AI.NavMesh.SamplePosition (transform.position + randDirection, out NavHit, 20, UnityEngine.AI.NavMesh.AllAreas);
			agent.destination = NavHit.position;
			aiState = AIState.idle;
		} else {		
		move();
		}
		}
		}
	}
	
	IEnumerator AttackRequest(){
	yield return new WaitForSeconds (3f);
	// Asks the manager to grant EngageForce after 3 seconds; only a granted request moves it to
	// Attack.
	if(enemyManager.engageRequest(EngageForce)){  
	aiState = AIState.Attack; 	
	} else{ CanRequest = true; }
	}
	
	public void attackState ()
	{
		Debug.Log("attack State");
	}
	
	public void move ()
	{
				Vector3 worldDeltaPosition = agent.nextPosition - transform.position;
				// Map 'worldDeltaPosition' to local space
				float dx = Vector3.Dot (transform.right, worldDeltaPosition);
				float dy = Vector3.Dot (transform.forward, worldDeltaPosition);
				Vector2 deltaPosition = new Vector2 (dx, dy);
				
				// Low-pass filter the deltaMove
				float smooth = Mathf.Min(1.0f, Time.deltaTime/0.15f);
				smoothDeltaPosition = Vector2.Lerp (smoothDeltaPosition, deltaPosition, smooth);
				
				// Update velocity if time advances
				if (Time.deltaTime > 1e-5f)
				    velocity = smoothDeltaPosition / Time.deltaTime;
				
				// Walks only above 0.5 units per second and while farther than its radius from the
				// destination.
				bool shouldMove = velocity.magnitude > 0.5f && agent.remainingDistance > agent.radius;
				
				// Update animation parameters
				anim.SetBool("move", shouldMove);
				anim.SetFloat ("velx", velocity.x);
				anim.SetFloat ("vely", velocity.y);      
		
				
				// The look target is a point just ahead of the agent's next steering corner.
				LooksAt look = GetComponent<LooksAt> ();
				if (look)
					look.lookAtTargetPosition = agent.steeringTarget + transform.forward;       
	}
	
	/// <summary>
	/// The velocity parameter is a speed along bulletSpwan's forward axis and hides the velocity
	/// field inside this method.
	/// </summary>
	public void createProjectile(float velocity){              
			Rigidbody tempProjectile = Instantiate (projectile, bulletSpwan.position, bulletSpwan.transform.rotation);
			tempProjectile.velocity = velocity * bulletSpwan.transform.forward;
			StartCoroutine (LoadNextBullet ());
		
	}    
	
	IEnumerator LoadNextBullet ()
	{	
		yield return new WaitForSeconds (2.5f);
		resettingCartridge = true;
	}

	void OnAnimatorMove ()
	{
		Vector3 rootPosition =  anim.rootPosition;
		// Horizontal position comes from animation root motion and height from the agent, so the
		// body follows NavMesh elevation.
		rootPosition.y = agent.nextPosition.y;
		transform.position = rootPosition;
	}

}
