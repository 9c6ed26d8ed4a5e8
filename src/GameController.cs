/*
 * Keeps the player's persistent progress (weapon levels, ammo, level unlocks, coins, preferences)
 * in a single instance that survives scene loads. It loads that progress from a binary file in
 * Awake and saves it in OnDisable, and other scripts reach it through the static GC field.
 * Rewarded ads are wired up in Start: a completed view adds ammountToFill ammo to weapon
 * WeaponToFill and refreshes whichever weapon shop exists. GameData is the serialized snapshot,
 * menuWeapon groups five per-level stat entries for one weapon, and MainMenuSoundController plays
 * random music clips separated by random gaps.
 */
using UnityEngine;
using System.Collections;
using System.Runtime.Serialization.Formatters.Binary;
using System.IO;
using UnityEngine.UI;

using Heyzap;
public class GameController : MonoBehaviour
{

    /// <summary>
    /// Set by the first instance to wake; any later copy destroys itself, so every caller shares
    /// one state.
    /// </summary>
    public static GameController GC;
    public int tutViewCount = 0;
    public int presentLevel;
    /// <summary>
    /// Read by goldenMethod and stopTime once an ad completes; this class never sets them itself.
    /// </summary>
    public int WeaponToFill;
    public int ammountToFill;
    public UserInput player;
    public PlayerUI playerUI;
    public WeaponHandler wp;
    public menuWeapon[] menuWp;
    /// <summary>
    /// CoinCollection rewards only slots whose entry is nonzero, and upgradeWeapon stops entries at
    /// 4. These initial values are replaced when load runs in Awake.
    /// </summary>
    public int[] weaponStatus = new int[] { 1, 1, 0, 0, 0, 0, 0, 0, 0 };
    public int[] ammoStatus = new int[] { 0, 0, 0, 0, 500, 0, 0, 0, 0};
    public bool[] levelStatus = new bool[] { true, false, false, false, false };
    public int health;
    public int coin;
    public int experience;

    public bool[] preference;

    void Awake()
    {
        if (GC == null)
        {
            GC = this;
        }
        else if (GC != this)
        {
            Destroy(gameObject);
            return;
        }

        DontDestroyOnLoad(gameObject);
        // Loading in Awake means saved data is in place before Start methods of objects in the
        // same scene run.
        GC.load();
    }

    // Use this for initialization
    void Start()
    {
        HeyzapAds.Start("YOUR_HEYZAP_PUBLISHER_ID", HeyzapAds.FLAG_NO_OPTIONS);
        // The SDK calls this with a state string. Only a completed view grants the reward and
        // restores Time.timeScale to 1, which also lets the scaled-time wait in stopTime advance.
        HZIncentivizedAd.AdDisplayListener listener = delegate (string adState, string adTag) {

            if (adState.Equals("incentivized_result_complete"))
            {
                Time.timeScale = 1f;
                goldenMethod();
                
            }
            if (adState.Equals("incentivized_result_incomplete"))
            {
             
            }
        };
        HZIncentivizedAd.SetDisplayListener(listener);

        // Preloads an ad so a later HeyzapTest call has one to show.
        HZIncentivizedAd.Fetch();

    }


    void OnDisable()
    {
        // Saving on disable also covers quitting, since objects are disabled as they are
        // destroyed.
        GC.save();
    }

    // Update is called once per frame
    void Update()
    {
        UpdateUI();
    }

    /// <summary>
    /// Grants the ad reward. It adds ammo to the saved count, then refreshes either the live weapon
    /// and in-game shop or the main-menu shop, and schedules the delayed feedback in stopTime.
    /// </summary>
    void goldenMethod()
    {
        StartCoroutine(stopTime());
        addAmmo(WeaponToFill, ammountToFill);
        // With a WeaponHandler assigned, the live weapon reloads its clip and the in-game shop
        // refreshes; without one, the main-menu shop refreshes. Either way, an object tagged
        // weaponShop must exist.
        if (wp!=null) {
            wp.weaponsList[WeaponToFill].LoadClip();
           GameObject.FindWithTag("weaponShop").GetComponentInChildren<WeaponShop>().allInit();
        }
        else {
            GameObject.FindWithTag("weaponShop").GetComponentInChildren<MainMenuWeaponShop>().allInit();

        }
    }

