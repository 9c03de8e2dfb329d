/*
 * Keeps one audio player alive: the first instance to wake wins, and later copies destroy
 * themselves. The saved SOUND preference gates output. A value above zero mutes the effects, and
 * music starts only when the value is exactly 0. Music is stopped on wake either way and begins
 * only through PlayMusic.
 */
using UnityEngine;
using UnityEngine.UI;

public class MusicBackground : MonoBehaviour {
    private static MusicBackground instance = null;
    private AudioSource backgroundAudio;
    public AudioClip deadSound;
    public AudioClip jumpSound;
    public AudioClip downSound;
    public AudioClip scoreSound;
    public AudioClip buttonSound;
    public AudioClip dragSound;
    public static MusicBackground Instance
    {
        get
        {
            return instance;
        }
    }
    void Start()
    {

    }
    void Update()
    {
    }

    void Awake()
    {
        // A duplicate removes its whole GameObject and returns before touching the AudioSource, so
        // the surviving instance keeps its playback state.
        if (instance != null && instance != this)
        {
            Destroy(this.gameObject);
            return;
        }
        else
        {
            instance = this;
        }
        backgroundAudio = GetComponent<AudioSource>();
        if (PlayerPrefs.GetInt(Constants.SOUND) > 0)
        {
            backgroundAudio.Stop();
        }
        else
        {
            backgroundAudio.Stop();
        }
    }
    public void PlayMusic()
    {
        if (PlayerPrefs.GetInt(Constants.SOUND) == 0)
        {
            backgroundAudio.Play();
        }
    }
    public void StopMusic()
    {
        backgroundAudio.Stop();
    }
    public void PlaySound(int soundType)
    {
        if (PlayerPrefs.GetInt(Constants.SOUND) > 0)
        {
            return;
        }
        // Codes map as 0 death, 1 jump, 3 button and 5 drag. Codes 2, 4 and any other value play
        // nothing. PlayOneShot layers the effect over the background music.
        switch (soundType)
        {
            case 0:
                backgroundAudio.PlayOneShot(deadSound);
                break;
            case 1:
                backgroundAudio.PlayOneShot(jumpSound);
                break;
            case 2:
                break;
            case 3:
                backgroundAudio.PlayOneShot(buttonSound);
                break;
            case 4:
                break;
            case 5:
                backgroundAudio.PlayOneShot(dragSound);
                break;
            default:
                break;
        }
    }
}
