using UnityEngine;

/// <summary>
/// Audio Manager class
/// </summary>
public class AudioManager : MonoBehaviour
{
    /// <summary>
    /// Instance of Audio Manager
    /// </summary>
    public static AudioManager Instance { get; private set; }

    //Background Music
    public AudioSource bgSource;

    //Clips Sounds
    public AudioSource clipSource;

    /// <summary>
    /// Button Sound
    /// </summary>
    [Space]
    public AudioClip buttonClip;

    /// <summary>
    /// Ball blast sound
    /// </summary>
    public AudioClip blastClip;

    /// <summary>
    /// The is sound on.
    /// </summary>
    public static bool IsSoundOn
    {
        get
        {
            // A missing key counts as on, so sound starts enabled on a fresh install.
            if (PlayerPrefs.GetInt("IsSoundOn", 1) == 1)
                return true;
            else
                return false;
        }
        set
        {
            // Only stores the flag; call ResetBGMusic to apply it to the music.
            PlayerPrefs.SetInt("IsSoundOn", value ? 1 : 0);
        }
    }

    /// <summary>
    /// Awake Method
    /// </summary>
    private void Awake()
    {
        //Specfic singleton
        if (Instance == null)
        {
            Instance = this;
            DontDestroyOnLoad(this.gameObject);
        }
        else
        {
            // The first instance survives scene loads; later copies destroy themselves so only one
            // music source plays.
            Destroy(this.gameObject);
        }
    }

    /// <summary>
    /// Start Method
    /// </summary>
    private void Start()
    {
        PlayBackgroundMusic();
        // Music always plays and the saved setting only mutes it, so turning sound on needs no
        // restart.
        ResetBGMusic();
    }

    /// <summary>
    /// Play Button Sound
    /// </summary>
    public void PlayButtonClip()
    {
        if (IsSoundOn)
            clipSource.PlayOneShot(buttonClip);
    }

    /// <summary>
    /// Play Ball Blast Sound
    /// </summary>
	public void PlayBlastClip()
    {
        if (IsSoundOn)
            clipSource.PlayOneShot(blastClip);

    }

    /// <summary>
    /// Play background sound
    /// </summary>
    public void PlayBackgroundMusic()
    {
        bgSource.Play();
    }

    /// <summary>
    /// Reset Backgound music
    /// </summary>
    public void ResetBGMusic()
    {
        if (IsSoundOn)
        {
            bgSource.mute = false;
        }
        else
        {
            bgSource.mute = true;
        }
    }

    /// <summary>
    /// Mutes the sound.
    /// </summary>
    /// <param name="isMute">If set to <c>true</c> is mute.</param>
	public void MuteSound(bool isMute)
    {
        // Unmuting is ignored while the saved setting is off, so a temporary mute never overrides
        // it.
        if (!isMute && !IsSoundOn)
            return;

        bgSource.mute = isMute;
        clipSource.mute = isMute;
    }

}
