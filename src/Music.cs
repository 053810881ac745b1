 /*
  * Single persistent music player that crossfades. Each new clip gets its own AudioSource that
  * starts silent, and Update raises the current source while lowering the rest, removing those
  * that fade out. The on/off setting lives in PlayerPrefs and is cached in a static field.
  */
 using UnityEngine; 

public class Music : MonoBehaviour 
{ 
    private const string key = "com.prilelor.music"; 
    private const float maxVolume = 0.5f; 

    private static bool? enabled; 
    public static bool Enabled 
    { 
        get 
        { 
            if (!enabled.HasValue) { 
                // Stored inverted: 0, which is also the value for a missing key, means enabled, so
                // music is on by default.
                enabled = (PlayerPrefs.GetInt(key) == 0); 
            } 
            return enabled.Value; 
        } 

        set 
        { 
            if (Enabled != value) { 
                enabled = value; 
                PlayerPrefs.SetInt(key, value ? 0 : 1); 
                // Asks the live instance to refade its sources toward the new setting.
                if (instance) instance.needUpdate = true; 
            } 
        } 
    } 

    private static Music instance; 
    public static Music Instance 
    { 
        get 
        { 
            if (!instance) { 
                GameObject obj = new GameObject("Music"); 
                instance = obj.AddComponent<Music>(); 
            } 
            return instance; 
        } 
    } 

    public static void PlayMusic(AudioClip clip) 
    { 
        Instance.playMusic(clip); 
    } 

    public static void StopMusic() 
    { 
        Instance.stopMusic(); 
    } 

    private AudioSource current; 
    private bool needUpdate; 
    private float updateTime; 

    protected void Awake() 
    { 
        if (!instance) { 
            instance = this; 
            DontDestroyOnLoad(gameObject); 
        } else { 
            Destroy(gameObject); 
        } 
        useGUILayout = false; 
        updateTime = Time.realtimeSinceStartup; 
    } 

    protected void Update() 
    { 
        float deltaTime = Time.realtimeSinceStartup - updateTime; 
        if (needUpdate) { 
            needUpdate = false; 
            foreach (AudioSource source in gameObject.GetComponents<AudioSource>()) { 
                if (Enabled && source == current) { 
                    // Fades at maxVolume per real second, so going from 0 to 0.5 takes one second.
                    // The flag stays set while any source is still changing.
                    source.volume += deltaTime * maxVolume; 
                    if (source.volume < maxVolume) needUpdate = true; 
                } else { 
                    source.volume -= deltaTime * maxVolume; 
                    if (source.volume > 0f) { 
                        needUpdate = true; 
                    } else if (source != current) { 
                        Destroy(source); 
                    } 
                } 
            } 
        } 
        updateTime = Time.realtimeSinceStartup; 
    } 

    private void playMusic(AudioClip clip) 
    { 
        // Asking for the clip already playing does nothing, so it is not restarted.
        if (current == null || clip != current.clip) { 
            AudioSource source = gameObject.AddComponent<AudioSource>(); 
            source.volume = 0f; 
            source.clip = clip; 
            current = source; 
            needUpdate = true; 
            source.Play(); 
            source.loop = true; 
        } 
    } 

    private void stopMusic() 
    { 
        current = null; 
        needUpdate = true; 
    } 
} 
