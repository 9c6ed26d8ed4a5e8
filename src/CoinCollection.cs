/*
 * Turns a crate into a one-time pickup. When a hand-gun weapon hits it, the crate picks a weapon
 * slot the player owns. It then gives that weapon ammo and the player coins through the shared
 * GameController, and plays pickup feedback. Finally it hides and destroys itself.
 */
using UnityEngine;
using System.Collections;

public class CoinCollection : MonoBehaviour {
    Rigidbody body;
	public int ammoAmount =0;

    /// <summary>
    /// Cleared on the first qualifying hit, before any slot is searched, so later hits never reward
    /// again, even if no slot qualified.
    /// </summary>
    public bool hasUsed = true;
   public int coins = 10;

    AudioSource audio;

    public AudioClip[] clips;

    void OnEnable()
    {
        body = GetComponent<Rigidbody>();
        audio = GetComponent<AudioSource>();
    }
    void OnCollisionEnter(Collision other)
    {
        if (other.gameObject.tag == "weapon" && hasUsed == true && other.gameObject.GetComponent<Weapon>().weaponType == WeaponName.HAND_GUN)
        {
            hasUsed = false;

            // The int overload excludes the upper bound, so the start slot is 0 to 7. The loop
            // then checks up to 8 slots, wrapping from 7 to 0. For example, start 6 checks 6, 7,
            // 0, 1 and so on.
            int index = Random.Range(0, 8);
           Debug.Log("weapon is &&&&&&&&&&  " + index);
            for (int i=0;i<8;i++) {
               

                // The first slot with a nonzero weaponStatus entry, other than slot 2, receives
                // the reward, and the method returns.
                if (GameController.GC.weaponStatus[index] != 0 && index!=2)
                {

                    Debug.Log("weapon is *********  "+index);
                    // Give weapon ammo
                    GameController.GC.wp.weaponsList[index].addAmmoClip(ammoAmount);

                    // Add coin
                    GameController.GC.addCoin(coins);


                    // Coin-only crate: feedback is sent with slot 8, which this method uses for
                    // coins, and the second clip plays.
                    if (coins > 0 && ammoAmount == 0)
                    {

                        GameController.GC.player.GetComponent<WeaponHandler>().playAmmoCoin(8, coins);
                        audio.clip = clips[1];
                        audio.Play();

                    }

                    if (ammoAmount > 0)
                    {
                        GameController.GC.player.GetComponent<WeaponHandler>().playAmmoCoin(index, ammoAmount);
                        audio.clip = clips[0];
                        audio.Play();

                        // The coin sound waits 0.8 s in playCoinLate because both sounds share one
                        // AudioSource, and switching the clip at once would cut off the ammo
                        // sound.
                        if (coins>0) {
                            StartCoroutine(playCoinLate());
                        }

                    }
                    destroyCrate();

                    return;
                }

                else
                {
                    index += 1;
                    index = index % 8;
                }

            }
        }

  

    }


    void Start () {	
	}
	
	void Update () {	
	}

    public void destroyCrate()
    {
        StartCoroutine(crateDest());
         }
 
    /// <summary>
    /// The renderer hides after 0.15 s and the object is destroyed 1.05 s after the hit. That is
    /// late enough for playCoinLate, which fires at 0.8 s, to run first.
    /// </summary>
    IEnumerator crateDest()
    {
        yield return new WaitForSeconds(0.15f);
        transform.gameObject.GetComponent<Renderer>().enabled = false;
        yield return new WaitForSeconds(0.9f);
        Destroy(transform.gameObject);

    }
    IEnumerator playCoinLate() {
        yield return new WaitForSeconds(0.8f);
        GameController.GC.player.GetComponent<WeaponHandler>().playAmmoCoin(8, coins);
        audio.clip = clips[1];
        audio.Play();

    }

}
