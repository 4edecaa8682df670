/*
 * xUnit tests that drive the game, mode, ads and shake scenes through Host, which starts a scene
 * and replays text commands such as click, tap, hit, wait, key, slider, move, enter and exit. The
 * tests then check panels, audio, saved progress, ads and camera shakes by reading scene objects
 * and the lines collected in Debug.Messages. Host.Start comes first in each test, and "wait"
 * advances play time by the given seconds. Every test shares one PlayerPrefs file, the static
 * managers and the message log, so the assembly attribute below runs the tests one at a time.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using EZCameraShake;
using MyMonetization;
using MyMonetization.Core;
using UnityEngine;
using UnityEngine.Monetization;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test a job of shared/jobs.md, each from a fresh world and empty PlayerPrefs, driven through
/// the example's scenes and commands; then the rules that the jobs rest on.
/// </summary>
public class GameTests
{
    /// <summary>
    /// Exact log lines an interstitial writes for each network; the tests compare AdsShown against
    /// these in show order.
    /// </summary>
    const string AudienceInterstitial = "Audience Network: shows YOUR_AUDIENCE_NETWORK_INTERSTITIAL_PLACEMENT_ID";
    const string UnityInterstitial = "Unity Ads: shows video";

    /// <summary>
    /// xUnit builds a new instance for each test, so every test begins with this wipe of the shared
    /// PlayerPrefs file.
    /// </summary>
    public GameTests()
    {
        // The path has to be set before DeleteAll so that the wipe clears this file and not some
        // other store.
        PlayerPrefs.FilePath = Path.Combine(Path.GetTempPath(), "game-tests-PlayerPrefs.txt");
        PlayerPrefs.DeleteAll();
    }

    static UIManager UI => UIManager.Instance;
    /// <summary>
    /// Matches a whole log line exactly, not a substring of one.
    /// </summary>
    static bool Logged(string message) => Debug.Messages.Contains(message);
    /// <summary>
    /// Keeps log order and catches any network's show line, including rewarded ones.
    /// </summary>
    static IEnumerable<string> AdsShown => Debug.Messages.Where(m => m.Contains(": shows"));
    /// <summary>
    /// Single throws unless exactly one level object is active, so each call also checks that only
    /// one level is shown.
    /// </summary>
    static GameObject ActiveLevel() => Host.Find<LevelManager>().levelObject.Single(l => l.activeSelf);

    /// <summary>
    /// "hit 9" is the finish contact, and the one-second wait covers the delay before Level
    /// Complete opens, which the finish test below pins between 0.9 and 1.0 s.
    /// </summary>
    static void FinishLevel()
    {
        Host.Do("hit 9");
        Host.Do("wait 1");
    }

    [Fact]
    public void MenuShowsTheLevelItsObjectAndTheSoundSetting()
    {
        // The shown number is completed count plus one, and the active object is
        // levelObject[completed]: 3 completed gives "Level: 4" and index 3.
        LevelManager.CompletedLevel = 3;
        Host.Start("game");
        Assert.True(UI.MainPanel.activeSelf);
        Assert.Equal("Level: 4", UI.mainLevelNumText.text);
        Assert.Same(Host.Find<LevelManager>().levelObject[3], ActiveLevel());
        // SoundImage[1] is the sprite for sound on and SoundImage[0] the sprite for sound off.
        Assert.Equal(UI.SoundImage[1], UI.soundbtn.sprite);
        Assert.True(AudioManager.Instance.bgSource.isPlaying);
        Assert.False(AudioManager.Instance.bgSource.mute);

        // With sound off, the music still plays but muted, so turning sound back on needs no
        // restart of the track.
        AudioManager.IsSoundOn = false;
        Host.Start("game");
        Assert.Equal(UI.SoundImage[0], UI.soundbtn.sprite);
        Assert.True(AudioManager.Instance.bgSource.isPlaying);
        Assert.True(AudioManager.Instance.bgSource.mute);
    }

    [Fact]
    public void ThemeColoursTheSceneAndNeverRepeats()
    {
        // Starting at -1 lets the first pass through, since FindIndex never returns -1 for a theme
        // that was applied; after that, 20 restarts in a row must never pick the previous theme
        // again.
        var last = -1;
        for (int i = 0; i < 20; i++)
        {
            Host.Start("game");
            var theme = Host.Find<ThemeManager>();
            // The applied theme is found by matching the sky gradient, and each material colour
            // must then come from that same entry.
            var index = theme.themeDatas.FindIndex(t => t.background == theme.skyCamera.gradient);
            var data = theme.themeDatas[index];
            Assert.Equal(data.ballColor, theme.ballMat.color);
            Assert.Equal(data.ballColor, theme.ballLight.color);
            Assert.Equal(data.pillarColor, theme.pillarMat.color);
            Assert.Equal(data.obstacleColor, theme.obstacleMat.color);
            Assert.NotEqual(last, index);
            last = index;
        }
    }

    [Fact]
    public void StartGameSwapsThePanels()
    {
        Host.Start("game");
        Host.Do("click StartGame");
        Assert.True(Logged("Sound: plays button"));
        Assert.False(UI.MainPanel.activeSelf);
        Assert.True(UI.GameInPanel.activeSelf);
        Assert.Equal("Level: 1", UI.gameInLevelNumText.text);
    }

    [Fact]
    public void TapAwayFromUIMakesTheBallJump()
    {
        Host.Start("game");
        var body = Host.Find<Player>().GetComponent<Rigidbody>();
        // A tap over UI leaves the ball kinematic, while a plain tap frees it and gives it an
        // upward speed of 20, checked to three decimals.
        Host.Do("tap ui");
        Assert.True(body.isKinematic);
        Host.Do("tap");
        Assert.False(body.isKinematic);
        Assert.Equal(20f, body.velocity.y, 3);
    }

    [Fact]
    public void FinishSmashesTheBallThenOpensLevelCompleteOnce()
    {
        Host.Start("game");
        Host.Do("click StartGame");
        var player = Host.Find<Player>();
        // A finish hit at once hides the ball, spawns one Smash at its position, plays the blast
        // and adds one camera shake.
        Host.Do("hit 9");
        Assert.False(player.container.activeSelf);
        Assert.Contains(Engine.Objects, o => o.name == "Smash(Clone)" && o.transform.position.Equals(player.transform.position));
        Assert.True(Logged("Sound: plays blast"));
        Assert.Single(CameraShaker.Instance.ShakeInstances);
        // The panel is still closed at 0.9 s and open at 1.0 s, which pins the delay between those
        // two times.
        Host.Do("wait 0.9");
        Assert.False(UI.LevelCompletePanel.activeSelf);
        Host.Do("wait 0.1");
        Assert.False(UI.GameInPanel.activeSelf);
        Assert.True(UI.LevelCompletePanel.activeSelf);
        Assert.Contains(UI.winMsgText.text, new[] { "Astounding", "Cool", "Brilliant", "Awesome", "Chief", "Brainy" });
        Assert.True(Logged("Analytics: event LevelComplete 1"));

        // Once the level is won, a later obstacle hit neither opens Level Fail nor spawns a second
        // Smash.
        Host.Do("hit 8");
        Host.Do("wait 1.1");
        Assert.False(UI.LevelFailPanel.activeSelf);
        Assert.Single(Engine.Objects, o => o.name == "Smash(Clone)");
    }

    [Fact]
    public void ObstacleHitOpensLevelFail()
    {
        Host.Start("game");
        Host.Do("click StartGame");
        Host.Do("hit 8");
        Assert.False(Host.Find<Player>().container.activeSelf);
        Assert.True(Logged("Sound: plays blast"));
        Host.Do("wait 1");
        Assert.False(UI.GameInPanel.activeSelf);
        Assert.True(UI.LevelFailPanel.activeSelf);
        Assert.False(UI.LevelCompletePanel.activeSelf);
    }

    [Fact]
    public void NextLevelShowsAnAdAndLoadsTheNextLevel()
    {
        Host.Start("game");
        FinishLevel();
        // Next level logs one Audience Network interstitial, raises CompletedLevel to 1 and
        // reloads build index 0, and the menu shows level 2 one frame later.
        Host.Do("click NextLevelBtn");
        Assert.True(Logged("Sound: plays button"));
        Assert.Equal(new[] { AudienceInterstitial }, AdsShown);
        Assert.Equal(1, LevelManager.CompletedLevel);
        Assert.True(Logged("Scene: loads build index 0"));
        Host.Do("wait 0.02");
        Assert.Equal("Level: 2", UI.mainLevelNumText.text);
        Assert.True(ActiveLevel().name == "level 2");
    }

    [Fact]
    public void CompletedLevelNeverGoesDownAndStopsAt107()
    {
        // The setter ignores lower values, and 107 also holds after a finished level tries to
        // raise it.
        LevelManager.CompletedLevel = 107;
        LevelManager.CompletedLevel = 5;
        Assert.Equal(107, LevelManager.CompletedLevel);
        Host.Start("game");
        FinishLevel();
        Host.Do("click NextLevelBtn");
        Assert.Equal(107, LevelManager.CompletedLevel);
    }

    [Fact]
    public void RetryClosesThePanelAndReloadsTheSameLevel()
    {
        Host.Start("game");
        Host.Do("hit 8");
        Host.Do("wait 1");
        var failPanel = UI.LevelFailPanel;
        // The argument picks which panel Retry closes, false for Level Fail and true for Level
        // Complete; the two retries together log one interstitial from each network, Audience
        // Network first.
        Host.Do("click RetryBtn false");
        Assert.False(failPanel.activeSelf);
        Assert.True(Logged("Scene: loads build index 0"));
        Host.Do("wait 0.02");
        FinishLevel();
        var completePanel = UI.LevelCompletePanel;
        Host.Do("click RetryBtn true");
        Assert.False(completePanel.activeSelf);
        Assert.Equal(new[] { AudienceInterstitial, UnityInterstitial }, AdsShown);
        Host.Do("wait 0.02");
        // Retry does not raise CompletedLevel, so the reload shows level 1 again.
        Assert.Equal("Level: 1", UI.mainLevelNumText.text);
    }

    [Fact]
    public void PauseMutesAllAudioAndResumeUnmutesUnlessSoundIsOff()
    {
        Host.Start("game");
        var audio = AudioManager.Instance;
        // Pause mutes both the music and the clip source, and Resume unmutes both.
        Host.Do("click PauseBtn");
        Assert.True(UI.PausePanel.activeSelf);
        Assert.True(audio.bgSource.mute && audio.clipSource.mute);
        Host.Do("click ResumeBtn");
        Assert.False(UI.PausePanel.activeSelf);
        Assert.False(audio.bgSource.mute || audio.clipSource.mute);

        // With the sound setting off, Resume leaves the music muted.
        Host.Do("click SoundOnOffBtn");
        Host.Do("click PauseBtn");
        Host.Do("click ResumeBtn");
        Assert.True(audio.bgSource.mute);
    }

    [Fact]
    public void SoundToggleFlipsTheSettingSpriteAndMusic()
    {
        Host.Start("game");
        Host.Do("click SoundOnOffBtn");
        Assert.False(AudioManager.IsSoundOn);
        Assert.Equal(UI.SoundImage[0], UI.soundbtn.sprite);
        Assert.True(AudioManager.Instance.bgSource.mute);
        // The click that turns sound off plays no button sound, and the click that turns it back
        // on does play it.
        Assert.False(Logged("Sound: plays button"));
        Host.Do("click SoundOnOffBtn");
        Assert.True(AudioManager.IsSoundOn);
        Assert.Equal(UI.SoundImage[1], UI.soundbtn.sprite);
        Assert.False(AudioManager.Instance.bgSource.mute);
        Assert.True(Logged("Sound: plays button"));
    }

    [Fact]
    public void SkipLevelAfterTheRewardVideoOnTheDispatchersNextFrame()
    {
        Host.Start("game");
        // The rewarded show is logged right away, but CompletedLevel changes only when the
        // dispatcher runs on the next frame. The scene reload after that takes one more frame.
        Host.Do("click LevelSkipBtn");
        Assert.True(Logged("Audience Network: shows YOUR_AUDIENCE_NETWORK_REWARDED_PLACEMENT_ID"));
        Assert.Equal(0, LevelManager.CompletedLevel);
        Host.Do("wait 0.02");
        Assert.True(Logged("Analytics: event LevelSkip 1"));
        Assert.Equal(1, LevelManager.CompletedLevel);
        Host.Do("wait 0.02");
        Assert.Equal("Level: 2", UI.mainLevelNumText.text);
    }

    [Fact]
    public void AdsSwitchedOffShowNothingAndSkipNothing()
    {
        Host.Start("game");
        // Switching ads off after start makes both loaded flags false, so Skip does nothing, while
        // Next Level shows no ad and still advances.
        AdsCoreData.IsAdsShow = false;
        Assert.False(MyMonetizationManager.IsInterstitialLoaded);
        Assert.False(MyMonetizationManager.IsRewardVideoLoaded);
        Host.Do("click LevelSkipBtn");
        Host.Do("wait 0.1");
        Assert.Equal(0, LevelManager.CompletedLevel);
        FinishLevel();
        Host.Do("click NextLevelBtn");
        Assert.Empty(AdsShown);
        Assert.Equal(1, LevelManager.CompletedLevel);
    }

    /// <summary>
    /// Positive while the obstacle turns one way (sol), negative the other.
    /// </summary>
    static float Spin(GameObject obstacle)
    {
        var before = obstacle.transform.rotation;
        Host.Do("wait 0.02");
        var after = obstacle.transform.rotation;
        // This is the y part of after times the conjugate of before, and for turns about y its
        // sign gives the direction. For example, with before as the identity (y 0, w 1) and after
        // a small turn θ, the result is sin(θ/2), which is above 0.
        return after.y * before.w - after.w * before.y;
    }

    [Fact]
    public void ObstaclesTurnBothWaysReverseAndMoveUpAndDown()
    {
        Host.Start("game");
        Assert.True(Spin(ActiveLevel()) > 0);

        // Level index 1 starts turning the other way and reverses within 3.5 s, while level index
        // 3 rises above 1.8 at one second and drops below 0.2 one second later.
        LevelManager.CompletedLevel = 1;
        Host.Start("game");
        var obstacle = ActiveLevel();
        Assert.True(Spin(obstacle) < 0);
        Host.Do("wait 3.5");
        Assert.True(Spin(obstacle) > 0);

        LevelManager.CompletedLevel = 3;
        Host.Start("game");
        obstacle = ActiveLevel();
        Host.Do("wait 1");
        Assert.True(obstacle.transform.position.y > 1.8f);
        Host.Do("wait 1");
        Assert.True(obstacle.transform.position.y < 0.2f);
    }

    [Fact]
    public void LevelAndSoundSettingSurviveARestart()
    {
        // No DeleteAll runs between the two starts, so level and sound come back from PlayerPrefs.
        Host.Start("game");
        Host.Do("click SoundOnOffBtn");
        FinishLevel();
        Host.Do("click NextLevelBtn");
        Host.Start("game");
        Assert.Equal("Level: 2", UI.mainLevelNumText.text);
        Assert.Equal(UI.SoundImage[0], UI.soundbtn.sprite);
    }

    [Fact]
    public void ModeSlidersShowTheirValueAndPlayStoresThem()
    {
        Host.Start("mode");
        // Slider values are cut to whole numbers for display and storage: 1.6 becomes theme 1 and
        // 41.5 becomes level 41.
        Host.Do("slider theme 1.6");
        Host.Do("slider level 41.5");
        var mode = Host.Find<ModeManager>();
        Assert.Equal("Theme: 1", mode.themeText.text);
        Assert.Equal("Level: 41", mode.lvlText.text);
        Host.Do("click PlayBtn");
        Assert.Equal((1, 41), (ModeManager.themeIndex, ModeManager.levelIndex));
        Assert.True(Logged("Scene: loads build index 1"));
    }

    [Fact]
    public void InterstitialNetworksTakeTurns()
    {
        Host.Start("ads");
        // Three clicks alternate the networks: Audience Network, then Unity Ads, then Audience
        // Network.
        for (int i = 0; i < 3; i++)
            Host.Do("click InterstitialAdsBtn");
        Assert.Equal(new[] { AudienceInterstitial, UnityInterstitial, AudienceInterstitial }, AdsShown);
    }

    [Fact]
    public void InterstitialFallsBackToTheOtherNetwork()
    {
        // There is no Host.Start here, so Unity Ads is not initialized. The second show falls back
        // to Audience Network, and only after Monetization.Initialize does the third go to Unity
        // Ads.
        Engine.Reset();
        var ads = new InterstitialAds(new GameObject("ads"));
        ads.ShowInterstitialAd();
        Engine.Frame(Host.FrameTime);
        ads.ShowInterstitialAd();
        Monetization.Initialize("game", false);
        ads.ShowInterstitialAd();
        Assert.Equal(new[] { AudienceInterstitial, AudienceInterstitial, UnityInterstitial }, AdsShown);
    }

    [Fact]
    public void RewardVideoIsReadyWhenEitherNetworkHasOne()
    {
        Engine.Reset();
        // With ads enabled, a new RewardVideoAds reports loaded even though Unity Ads was never
        // initialized, since either network is enough.
        AdsCoreData.IsAdsShow = true;
        Assert.True(new RewardVideoAds(new GameObject("ads")).IsRewardVideoLoaded());
    }

    [Fact]
    public void RewardVideoLogsThatItWasWatched()
    {
        Host.Start("ads");
        Host.Do("click RewardVidoAdsBtn");
        Assert.True(Logged("Video Complete Watch: True"));

        Host.Start("ads");
        // ClosedAtOnce closes the video before it finishes. The check finds only the False line,
        // which shows that the second Host.Start cleared the first run's log.
        AudienceNetwork.RewardedVideoAd.ClosedAtOnce = true;
        Host.Do("click RewardVidoAdsBtn");
        Assert.Equal(new[] { "Video Complete Watch: False" }, Debug.Messages.Where(m => m.StartsWith("Video")));
    }

    [Fact]
    public void RatePopupOnlyWhenTheDrawDividesByRatePriority()
    {
        Host.Start("ads");
        // Reseeding before the click makes it draw the same 0 to 9 value as draw. The popup
        // appears only when that value divides by 3, the default RatePriority: 6 shows it and 4
        // does not.
        for (int seed = 0; seed < 20; seed++)
        {
            Random.InitState(seed);
            var draw = Random.Range(0, 10);
            Random.InitState(seed);
            Debug.Messages.Clear();
            Host.Do("click RateBtn");
            var popup = Debug.Messages.Any(m => m.StartsWith("Java: com.rate.rateapp2.PopupManager.ShowRatePopup(Rate Us, #000000, If you enjoy")
                && m.EndsWith("Rate Now, #000000, No thanks, #686868, #000000, )"));
            Assert.Equal(draw % 3 == 0, popup);
        }
    }

    [Fact]
    public void MonetizationStartsOnceWithRemoteDefaults()
    {
        // Host.Start replaces these zeroed values with the remote defaults true, 3 and 3.
        AdsCoreData.IsAdsShow = false;
        AdsCoreData.AdsPriority = AdsCoreData.RatePriority = 0;
        Host.Start("game");
        Assert.Equal((true, 3, 3), (AdsCoreData.IsAdsShow, AdsCoreData.AdsPriority, AdsCoreData.RatePriority));
        Assert.True(MyMonetizationManager.IsInterstitialLoaded);
        Assert.True(MyMonetizationManager.IsRewardVideoLoaded);
        var manager = MyMonetizationManager.Instance;
        // A reload keeps the same manager, leaves one object that holds it and logs Unity Ads
        // initialization only once.
        Host.Do("click RetryBtn false");
        Host.Do("wait 0.02");
        Assert.Same(manager, MyMonetizationManager.Instance);
        Assert.Single(Engine.Objects, o => o.GetComponent<MyMonetizationManager>() != null);
        Assert.Single(Debug.Messages, m => m == "Unity Ads: initialized");
    }

    [Fact]
    public void AnalyticsFlushWhenTheManagerIsDestroyed()
    {
        Host.Start("ads");
        Assert.False(Logged("Analytics: events flushed"));
        // The flush line is logged during the Destroy call itself, because the check comes
        // straight after it.
        Object.Destroy(MyMonetizationManager.Instance.gameObject);
        Assert.True(Logged("Analytics: events flushed"));
    }

    [Fact]
    public void LeftShiftAddsAOneOffShakeEachPress()
    {
        Host.Start("shake");
        var shakes = CameraShaker.Instance.ShakeInstances;
        // The scene starts with its lasting shakes. Each LeftShift press adds one shake of
        // magnitude 2 and roughness 10 that is faded in at once, and both added shakes are gone
        // between 4.5 s and 5.1 s.
        var lasting = shakes.Count;
        Host.Do("key LeftShift");
        Host.Do("key LeftShift");
        Assert.Equal(lasting + 2, shakes.Count);
        Assert.All(shakes.Skip(lasting), s => Assert.Equal((2f, 10f), (s.Magnitude, s.Roughness)));
        Assert.Equal(1f, shakes.Last().NormalizedFadeTime);
        Host.Do("wait 4.5");
        Assert.Equal(lasting + 2, shakes.Count);
        Host.Do("wait 0.6");
        Assert.Equal(lasting, shakes.Count);
    }

    [Fact]
    public void DistanceShakeScalesWithThePlayersDistance()
    {
        Host.Start("shake");
        // Shake 0 reads 0 at the start position, 0.5 at distance 5 and 1 at the origin.
        var shake = CameraShaker.Instance.ShakeInstances[0];
        Assert.Equal(0f, shake.ScaleMagnitude);
        Host.Do("move 0 0 5");
        Assert.Equal(0.5f, shake.ScaleMagnitude, 3);
        Host.Do("move 0 0 0");
        Assert.Equal(1f, shake.ScaleMagnitude);
    }

    [Fact]
    public void TriggerShakeFadesInOnEnterAndOutOnExit()
    {
        Host.Start("shake");
        var camera = CameraShaker.Instance.transform;
        // Shake 1 stays still until enter, fades in over about one second and fades fully out
        // within 3.1 s after exit, which puts the camera back at rest; entering again fades it in
        // again.
        var shake = CameraShaker.Instance.ShakeInstances[1];
        var rest = camera.position;
        Host.Do("wait 0.5");
        Assert.Equal(rest, camera.position);
        Host.Do("enter");
        Host.Do("wait 0.5");
        Assert.InRange(shake.NormalizedFadeTime, 0.4f, 0.6f);
        Host.Do("wait 0.6");
        Assert.Equal(1f, shake.NormalizedFadeTime);
        Assert.NotEqual(rest, camera.position);
        Host.Do("exit");
        Host.Do("wait 3.1");
        Assert.Equal((0f, rest), (shake.NormalizedFadeTime, camera.position));
        Host.Do("enter");
        Host.Do("wait 1.1");
        Assert.Equal(1f, shake.NormalizedFadeTime);
    }

    [Fact]
    public void DispatcherRunsQueuedWorkInOrderOnItsNextUpdate()
    {
        Host.Start("game");
        var order = new List<string>();
        // Neither the action nor the coroutine runs while being enqueued; both run in enqueue
        // order on the dispatcher's next frame.
        UnityMainThreadDispatcher.Instance.Enqueue(() => order.Add("action"));
        UnityMainThreadDispatcher.Instance.Enqueue(Routine(order));
        Assert.Empty(order);
        Host.Do("wait 0.02");
        Assert.Equal(new[] { "action", "routine" }, order);
    }

    static IEnumerator Routine(List<string> order)
    {
        // The entry is added on the first step, before the yield, so it shows when the dispatcher
        // started the routine.
        order.Add("routine");
        yield return null;
    }
}
