/*
 * Global sound-effect toggle persisted in PlayerPrefs, with one-shot playback helpers. Each Sfx
 * component mutes or unmutes its own AudioSource when the setting changes.
 */
using UnityEngine; 

public class Sfx : MonoBehaviour 
{ 
    private const string key = "com.prilelor.sfx"; 
    private static bool? enabled; 
    public static bool Enabled { 
        get { 
            if (!enabled.HasValue) { 
                // Stored inverted like Music: 0 or a missing key means enabled.
                enabled = (PlayerPrefs.GetInt(key) == 0); 
            } 
            return enabled.Value; 
        } 
        set { 
            if (Enabled != value) { 
                enabled = value; 
                PlayerPrefs.SetInt(key, value ? 0 : 1); 
                foreach (Sfx s in FindSceneObjectsOfType(typeof(Sfx))) { 
                    s.OnSfxEnabledChanged(); 
                } 
            } 
        } 
    } 

    public static void PlayClipAtPoint(AudioClip[] clips, Vector3 point) { 
        if (Enabled && clips != null) { 
            PlayClipAtPoint(clips.RandomItem(), point); 
        } 
    } 

    public static void PlayClipAtPoint(AudioClip clip, Vector3 point) { 
        // Plays nothing when effects are off or the clip is missing.
        if (Enabled && clip) { 
            AudioSource.PlayClipAtPoint(clip, point); 
        } 
    } 

    protected void Start() { 
        OnSfxEnabledChanged(); 
    } 

    protected void OnSfxEnabledChanged() { 
        // Changing the volume instead of stopping means a playing sound becomes audible again when
        // effects are turned back on.
        if (audio) audio.volume = Enabled ? 1 : 0; 
    } 
} 
