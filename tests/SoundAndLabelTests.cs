/*
 * Covers the audio players and the text helpers by stepping the host clock and reading the state
 * the components leave behind. The audio players are the menu ticks, SFX, Music and SoundManager;
 * the text helpers are the decipher reveal, the localized labels, the screen-safe canvas insets
 * and the shared auto-size groups. Most tests open the intro first, because the sound managers
 * live there. Playing picks out one sound among a holder's several sources by its clip.
 */
using System.Linq;
using FenteTor.Audio;
using FenteTor.UI;
using I2.Loc;
using StandIn;
using TMPro;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;

// J23b sound and music, J31 labels and screen adaptation.
public class SoundAndLabelTests
{
    public SoundAndLabelTests()
    {
        Host.Reset();
        GameScenes.Register();
    }

    /// <summary>
    /// Returns null when no source on the holder is playing that clip, so a caller reading .volume
    /// on the result is also asserting that the clip plays.
    /// </summary>
    static AudioSource Playing(GameObject holder, AudioClip clip)
    {
        return holder.GetComponents<AudioSource>().FirstOrDefault(s => s.isPlaying && s.clip == clip);
    }

    // The menu music plays from the intro on; a button's sound fades as its scene changes; the loading scene
    // fades the menu music and the manual starts its own while the menu ticks fade out.
    [Fact]
    public void SoundEffectAndMusicStartFadeAndStopAsTheScenesAsk()
    {
        PlayerSteps.AfterIntro("01a_Start");
        MenuBackgroundTicks ticks = MenuBackgroundTicks.Instance;
        // The menu music begins between 3.5 and 4.5 seconds after the start scene opens, not at
        // once.
        Host.Run(3.5f);
        Assert.False(ticks.musicAudioSource.isPlaying);
        Host.Run(1f);
        Assert.True(ticks.musicAudioSource.isPlaying);

        GameObject credits = Object.FindObjectOfType<MainMenuScene>().transform.Find("CreditsButton").gameObject;
        AudioClip click = Host.Get<AudioClip>(credits.GetComponent<S2D_SceneChangeButton>(), "_triggerSound");
        Host.Tap(credits);
        // The click starts at full volume on one of the SFX player's sources.
        AudioSource sfx = Playing(SFX.Player.gameObject, click);
        Assert.Equal(1f, sfx.volume);
        Host.Run(0.3f);
        Assert.Equal(GameScenes.Credits, Host.ActiveScene);
        // 0.3 seconds on, the scene has changed and the click is partway through its fade; by 1.3
        // seconds it has stopped.
        Assert.InRange(sfx.volume, 0.1f, 0.9f);
        Host.Run(1f);
        Assert.False(sfx.isPlaying);

        Host.Tap(Host.Get<S2D_Button>(Object.FindObjectOfType<CreditsScene>(), "_backButton").gameObject);
        Host.Run(0.3f);
        Host.Tap(Host.Get<S2D_Button>(Object.FindObjectOfType<MainMenuScene>(), "_playAsExpertButton").gameObject);
        Host.Run(1f);
        Assert.Equal("01h_LoadingScene", Host.ActiveScene);
        // In the loading scene the menu music is already partly faded, between 0.6 and 0.95.
        Assert.InRange(ticks.musicAudioSource.volume, 0.6f, 0.95f);
        Host.Run(3f);
        Assert.Equal("02d_ExpertManual", Host.ActiveScene);
        AudioClip manualMusic = Host.Get<S2D_AudioClip>(Object.FindObjectOfType<SceneMusicStarter>(), "_musicToPlay").Clip;
        // The manual's own music starts at 0.25, compared to three decimals.
        Assert.Equal(0.25f, Playing(Music.Player.gameObject, manualMusic).volume, 3);
        Host.Run(12f);
        // Unity's overloaded == makes a destroyed object equal null, so this checks that the ticks
        // object was destroyed; Assert.Null would not see that.
        Assert.True(ticks == null);
        Assert.NotNull(Playing(Music.Player.gameObject, manualMusic));
    }

