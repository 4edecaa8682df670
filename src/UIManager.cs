/*
 * Drives the menu, in-game, pause, level-complete and level-fail panels and their buttons. The
 * level shown is LevelManager.CompletedLevel + 1. Finishing a level opens the complete panel with
 * a random praise message and may prompt a rating. Next and Retry both show an interstitial and
 * reload scene 0, and Next first advances the level. Skipping plays a reward video and, only if it
 * was watched, advances the same way Next does.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class UIManager : MonoBehaviour
{
    public static UIManager Instance { get; private set; }
    private void Awake()
    {
        // Overwritten on every Awake, so after a scene reload it points at the new scene's
        // instance.
        Instance = this;
    }
    public GameObject MainPanel;
    public GameObject GameInPanel;
    public GameObject PausePanel;
    public GameObject LevelCompletePanel;
    public GameObject LevelFailPanel;
    public GameObject skipLvlBtn;

    public Text mainLevelNumText;
    public Text gameInLevelNumText;
    public Text winMsgText;

    public Image soundbtn;
    public Sprite[] SoundImage;

    string[] winMsg={ "Astounding", "Cool", "Brilliant", "Cool", "Awesome", "Chief", "Brainy" };
    private void Start()
    {
        ResetSoundImage();
        MainPanel.SetActive(true);
        //TOP LEVEL TEXT
        mainLevelNumText.text = "Level: " + (LevelManager.CompletedLevel + 1);
    }
    public void StartGame()
    {
        AudioManager.Instance.PlayButtonClip();
        //TOP LEVEL TEXT
        gameInLevelNumText.text = "Level: " + (LevelManager.CompletedLevel + 1);
        MainPanel.SetActive(false);
        GameInPanel.SetActive(true);

    }

    public void PauseBtn()
    {
        AudioManager.Instance.PlayButtonClip();
        PausePanel.SetActive(true);
        AudioManager.Instance.MuteSound(true);
    }

    public void ResumeBtn()
    {
        AudioManager.Instance.PlayButtonClip();
        PausePanel.SetActive(false);
        AudioManager.Instance.MuteSound(false);
    }
    public void OpenLevelCompletePanel()
    {
        // This goes through NativeRateManager's random gate, so not every completion shows the
        // prompt.
        NativeReview.NativeRateManager.RequestReview();
        // Logged with the level just finished, before NextLevelBtn increments CompletedLevel.
        MyMonetization.MyMonetizationManager.LevelCompleteEvent(LevelManager.CompletedLevel + 1);
        GameInPanel.SetActive(false);
        
        // Random.Range with int bounds excludes the upper bound, so any index from 0 to Length − 1
        // can be picked.
        winMsgText.text= winMsg[Random.Range(0, winMsg.Length)];
        LevelCompletePanel.SetActive(true);
    }

    public void NextLevelBtn()
    {
        AudioManager.Instance.PlayButtonClip();
        MyMonetization.MyMonetizationManager.ShowInterstitialAd();
        // Incremented before LoadScene so the reloaded scene shows the next level number.
        LevelManager.CompletedLevel++;
        LoadScene();
    }
    public void RetryBtn(bool  levelComplete)
    {
        AudioManager.Instance.PlayButtonClip();
        MyMonetization.MyMonetizationManager.ShowInterstitialAd();
        if (levelComplete)
        {
            LevelCompletePanel.SetActive(false);
        }
        else
        {
            LevelFailPanel.SetActive(false);
        }
       
        LoadScene();

    }
    public void OpenLevelFailPanel()
    {
        GameInPanel.SetActive(false);
        LevelFailPanel.SetActive(true);
    }

    public void SoundOnOffBtn()
    {
        AudioManager.IsSoundOn = !AudioManager.IsSoundOn;
        ResetSoundImage();
        AudioManager.Instance.ResetBGMusic();
        AudioManager.Instance.PlayButtonClip();
    }
    void ResetSoundImage()
    {
        // Index 1 is the sound-on sprite and index 0 the sound-off one, so SoundImage needs at
        // least two entries.
        if (AudioManager.IsSoundOn)
            soundbtn.sprite = SoundImage[1];
        else
            soundbtn.sprite = SoundImage[0];
    }
    public void LevelSkipBtn()
    {
        MyMonetization.MyMonetizationManager.ShowRewardVideoAd(success =>
        {
            // The result is handed to the dispatcher so FinishVideo starts as a coroutine in its
            // Update on Unity's main loop, whatever thread the ad SDK called back on.
            MyMonetization.UnityMainThreadDispatcher.Instance.Enqueue(FinishVideo(success));
        });
    }
    private IEnumerator FinishVideo(bool success)
    {
        // A skipped or failed video leaves the level unchanged. Success logs the skip with the
        // current level and then does everything NextLevelBtn does, including showing its
        // interstitial.
        if (success)
        {
            MyMonetization.MyMonetizationManager.LevelSkipEvent(LevelManager.CompletedLevel + 1);
            NextLevelBtn();
        }
        yield return null;
    }

    #region Role Functions
    void LoadScene()
    {
        // Next and Retry both reload build index 0; only NextLevelBtn changes CompletedLevel
        // beforehand.
        SceneManager.LoadScene(0);
    }
    
    #endregion

}
