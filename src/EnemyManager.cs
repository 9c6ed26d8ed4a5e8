/*
 * Holds the state that enemy AIs share and spawns enemies: an engage total limited by
 * maxEngageForce, and one attack flag per chokepoint. Each SpawnEnemy call starts its own
 * coroutine, so several waves can run at once while enemyCount keeps rising.
 */
using UnityEngine;
using System.Collections;

public class EnemyManager : MonoBehaviour {
	public PlayerHealth playerHealth;
	public GameObject[] enemies;
	public float currentTime;
	public int maxEnemy;
	public int enemyCount;
	public int maxEngageForce = 50;
	public int currentEngageForce;
	public int currentEngagePointIndex ;
	public bool[] startAttack;
	public int totallChokepoint;
	public bool[] engageHistory;
	public bool[] spwanHistory;

	// Use this for initialization
	void Start () {
		currentTime = 0;
		// All three arrays are sized from totallChokepoint as it stands when Start runs, so every
		// chokepoint index must stay below it.
		engageHistory = new bool[totallChokepoint];
		spwanHistory = new bool[totallChokepoint];

		startAttack = new bool[totallChokepoint];
	}
	
	// Update is called once per frame
	void Update () {
		
	}


	public void SpawnEnemy(int enemyId, Transform spawnPoint, int enemyAmount, float randomness){	

		// Health of exactly 0 still spawns; only a negative value stops the wave.
		if (playerHealth.currentHealth < 0) {
			return;
		}

		
		StartCoroutine(spawnAtInterval(enemyId, spawnPoint, enemyAmount, randomness));
	}

	IEnumerator spawnAtInterval(int enemyId, Transform spawnPoint, int enemyAmount, float randomness){
		Vector3 spawnPosition = Vector3.zero;
		
		for (int i = 0; i < enemyAmount; i ++){

			enemyCount ++;

			Vector3 output = Vector3.zero;
			// If no navmesh point is found, spawnPosition keeps the previous enemy's position, or
			// the world origin for the first enemy.
			if(RandomPoint (spawnPoint.position, randomness, out output) == true){
				spawnPosition = output;
			}
			
			var enemy = Instantiate (enemies[enemyId], spawnPosition, spawnPoint.rotation);
			enemy.SetActive(true);
			
			// Each spawn is followed by a random 0.3 to 1.3 s wait before the next.
			yield return new WaitForSeconds (Random.Range (0.3f, 1.3f));
			

		}
	}

	public void controlAttackVar(bool attack, int index){
		
		startAttack[index] = attack;

	}


	public bool engageRequest(int amount){
		
		// The limit is checked before adding, so the total can go past it: at 40 with a max of 50,
		// a request of 20 is accepted and leaves 60.
		if (currentEngageForce < maxEngageForce) {
			currentEngageForce += amount;
			
			return true;
		} else {
			return false;
		}
		  
		}

	public void cancelEngageRequest(int amount){
		
		// Cancelling at least the remaining total leaves 0, never a negative total: 10 minus 20
		// leaves 0.
		if (currentEngageForce <= amount) {
			currentEngageForce = 0;
			return;
		}
		
		currentEngageForce -= amount;  

	}



	
	public bool RandomPoint(Vector3 center, float range, out Vector3 result) 
	{
		// Makes up to 30 tries at a random point inside a sphere of radius range, each snapped to
		// the navmesh within 1 unit; the first hit is returned.
		for (int i = 0; i < 30; i++) 
		{
			Vector3 randomPoint = center + Random.insideUnitSphere * range;
			UnityEngine.AI.NavMeshHit hit = new UnityEngine.AI.NavMeshHit(); 
			
			if (UnityEngine.AI.NavMesh.SamplePosition(randomPoint, out hit, 1.0f, UnityEngine.AI.NavMesh.AllAreas)) 
			{
				result = hit.position;
				return true;
			}
		}
		result = Vector3.zero;
		return false;
	}

}