    /// <summary>
    /// Runs every frame, writing only to UI elements that are assigned.
    /// </summary>
    void UpdateUI()
    {
        if (player && playerUI)
        {
            if (wp && playerUI.ammoText)
            {
                if (wp.currentWeapon == null)
                {
                    playerUI.ammoText.text = "Unarmed.";
                }
                else
                {
                    // Shows, for example, "12//30" for a clipAmmo of 12 and a maxClipAmmo of 30.
                    playerUI.ammoText.text = wp.currentWeapon.ammo.clipAmmo + "//" + wp.currentWeapon.ammo.maxClipAmmo;
                }
            }

            if (playerUI.healthBar && playerUI.healthText)
            {
                // Health text mirrors the slider's value rather than the health field.
                playerUI.healthText.text = playerUI.healthBar.value.ToString();
            }
            playerUI.coin.text = coin.ToString();
        }
    }

    /// <summary>
    /// Builds a GameData from the current fields and replaces playerGameInfo.dat under
    /// Application.persistentDataPath with it.
    /// </summary>
    public void save()
    {
        BinaryFormatter formatter = new BinaryFormatter();
        FileStream file = File.Create(Application.persistentDataPath + "/playerGameInfo.dat");

        GameData gameInfo = new GameData();
        gameInfo.health = health;
        gameInfo.experience = experience;
        gameInfo.weaponStatus = weaponStatus;
        gameInfo.ammoStatus = ammoStatus;
        gameInfo.levelStatus = levelStatus;
        gameInfo.coin = coin;
        gameInfo.menuWp = menuWp;
        gameInfo.Preference = preference;
        gameInfo.tutViewCount = tutViewCount;
        formatter.Serialize(file, gameInfo);
        file.Close();
    }


