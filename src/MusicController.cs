using UnityEngine;

/// <summary>
/// A persistent singleton that plays UI and game sound effects through a single AudioSource.
/// </summary>
public class MusicController : MonoBehaviour {

    public static MusicController Instance;     //static variable

    public AudioClip buttonAudioClip;       //Click sound
    public AudioClip bonusAudioClip;        //Sound like a slot machine
    public AudioClip powerUpAudioClip;      //Sound of power up the guns
    public AudioClip headShotClip;      //Sound of a head shot

    private AudioSource _audioSource;       //Play and stop this source

    //this is Awake function,Getting the value of Instance for singleton design
    void Awake()
    {
        // A duplicate created when a scene reloads destroys itself, so the first instance and its
        // audio source stay in use.
        if (Instance != null)
        {
            Destroy(gameObject);
        }

        else
        {
            Instance = this;
            DontDestroyOnLoad(gameObject);
        }
    }

    void Start()
    {
        // _audioSource is assigned in Start, so calling a Play method before then would find it
        // unassigned.
        _audioSource = GetComponent<AudioSource>();
    }

    //Check whether the sound is on or off
    void CheckVolume()
    {
        // SOUND is read again on every play, so a settings change takes effect at once. An unset
        // key reads as 0, which means muted.
        if (PlayerPrefs.GetInt("SOUND") == 0)   //if indicator for sound is just 0
            _audioSource.mute = true;
        else           
            _audioSource.mute = false;
    }

    public void PlayButtonSound()       //link to the button, and play the button audio clip that is introduced above
    {
        CheckVolume();
        _audioSource.PlayOneShot(buttonAudioClip);
    }

    public void PlayBonusSound()
    {
        CheckVolume();
        _audioSource.PlayOneShot(bonusAudioClip);
    }

    public void PlayPowerUpSound()
    {
        CheckVolume();
        _audioSource.PlayOneShot(powerUpAudioClip);
    }

    public void PlayHeadShotSound()
    {
        CheckVolume();
        _audioSource.PlayOneShot(headShotClip);
    }
}
