/*
 * Game-wide object that holds audio clips, the GUI skin and the chosen slot and difficulty. It
 * stores flags and save slots in PlayerPrefs, reports achievements and scores through
 * GameCenterBinding, and forwards the music and effects toggles to Music and Sfx. The shared
 * instance is built on first access from the "Game" prefab in Resources and kept across scene
 * loads. Update and FixedUpdate publish real-time frame deltas in static fields for code that
 * should ignore the time scale.
 */
using UnityEngine; 

public class Game : MonoBehaviour
{
    public const string public_key = "YOUR_LICENSE_PUBLIC_KEY";  
    public const bool isDemo = false;
    
    private const string FULL_VERSION = "com.quaravo.wind2.fullversion";
    private const string FIRST_START = "first-start";
    private const string SLOT_DATA_FORMAT = "Slot {0} Data 2";
    private const string SLOT_TITLE_FORMAT = "Slot {0} Title 2";    
	
	// app ids
	public static string iosID = "remove_aow_ads"; 
    public static string ios100KCoins = "100k_coins_1"; 
    public static string ios300KCoins = "300k_coins_1"; 
    public static string ios1MCoins = "get_1m_coins_1"; 
    public static string ios3MCoins = "get_3m_coins_1"; 	

    public bool Purchased;

    private static Game _sharedGame;
    public static Game sharedGame 
    { 
        get 
        {
            if(_sharedGame == null)
            {
                // Created lazily from the prefab and marked DontDestroyOnLoad, so later scenes
                // reuse the same instance.
                GameObject obj = (GameObject)GameObject.Instantiate(Resources.Load("Game", typeof(GameObject)));
                _sharedGame = obj.GetComponent<Game>();

                DontDestroyOnLoad(obj);
            }
            return _sharedGame;
        }
    }

    public AudioClip audioStart;
    public int slot;
    public int difficult;
    public AudioClip audioApplause;
    public AudioClip audioTap;
    public AudioClip audioBonus;

    public Texture appstoreTexture;
    public GUISkin skin;
    public string name = "AOW2";

    public bool PurchasedCheck
    {
        // True when the in-memory flag is set or when the value stored under the key held in name
        // equals this device's identifier plus the suffix. The setter writes or deletes that value
        // and saves at once.
        get { return Purchased || PlayerPrefs.GetString(name) == SystemInfo.deviceUniqueIdentifier + "12DE"; }
        set 
        {
            if(value)
                PlayerPrefs.SetString(name, SystemInfo.deviceUniqueIdentifier + "12DE");
            else
                PlayerPrefs.DeleteKey(name);
            PlayerPrefs.Save();
        }
    }

    public bool AnyItemPurchase
    {
        // Uses the same device-bound pattern under a fixed key with a different suffix.
        get { return PlayerPrefs.GetString("ANY_ITEM_PURCHASE") == SystemInfo.deviceUniqueIdentifier + "ITEMP"; }
        set 
        {
            if(value)
                PlayerPrefs.SetString("ANY_ITEM_PURCHASE", SystemInfo.deviceUniqueIdentifier + "ITEMP");
            else
                PlayerPrefs.DeleteKey("ANY_ITEM_PURCHASE");
            PlayerPrefs.Save();
        }
    }

    public static void ReportAchivements(Skills skill, float percent)
    {
        // The enum value's name is used directly as the achievement id.
        GameCenterBinding.reportAchievement(string.Format("{0}", skill), percent);
    }

    public static void ReportAchivements(Achivement ach, float percent)
    {
        // The enum value's name is placed into a fixed id template.
        GameCenterBinding.reportAchievement(string.Format("com.quaravo.wind2.{0}free", ach), percent);
    }

    public static void ReportShip(Ship ship)
    {
        // Ships without an id are skipped; all others are reported as fully complete.
        if(!string.IsNullOrEmpty(ship.achivementID))
        {
            GameCenterBinding.reportAchievement(ship.achivementID, 100f);
        }
    }

    public static void ReportScores(int scores)
    {
        GameCenterBinding.reportScore(scores, "com.quaravo.ageofwind2free.leaderboard");
    }

    public static string GetSlotData(int slot) 
    {
        // Slot 3 reads the key "Slot 3 Data 2". An unsaved slot returns PlayerPrefs' default.
        return PlayerPrefs.GetString(string.Format(SLOT_DATA_FORMAT, slot));
    }

    public static string GetSlotTitle(int slot) 
    {
        return PlayerPrefs.GetString(string.Format(SLOT_TITLE_FORMAT, slot));
    }