    /// <summary>
    /// If the save file exists, its fields are copied into this object. Otherwise a default state
    /// is written to the file and then read back through a second call.
    /// </summary>
    public void load()
    {
        if (File.Exists(Application.persistentDataPath + "/playerGameInfo.dat"))
        {
            BinaryFormatter bf = new BinaryFormatter();
            FileStream file = File.Open(Application.persistentDataPath + "/playerGameInfo.dat", FileMode.Open);
            GameData gameInfo = (GameData)bf.Deserialize(file);
            file.Close();

            health = gameInfo.health;
            experience = gameInfo.experience;
            weaponStatus = gameInfo.weaponStatus;
            ammoStatus = gameInfo.ammoStatus;
            levelStatus = gameInfo.levelStatus;
            coin = gameInfo.coin;
            menuWp = gameInfo.menuWp;
            preference = gameInfo.Preference;
            tutViewCount = gameInfo.tutViewCount;

        }
        else
        {
           
            Debug.Log("FFFFFFFF primary FFFFFFFFFF");
            BinaryFormatter formatter = new BinaryFormatter();
            FileStream file = File.Create(Application.persistentDataPath + "/playerGameInfo.dat");

            GameData gameInfo = new GameData();

            // These first-run defaults go onto gameInfo, so they reach the file.
            gameInfo.weaponStatus = new int[] { 1, 0, 0, 0, 0, 1, 0, 0, 0 };
            gameInfo.ammoStatus = new int[] { 50, 20, 20, 20, 20, 20, 20 ,20 ,20 };
            // The reload replaces this value with GameData's own levelStatus initializer, which
            // holds the same five values.
            levelStatus = new bool[] { true, false, false, false, false };
           

            // PREFRENCE'S INITIALISATION
            gameInfo.Preference = new bool[]{ true, true, true, true};


            // Eight weapons, each with five level entries made by the menuWeapon constructor. The
            // tables below set MaxAmmo, damage and nextLevelCost for each weapon and level.
            menuWp = new menuWeapon[8];
            for (int i = 0; i < menuWp.Length; i++) menuWp[i] = new menuWeapon();

            // weapon Ammo initialization
            menuWp[0].Menuweapon[0].MaxAmmo = 0;
            menuWp[0].Menuweapon[1].MaxAmmo = 80;
            menuWp[0].Menuweapon[2].MaxAmmo = 110;
            menuWp[0].Menuweapon[3].MaxAmmo = 140;
            menuWp[0].Menuweapon[4].MaxAmmo = 175;

            menuWp[1].Menuweapon[0].MaxAmmo = 0;
            menuWp[1].Menuweapon[1].MaxAmmo = 35;
            menuWp[1].Menuweapon[2].MaxAmmo = 40;
            menuWp[1].Menuweapon[3].MaxAmmo = 55;
            menuWp[1].Menuweapon[4].MaxAmmo = 70;

            menuWp[2].Menuweapon[0].MaxAmmo = 0;
            menuWp[2].Menuweapon[1].MaxAmmo = 75;
            menuWp[2].Menuweapon[2].MaxAmmo = 75;
            menuWp[2].Menuweapon[3].MaxAmmo = 75;
            menuWp[2].Menuweapon[4].MaxAmmo = 75;

            menuWp[3].Menuweapon[0].MaxAmmo = 0;
            menuWp[3].Menuweapon[1].MaxAmmo = 12;
            menuWp[3].Menuweapon[2].MaxAmmo = 15;
            menuWp[3].Menuweapon[3].MaxAmmo = 20;
            menuWp[3].Menuweapon[4].MaxAmmo = 30;

            menuWp[4].Menuweapon[0].MaxAmmo = 0;
            menuWp[4].Menuweapon[1].MaxAmmo = 14;
            menuWp[4].Menuweapon[2].MaxAmmo = 20;
            menuWp[4].Menuweapon[3].MaxAmmo = 26;
            menuWp[4].Menuweapon[4].MaxAmmo = 30;

            menuWp[5].Menuweapon[0].MaxAmmo = 0;
            menuWp[5].Menuweapon[1].MaxAmmo = 50;
            menuWp[5].Menuweapon[2].MaxAmmo = 60;
            menuWp[5].Menuweapon[3].MaxAmmo = 75;
            menuWp[5].Menuweapon[4].MaxAmmo = 100;

            menuWp[6].Menuweapon[0].MaxAmmo = 0;
            menuWp[6].Menuweapon[1].MaxAmmo = 55;
            menuWp[6].Menuweapon[2].MaxAmmo = 65;
            menuWp[6].Menuweapon[3].MaxAmmo = 85;
            menuWp[6].Menuweapon[4].MaxAmmo = 110;

            menuWp[7].Menuweapon[0].MaxAmmo = 0;
            menuWp[7].Menuweapon[1].MaxAmmo = 10;
            menuWp[7].Menuweapon[2].MaxAmmo = 15;
            menuWp[7].Menuweapon[3].MaxAmmo = 25;
            menuWp[7].Menuweapon[4].MaxAmmo = 30;

            // weapon damage initialization
            menuWp[0].Menuweapon[0].damage = 75;
            menuWp[0].Menuweapon[1].damage = 10;
            menuWp[0].Menuweapon[2].damage = 15;
            menuWp[0].Menuweapon[3].damage = 20;
            menuWp[0].Menuweapon[4].damage = 30;

            menuWp[1].Menuweapon[1].damage = 1.6f;
            menuWp[1].Menuweapon[2].damage = 1.9f;
            menuWp[1].Menuweapon[3].damage = 2;
            menuWp[1].Menuweapon[4].damage = 2.2f;
            menuWp[1].Menuweapon[0].damage = 75;

            menuWp[2].Menuweapon[0].damage = 75;
            menuWp[2].Menuweapon[1].damage = 75;
            menuWp[2].Menuweapon[2].damage = 75;
            menuWp[2].Menuweapon[3].damage = 75;
            menuWp[2].Menuweapon[4].damage = 75;

            menuWp[3].Menuweapon[0].damage = 75;
            menuWp[3].Menuweapon[1].damage = 50;
            menuWp[3].Menuweapon[2].damage = 65;
            menuWp[3].Menuweapon[3].damage = 75;
            menuWp[3].Menuweapon[4].damage = 85;

            menuWp[4].Menuweapon[0].damage = 75;
            menuWp[4].Menuweapon[1].damage = 25;
            menuWp[4].Menuweapon[2].damage = 30;
            menuWp[4].Menuweapon[3].damage = 40;
            menuWp[4].Menuweapon[4].damage = 50;

            menuWp[5].Menuweapon[0].damage = 75;
            menuWp[5].Menuweapon[1].damage = 15;
            menuWp[5].Menuweapon[2].damage = 20;
            menuWp[5].Menuweapon[3].damage = 25;
            menuWp[5].Menuweapon[4].damage = 30;

            menuWp[6].Menuweapon[0].damage = 75;
            menuWp[6].Menuweapon[1].damage = 15;
            menuWp[6].Menuweapon[2].damage = 20;
            menuWp[6].Menuweapon[3].damage = 25;
            menuWp[6].Menuweapon[4].damage = 35;

            menuWp[7].Menuweapon[0].damage = 75;
            menuWp[7].Menuweapon[1].damage = 60;
            menuWp[7].Menuweapon[2].damage = 75;
            menuWp[7].Menuweapon[3].damage = 95;
            menuWp[7].Menuweapon[4].damage = 110;

            // weapon upgrade cost initialization
            menuWp[0].Menuweapon[0].nextLevelCost = 2000;
            menuWp[0].Menuweapon[1].nextLevelCost = 10000;
            menuWp[0].Menuweapon[2].nextLevelCost = 30000;
            menuWp[0].Menuweapon[3].nextLevelCost = 45000;
            menuWp[0].Menuweapon[4].nextLevelCost = 150;

            menuWp[1].Menuweapon[0].nextLevelCost = 1500;
            menuWp[1].Menuweapon[1].nextLevelCost = 5000;
            menuWp[1].Menuweapon[2].nextLevelCost = 25000;
            menuWp[1].Menuweapon[3].nextLevelCost = 50000;
            menuWp[1].Menuweapon[4].nextLevelCost = 75;

            menuWp[2].Menuweapon[0].nextLevelCost = 75;
            menuWp[2].Menuweapon[1].nextLevelCost = 75;
            menuWp[2].Menuweapon[2].nextLevelCost = 75;
            menuWp[2].Menuweapon[3].nextLevelCost = 75;
            menuWp[2].Menuweapon[4].nextLevelCost = 75;

            menuWp[3].Menuweapon[0].nextLevelCost = 1200;
            menuWp[3].Menuweapon[1].nextLevelCost = 3000;
            menuWp[3].Menuweapon[2].nextLevelCost = 10000;
            menuWp[3].Menuweapon[3].nextLevelCost = 30000;
            menuWp[3].Menuweapon[4].nextLevelCost = 75;

            menuWp[4].Menuweapon[0].nextLevelCost = 1000;
            menuWp[4].Menuweapon[1].nextLevelCost = 20000;
            menuWp[4].Menuweapon[2].nextLevelCost = 40000;
            menuWp[4].Menuweapon[3].nextLevelCost = 100000;
            menuWp[4].Menuweapon[4].nextLevelCost = 75;

            menuWp[5].Menuweapon[0].nextLevelCost = 2000;
            menuWp[5].Menuweapon[1].nextLevelCost = 5000;
            menuWp[5].Menuweapon[2].nextLevelCost = 20000;
            menuWp[5].Menuweapon[3].nextLevelCost = 45000;
            menuWp[5].Menuweapon[4].nextLevelCost = 75;

            menuWp[6].Menuweapon[0].nextLevelCost = 1500;
            menuWp[6].Menuweapon[1].nextLevelCost = 10000;
            menuWp[6].Menuweapon[2].nextLevelCost = 20000;
            menuWp[6].Menuweapon[3].nextLevelCost = 65000;
            menuWp[6].Menuweapon[4].nextLevelCost = 75;

            menuWp[7].Menuweapon[0].nextLevelCost = 1500;
            menuWp[7].Menuweapon[1].nextLevelCost = 5000;
            menuWp[7].Menuweapon[2].nextLevelCost = 25000;
            menuWp[7].Menuweapon[3].nextLevelCost = 75000;
            menuWp[7].Menuweapon[4].nextLevelCost = 75;

            gameInfo.menuWp = menuWp;

            formatter.Serialize(file, gameInfo);
            file.Close();
            // The file now exists, so this second call takes the read branch and the recursion
            // ends.
            load();
        }
    }

