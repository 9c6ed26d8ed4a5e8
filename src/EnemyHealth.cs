/*
 * Keeps an enemy's health, switches whichever enemy AI sits beside it to Attack when hit, and runs
 * the death sequence once health reaches zero. A golem is handled differently throughout: its
 * GolemAI, Animation, AudioSource and NavMeshAgent are looked up on parent objects, anim is never
 * assigned for it so legacy Animation clips play instead, and it rises rather than sinks. Death
 * credits coins, lowers the manager's enemy count, marks the AI not alive and releases its engage
 * request. About 1.5 seconds later StartSinking disables navigation and schedules destruction, and
 * Update moves the body each frame until then.
 */
using UnityEngine;
using System.Collections;

public class EnemyHealth : MonoBehaviour
{
	public float startingHealth = 100f;                               // The amount of health the enemy starts the game with.
	public float currentHealth;	                                        // The current health the enemy has.
	public float sinkSpeed = 1f;                                        // The speed at which the enemy sinks through the floor when dead.
	public int scoreValue = 10;                                         // The amount added to the player's score when the enemy dies.
	public AudioClip deathClip;                                         // The sound to play when the enemy dies.
	public AudioClip hitClip;                                         // The sound to play when the enemy is hit.

	ShooterRobotAi shooter;
	monster mons;
	SpiderAI spider;
	TrollAI troll;
	DragonAxeAI dragonAxe;
	SquirrelAI squirrel;
	WitchAI witchDoc;
	GolemAI golem;
	Animator anim; 
	Animation animations;
	bool hasAnim;
	EnemyManager enemyManager;
	AudioSource enemyAudio; 
	Collider capsuleCollider; 
	bool isDead;
	bool isSinking;    

	void Awake ()
	{
	    // GetComponentInParent also checks this object, so the golem AI may sit here or on any
	    // ancestor; the other AI types below are only searched on this object.
	    golem = GetComponentInParent<GolemAI>();
		if(golem){
			animations = GetComponentInParent<Animation> ();
			enemyAudio = GetComponentInParent <AudioSource>();
		
		}
		else{
			anim = GetComponent<Animator>();
			animations = GetComponent<Animation> ();
			enemyAudio = GetComponent <AudioSource>();
			}
		// The golem path never assigns anim, so hasAnim stays false there.
		if(anim!=null){
			hasAnim = true;
		}
		
		// Requires an object tagged EnemyManager carrying an EnemyManager component in the scene.
		enemyManager = GameObject.FindWithTag("EnemyManager").GetComponent<EnemyManager> ();
		capsuleCollider = GetComponent<Collider>();

       
      
		currentHealth = startingHealth; 
		shooter = GetComponent<ShooterRobotAi>();
	    spider = GetComponent<SpiderAI>();
		troll = GetComponent<TrollAI>();
		dragonAxe = GetComponent<DragonAxeAI>();
		squirrel = GetComponent<SquirrelAI>();
		witchDoc = GetComponent<WitchAI>(); 
	}


	void Update ()
	{
		if(isSinking){
			if(golem){
				transform.Translate (Vector3.up * sinkSpeed * Time.deltaTime);
				}
			else{
				transform.Translate (-Vector3.up * sinkSpeed * Time.deltaTime);
				}
			}
	}

	public void TakeDamage (float amount, Vector3 hitPoint)
	{
		// Once dead, further hits are ignored, so Death and its coin reward run only once.
		if(isDead)
			return;

		// Only the first AI found in this order is switched to Attack.
		if( shooter != null){
			shooter.aiState = ShooterRobotAi.AIState.Attack;}
		else if(spider != null){
			spider.aiState = SpiderAI.AIState.Attack;}
        else if( troll != null){	
			troll.aiState = TrollAI.AIState.Attack;}
		else if(dragonAxe != null){
			dragonAxe.aiState = DragonAxeAI.AIState.Attack;}
		else if(squirrel != null){
			squirrel.aiState = SquirrelAI.AIState.Attack;}
		else if(witchDoc != null){
			witchDoc.aiState = WitchAI.AIState.Attack;}
		else if(golem != null){
			golem.aiState = GolemAI.AIState.Attack;}
			
		currentHealth -= amount;
		Debug.Log("damage");
        if (currentHealth <= 0){
            Death ();}
		else if(currentHealth > 10 && anim){
			anim.SetTrigger ("Hit");
		}
		if(golem && !isDead){
			// The integer range gives 0 to 3: a roll of 1 plays the Hit clip, pauses the golem and
			// plays the hit sound, a roll of 3 only plays the sound, and 0 or 2 do nothing.
			int random = Random.Range (0, 4);
			if(random == 1){ 
				animations.Play("Hit");
					golem.pauseAnim();
				enemyAudio.clip = hitClip;
				enemyAudio.Play ();
			}
			if(random == 3){
			enemyAudio.clip = hitClip;
			enemyAudio.Play ();}
			
		}
	}

	void Death ()
	{
		GameController.GC.addCoin ( scoreValue );
		enemyManager.enemyCount --;
		// If none of these AI components is present, no sinking coroutine starts.
		if( shooter != null){
			shooter.alive = false;
			StartCoroutine (enableStartSinking());
			enemyManager.cancelEngageRequest(shooter.EngageForce);
			}
		else if(spider != null){ 
			spider.alive = false;
			StartCoroutine (enableStartSinking());
			enemyManager.cancelEngageRequest(spider.EngageForce);
			}
        else if( troll != null){	
			troll.alive = false;
			StartCoroutine (enableStartSinking());
			enemyManager.cancelEngageRequest(troll.EngageForce);
			}
		else if(dragonAxe != null){
			dragonAxe.alive = false;
			StartCoroutine (enableStartSinking());
			enemyManager.cancelEngageRequest(dragonAxe.EngageForce);
			}
		else if(squirrel != null){
			squirrel.alive = false;
			StartCoroutine (enableStartSinking());
			enemyManager.cancelEngageRequest(squirrel.EngageForce);
			}
		else if(witchDoc != null){
			witchDoc.alive = false;
			StartCoroutine (enableStartSinking());
			enemyManager.cancelEngageRequest(witchDoc.EngageForce);
			}
		else if(golem != null){
			golem.alive = false;
			StartCoroutine (enableStartSinking());
			enemyManager.cancelEngageRequest(golem.EngageForce);
			// Halts GolemAI's own pending timers; enableStartSinking was started on this component
			// and keeps running.
			golem.stopCoroutine();
			}
		isDead = true;
		// As a trigger the body no longer physically blocks anything while it sinks.
		capsuleCollider.isTrigger = true;
		if(anim){
			anim.SetTrigger ("Dead");
		}
		else{
				animations.Play ("Death");
			}

		enemyAudio.clip = deathClip;
		enemyAudio.Play ();
	}

/// <summary>
/// Gives the death animation 1.5 seconds before sinking begins.
/// </summary>
IEnumerator enableStartSinking(){
	yield return new WaitForSeconds (1.5f);
	StartSinking ();
}


	public void StartSinking ()
	{
		if(golem){
			GetComponentInParent<UnityEngine.AI.NavMeshAgent> ().enabled = false;
			// The golem's whole parent hierarchy is destroyed; with sinkSpeed 1 it travels about
			// 1.4 units first.
			Destroy (transform.parent.gameObject, 1.4f);	
			}
		else{
			GetComponent <UnityEngine.AI.NavMeshAgent> ().enabled = false;
			Destroy (gameObject, 1.5f);
			}
			Debug.Log("called sink");
		isSinking = true;
	}

	 


}