    public static void SetSlotData(int slot, string data) 
    {
        // Written to disk at once instead of waiting for the app to quit.
        PlayerPrefs.SetString(string.Format(SLOT_DATA_FORMAT, slot), data);
        PlayerPrefs.Save();
    }

    public static void SetSlotTitle(int slot, string title) 
    {
        PlayerPrefs.SetString(string.Format(SLOT_TITLE_FORMAT, slot), title);
        PlayerPrefs.Save();
    }

    protected void Start() 
    {
        useGUILayout = false;
        GameCenterBinding.authenticateLocalPlayer();

        if (Application.platform == RuntimePlatform.OSXEditor || Application.platform == RuntimePlatform.IPhonePlayer || 
            Application.platform == RuntimePlatform.Android) 
        {
            appstoreTexture = null;
            useGUILayout = false;
        }

        iPhone.setScreenCanDarken(false);
        iPhone.disableKeyboardRotation();
        firstStart();
        // Seeded here so the first Update delta is measured from Start, not from app launch.
        updateTime = Time.realtimeSinceStartup;
        fixedUpdateTime = Time.realtimeSinceStartup;

        Application.targetFrameRate = 30;
    }

    private void firstStart()
    {
        // GetInt returns 0 for a missing key, so 0 means no earlier launch; the flag is then set
        // to 1 and saved.
        int firstStart = PlayerPrefs.GetInt(FIRST_START);
        if(firstStart == 0) // This is the first time this player has started.
        {
            PlayerPrefs.SetInt(FIRST_START, 1);
            PlayerPrefs.Save();
        }
    }

    private void OnDisable() 
    {
    }

    private AudioSource activeSource;
    private float updateTime;
    private float fixedUpdateTime;

    public static float realDeltaTime;
    public static float realFixedDeltaTime;

    protected void Update()
    {
        // Real seconds since the previous Update. It is unaffected by Time.timeScale, so it keeps
        // counting while the game runs with a zero time scale.
        realDeltaTime = Time.realtimeSinceStartup - updateTime;
        updateTime = Time.realtimeSinceStartup;
    }

    protected void FixedUpdate()
    {   
        realFixedDeltaTime = Time.realtimeSinceStartup - fixedUpdateTime;
        fixedUpdateTime = Time.realtimeSinceStartup;
    }

    private void purchaseSuccessful(string productIdentifier, string receipt, int quantity) 
    {
        PlayerPrefs.Save();
    }

    public static bool UseWheel
    {
        // Stored as 1 or 0. A missing key reads as 0, so the wheel is off by default.
        get { return PlayerPrefs.GetInt("UseWheel") == 1; }
        set 
        {
            if(value)
                PlayerPrefs.SetInt("UseWheel", 1);
            else
                PlayerPrefs.SetInt("UseWheel", 0);
        }
    }

    public void PlayApplause() 
    {
        AudioSource.PlayClipAtPoint(audioApplause, Vector3.zero);
    }

    public void PlayTap() 
    {
        SfxQueue.PlayClipAtPoint(audioTap, Vector3.zero);
    }

    public void PlayBonus() 
    {
        SfxQueue.PlayClipAtPoint(audioBonus, Vector3.zero);
    }

    public void BuyFullVersion() 
    {
    }

    public void PlayMusic(AudioClip clip)
    {
        // global:: is needed because the Music property below hides the Music type inside this
        // class.
        global::Music.PlayMusic(clip);
    }

    public static bool Music
    {
        get { return global::Music.Enabled; }
        set { global::Music.Enabled = value; }
    }

    public static bool Effects
    {
        get { return Sfx.Enabled; }
        set { Sfx.Enabled = value; }
    }

    public static void PlayClipAtPoint(AudioClip clip, Vector3 point)
    {
        Sfx.PlayClipAtPoint(clip, point);
    }

    public static bool IsFullVersion()
    {
        // isDemo is a constant false, so this always returns true.
        return !isDemo;
    }

    public bool anyItemPurchase 
    {
        get { return PlayerPrefs.GetString("ANY_ITEM_PURCHASE") == SystemInfo.deviceUniqueIdentifier + "ITEMP"; }
        set {
            if (value) {
                PlayerPrefs.SetString("ANY_ITEM_PURCHASE", SystemInfo.deviceUniqueIdentifier + "ITEMP");
            } else {
                PlayerPrefs.DeleteKey("ANY_ITEM_PURCHASE");
            }
            PlayerPrefs.Save ();
        }
    }
}