    /// <summary>
    /// Adds to the saved balance and to the handler's running total, so wp must be assigned.
    /// </summary>
    public void addCoin(int amount)
    {
        coin += amount;
        wp.totallCoinCollected += amount;
    }


    /// <summary>
    /// Returns the index of the first locked level. For example, { true, true, false, false, false
    /// } returns 2.
    /// </summary>
    public int topUnlockedScene()
    {
        for (int i = 0; i < levelStatus.Length; i++)
        {
            if (levelStatus[i] == false)
            {
                return i;
            }
        }
        // Reached only when every entry is true.
        return 3;
    }




   /// <summary>
   /// wpIndex must lie within ammoStatus, which has nine entries by default; the amount is added as
   /// given.
   /// </summary>
   public void addAmmo(int wpIndex, int amount)
    {
        ammoStatus[wpIndex] += amount;
    }

    /// <summary>
    /// Raises a weapon's level by one up to 4: 3 becomes 4, while 4 stays 4. The live weapon's
    /// currentWeaponLevel is raised in step, so wp must be assigned.
    /// </summary>
    public void upgradeWeapon(int weaponId)
    {
        if (weaponStatus[weaponId] < 4)
        {
            weaponStatus[weaponId] += 1;
            wp.weaponsList[weaponId].currentWeaponLevel += 1;
        }
    }