    [Fact]
    public void SoundManagerReadsTheMusicVolumeKeepsATrackPlayingAndSpreadsEffectsOverChannels()
    {
        // The saved music volume scales what PlayMusic is given: 1.6 × 0.5 = 0.8, as checked
        // below.
        PersistentData.SetFloat("music_volume", 0.5f);
        AudioClip tick = Host.Clip("tick", 1f), minute = Host.Clip("minute", 10f), other = Host.Clip("other", 10f), win = Host.Clip("win", 3f);
        Host.Start(GameScenes.Intro);
        Host.Step();
        SoundManager manager = SoundManager.Instance;

        manager.PlayMusic(minute, 1.6f, false);
        // A call with false leaves the current track playing; only the call with true swaps it.
        manager.PlayMusic(other, 1f, false);
        Assert.Same(minute, manager.musicSource.clip);
        Assert.Equal(0.8f, manager.musicSource.volume, 3);
        manager.PlayMusic(other, 1f, true);
        Assert.Same(other, manager.musicSource.clip);

        // The first tick goes to channel 1 at volume 0.2 and plays a frame later. The same clip
        // asked for again lands on channel 2 and starts only after three more frames.
        manager.PlaySingle(tick, true, 0.2f);
        manager.PlaySingle(tick, true);
        Assert.Same(tick, manager.sfxChannels[1].clip);
        Assert.Equal(0.2f, manager.sfxChannels[1].volume, 3);
        Host.Step();
        Assert.True(manager.sfxChannels[1].isPlaying);
        Assert.False(manager.sfxChannels[2].isPlaying);
        Host.Step(3);
        Assert.True(manager.sfxChannels[2].isPlaying);

        // For two seconds every other channel is muted; an effect asked for meanwhile still starts
        // on channel 2, and after 2.1 seconds channel 1 is unmuted.
        manager.BlockAllChannelsAndPlayOnlyMe(win, 2f);
        manager.PlayRandomizedSfx(tick, 0.8f, 1.2f);
        Assert.True(manager.sfxChannels[1].mute);
        Assert.True(manager.sfxChannels[2].isPlaying);
        Host.Run(2.1f);
        Assert.False(manager.sfxChannels[1].mute);
    }

    // A change of track keeps its silence; a second fade down gives way to the fade back up; a channel
    // fading out and then given another clip plays that clip on.
    [Fact]
    public void MusicKeepsItsSilenceAndFadesBackUpAndAFadedChannelPlaysItsNextClip()
    {
        Host.Start(GameScenes.Intro);
        Host.Step();
        Music music = Music.Player;
        AudioSource source = music.GetComponent<AudioSource>();
        music.PlayMusic(new S2D_AudioClip(Host.Clip("first", 60f)));
        float full = source.volume;
        // With these options the source is stopped one second in and playing the second track a
        // second later.
        music.PlayMusic(new S2D_AudioClip(Host.Clip("second", 60f)), new MusicFadingOptions(0.5f, 1f, 0f));
        Host.Run(1f);
        Assert.False(source.isPlaying);
        Host.Run(1f);
        Assert.True(source.isPlaying);

        music.TemporarilyFadeMusicDown(0.3f, 1f);
        Host.Run(0.2f);
        // The second fade-down, sent 0.2 seconds into the first, is overtaken by the fade back up,
        // which ends at the first track's starting volume.
        music.TemporarilyFadeMusicDown(0.1f, 1f);
        music.FadeMusicBackUp(0.5f);
        Host.Run(0.6f);
        Assert.Equal(full, source.volume, 3);

        AudioClip alarm = Host.Clip("alarm", 10f), tick = Host.Clip("tick", 10f);
        // The channel index returned here is reused: a faded stop followed by a hard stop frees
        // the channel. The next clip then plays on it at full volume, with no fade left over from
        // the stop.
        int channel = SFX.Player.PlaySingleSFX(alarm, null);
        SFX.Player.StopSFX(channel, true, 1f);
        Host.Run(0.3f);
        SFX.Player.StopSFX(channel);
        Assert.Equal(channel, SFX.Player.PlaySingleSFX(tick, null));
        Host.Run(1f);
        AudioSource channelSource = SFX.Player.GetComponents<AudioSource>()[channel];
        Assert.True(channelSource.isPlaying);
        Assert.Equal(1f, channelSource.volume);
    }

    // The language picked in the settings shows in the next scene's labels: the loading text deciphers into it.
    [Fact]
    public void ALabelShowsItsTermInThePickedLanguageAndTheDecipherRevealEndsWithIt()
    {
        PlayerSteps.AfterIntro("01b_Settings");
        // One more frame before tapping; the right arrow picks the next language, which the
        // asserts below show is French.
        Host.Step();
        Host.Tap(Host.Get<S2D_Button>(Object.FindObjectOfType<LanguagePicker>(), "_rightArrow").gameObject);
        Host.Run(0.3f);
        Host.Tap(Host.Get<S2D_Button>(Object.FindObjectOfType<SettingsScene>(), "_backButton").gameObject);
        Host.Run(0.3f);
        Host.Tap(Host.Get<S2D_Button>(Object.FindObjectOfType<MainMenuScene>(), "_playAsExpertButton").gameObject);
        Host.Run(0.3f);
        Assert.Equal("01h_LoadingScene", Host.ActiveScene);
        TextMeshProUGUI label = Object.FindObjectOfType<MenuElementDecipher>().GetComponentInChildren<TextMeshProUGUI>();

        Host.Run(0.5f);
        // Halfway through, the label already has the final length but not the final letters, and
        // the scene has not yet moved on.
        Assert.Equal("Chargement".Length, label.text.Length);
        Assert.NotEqual("Chargement", label.text);
        Assert.Equal("01h_LoadingScene", Host.ActiveScene);
        Host.Run(1.2f);

        Assert.Equal("Chargement", label.text);
        // The reveal ends with the outline softness back at 0, the manual loaded and no errors
        // logged.
        Assert.Equal(0f, label.fontMaterial.GetFloat(ShaderUtilities.ID_OutlineSoftness));
        Assert.Equal("02d_ExpertManual", Host.ActiveScene);
        Assert.Empty(Host.Errors);
    }

