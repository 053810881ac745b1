/*
 * On activation, plays a clip picked by ArrayUtils.RandomItem from musics after a 0.1 second delay
 * via Invoke.
 */
using UnityEngine;

public class GuiMusic : MonoBehaviour {

    public AudioClip[] musics;

    protected void Start()
    {
        useGUILayout = false;
    }

    protected void Activate()
    {
        Invoke("playMusic", 0.1f);
    }

    private void playMusic()
    {
        Music.PlayMusic(ArrayUtils.RandomItem(musics));
    }
}