    /// <summary>
    /// The same cap as upgradeWeapon, but it changes only the saved status, so it needs no
    /// WeaponHandler.
    /// </summary>
    public void upgradeWeaponFromMainMenu(int weaponId)
    {
        if (weaponStatus[weaponId] < 4)
        {
            weaponStatus[weaponId] += 1;
        }
    }

    public void loadScene(string sceneName)
    {
        UnityEngine.SceneManagement.SceneManager.LoadScene(sceneName, UnityEngine.SceneManagement.LoadSceneMode.Single);
    }
    
   /// <summary>
   /// Shows an ad only if one is loaded, then requests another either way so the next call can show
   /// one.
   /// </summary>
   public void HeyzapTest()
    {
        if (HZIncentivizedAd.IsAvailable())
        {
            HZIncentivizedAd.Show();
        }
        HZIncentivizedAd.Fetch();
    }
    public void HeyzapSuite()
    {
        Heyzap.HeyzapAds.ShowMediationTestSuite();
    }


    /// <summary>
    /// Waits one second of scaled time, then, if a WeaponHandler exists, plays the ammo-pickup
    /// feedback and the character's received-ammo reaction.
    /// </summary>
    IEnumerator stopTime()
    {
        yield return new WaitForSeconds(1);

        if (wp != null)
        {
            wp.playAmmoCoin(WeaponToFill, ammountToFill);
            player.GetComponent<CharacterControllerLogic>().PlayAmmoReceived();
        }
    }
}