    // A text wholly inside a style tag scrambles only its letters, whatever the label held before.
    [Fact]
    public void ADecipherRevealOfATaggedTextScramblesOnlyItsLetters()
    {
        Host.RegisterScene("label", 0, new[] { typeof(MenuElementDecipher) }, () =>
            Host.Set(Object.FindObjectOfType<MenuElementDecipher>(), "mode", TranslateMode.WaitForCall));
        Host.Start("label");
        MenuElementDecipher decipher = Object.FindObjectOfType<MenuElementDecipher>();
        TextMeshProUGUI label = decipher.GetComponentInChildren<TextMeshProUGUI>();
        label.text = "Continue game";
        decipher.ApplyCustomText("<b>Go</b>");
        // On every one of 90 frames the tags stay whole and only two letters change; nothing of
        // the earlier "Continue game" shows.
        for (int frame = 0; frame < 90; frame++)
        {
            Assert.Matches("^<b>[a-zA-Z]{2}</b>$", label.text);
            Host.Step();
        }
        Assert.Equal("<b>Go</b>", label.text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void ScreenAdaptersFollowTheResolutionAndAutoSizedTextsShareTheSmallestSize()
    {
        Host.SetScreen(2436, 1125);
        Host.RegisterScene("screen", 0, new[] { typeof(iPhoneX_CanvasScaler), typeof(VigneteScaler) }, () =>
        {
            foreach (float size in new[] { 30f, 24.6f })
            {
                TextMeshProUGUI text = new GameObject("Text", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
                text.fontSize = size;
                text.gameObject.AddComponent<TMProAutoSizeElement>();
            }
        });
        Host.Start("screen");
        RectTransform canvas = (RectTransform)Object.FindObjectOfType<iPhoneX_CanvasScaler>().transform;
        RectTransform vignette = (RectTransform)Object.FindObjectOfType<VigneteScaler>().transform;
        // At 2436×1125 the canvas is inset 124 on each side; at 1920×1080 the inset is zero.
        Assert.Equal(new Vector2(124f, 0f), canvas.offsetMin);
        Assert.Equal(new Vector2(-124f, 0f), canvas.offsetMax);
        Assert.Equal(2436f, vignette.sizeDelta.x);
        // Texts of 30 and 24.6 share one group, and both get fontSizeMax 24, at or below the
        // smaller size.
        Assert.All(Object.FindObjectsOfType<TextMeshProUGUI>(), t => Assert.Equal(24f, t.fontSizeMax));

        Host.SetScreen(1920, 1080);
        // The 2.1-second run gives the adapters time to notice the new resolution; they do not
        // change in the same frame.
        Host.Run(2.1f);
        Assert.Equal(Vector2.zero, canvas.offsetMin);
        Assert.Equal(1920f, vignette.sizeDelta.x);

        // Switched off while the screen changes, the canvas takes the new insets when switched on again.
        canvas.gameObject.SetActive(false);
        Host.SetScreen(2436, 1125);
        Host.Run(2.1f);
        canvas.gameObject.SetActive(true);
        Assert.Equal(new Vector2(124f, 0f), canvas.offsetMin);

        // A text moved to another group and then destroyed leaves its old group, which still resizes.
        TMProAutoSizeElement moved = Object.FindObjectOfType<TMProAutoSizeElement>();
        moved.fontAutoSizeGroup = "2";
        Object.Destroy(moved.gameObject);
        Host.Step();
        TextMeshProUGUI late = new GameObject("Late", typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
        late.fontSize = 20f;
        late.gameObject.AddComponent<TMProAutoSizeElement>();
        // Only the default group's remaining text and the new 20-point one are left, and both now
        // share 20.
        Assert.All(Object.FindObjectsOfType<TextMeshProUGUI>(), t => Assert.Equal(20f, t.fontSizeMax));
    }
}