/// <summary>
/// Serializable snapshot written by save and read by load. BinaryFormatter stores fields, so the
/// private field behind Preference is persisted too.
/// </summary>
[System.Serializable]
class GameData
{
    public int health;
    public int coin;
    public int experience;
    public int tutViewCount;


    /// <summary>
    /// These initializers survive only where load's first-run branch does not overwrite gameInfo,
    /// as with levelStatus.
    /// </summary>
    public int[] weaponStatus = new int[] { 1, 1, 1, 1, 1, 1, 1, 1, 1};
    public int[] ammoStatus = new int[] { 0, 0, 0, 0, 0, 0, 0, 0, 800 };
    public bool[] levelStatus = new bool[] { true, false, false, false, false };
    public menuWeapon[] menuWp;
    private bool[] preference;

    public bool[] Preference
    {
        get
        {
            return preference;
        }

        set
        {
            this.preference = value;
        }
    }
}

/// <summary>
/// Per-weapon stats for each upgrade level, stored with the save data.
/// </summary>
[System.Serializable]
public class menuWeapon
{

    /// <summary>
    /// Five entries, indexed 0 to 4; 4 is also the highest weaponStatus value that upgradeWeapon
    /// allows.
    /// </summary>
    public Weapon.WeaponLevel[] Menuweapon;

    public menuWeapon()
    {
        Menuweapon = new Weapon.WeaponLevel[5];
    }
}


/// <summary>
/// Plays random music clips one after another with random silences between them. It also offers
/// helpers to play a clip on a given source or as a temporary 3D sound at a position.
/// </summary>
public class MainMenuSoundController : MonoBehaviour
{
    public AudioClip[] musicClips;
    float totalTime;
    int musicIndex;
    AudioSource source;

    void Awake()
    {

    }

    // Use this for initialization
    float nextCheckTime = 2.0f;
    void Start() {
        // The int overload gives a first delay of 5 to 14 whole seconds, replacing the 2.0
        // default.
        nextCheckTime = Random.Range(5, 15);
        source = GetComponent<AudioSource>();
        StartCoroutine(PlaySong());
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator PlaySong()
    {
        yield return new WaitForSeconds(nextCheckTime);
        musicIndex = Random.Range(0, musicClips.Length);
        PlaySound(source, musicClips[musicIndex]);
        // The next wait is the clip length plus 2 to 14 s. For example, a 120 s clip and a roll of
        // 5 give 125 s, so each song ends before the next begins.
        nextCheckTime = musicClips[musicIndex].length + Random.Range(2, 15);
        // Each run starts a fresh coroutine before ending, so the loop continues for the
        // component's lifetime.
        StartCoroutine(PlaySong());
    }

    /// <summary>
    /// The pitch changes only when randomizePitch is true; otherwise the source keeps its current
    /// pitch.
    /// </summary>
    public void PlaySound(AudioSource audioS,AudioClip clip,bool randomizePitch=false,float randomPitchMin = 1.0f,float randomPitchMax = 1.0f)
    {
        audioS.clip = clip;
        if (randomizePitch)
        {
            audioS.pitch = Random.Range(randomPitchMin, randomPitchMax);
        }
        audioS.Play();
    }

    public void InstantiateClip(Vector3 pos,AudioClip clip,float time = 2f,bool randomizePitch = false,float randomPitchMin = 1.0f,float randomPitchMax = 1.0f)
    {
        var instance = new GameObject("one shot audio");
        instance.transform.position = pos;
        var source = instance.AddComponent<AudioSource>();
        // A spatialBlend of 1 makes the sound fully 3D, so it fades with distance from pos.
        source.spatialBlend = 1f;
        source.clip = clip;
        if (randomizePitch)
        {
            source.pitch = Random.Range(randomPitchMin, randomPitchMax);
        }
        source.Play();
        // The object is removed after time seconds (2 by default), even if a longer clip is still
        // playing.
        Destroy(instance, time);
    }
}
