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
    }

    static AudioSource Playing(GameObject holder, AudioClip clip)
    {
        return holder.GetComponents<AudioSource>().FirstOrDefault(s => s.isPlaying && s.clip == clip);
    }

    [Fact]
    public void SoundEffectAndMusicStartFadeAndStopAsTheScenesAsk()
    {
        AudioClip menuMusic = Host.Clip("menu", 60f), gameMusic = Host.Clip("game", 60f), click = Host.Clip("click", 1f);
        S2D_SceneChangeButton play = null;
        MenuBackgroundTicks ticks = null;
        Host.RegisterScene("menu", 0, new[] { typeof(MenuBackgroundTicks), typeof(SceneMusicStarter) }, () =>
        {
            Camera.main.gameObject.AddComponent<S2D_Raycaster>();
            ticks = Object.FindObjectOfType<MenuBackgroundTicks>();
            Host.Set(ticks, "_playMusicOnStart", true);
            ticks.musicAudioSource.clip = Host.Clip("ticks", 60f);
            SceneMusicStarter starter = Object.FindObjectOfType<SceneMusicStarter>();
            Host.Set(starter, "_musicToPlay", new S2D_AudioClip(menuMusic));
            Host.Set(starter, "_delay", 0.5f);
            play = new GameObject("Play", typeof(BoxCollider2D), typeof(S2D_SceneChangeButton)).GetComponent<S2D_SceneChangeButton>();
            Host.Set(play, "_triggerSound", click);
            Host.Set(play, "_sceneToLoadName", "loading");
        });
        Host.RegisterScene("loading", 1, new[] { typeof(LoadingScene), typeof(SceneMusicStarter) },
            () => Host.Set(Object.FindObjectOfType<SceneMusicStarter>(), "_musicToPlay", new S2D_AudioClip(gameMusic)));
        Host.Start("menu");

        Host.Run(0.4f);
        Assert.Null(Playing(Music.Player.gameObject, menuMusic));
        Host.Run(0.2f);
        Assert.Equal(0.25f, Playing(Music.Player.gameObject, menuMusic).volume, 3);
        Host.Run(4f);
        Assert.True(ticks.musicAudioSource.isPlaying);

        Host.Tap(play.gameObject);
        AudioSource sfx = Playing(SFX.Player.gameObject, click);
        Assert.Equal(1f, sfx.volume);
        Host.Run(0.3f);
        Assert.Equal("loading", Host.ActiveScene);
        Assert.InRange(sfx.volume, 0.1f, 0.9f);
        Host.Run(1f);
        Assert.False(sfx.isPlaying);

        Assert.InRange(Playing(Music.Player.gameObject, menuMusic).volume, 0.05f, 0.2f);
        Assert.InRange(ticks.musicAudioSource.volume, 0.6f, 0.8f);
        Host.Run(2f);
        Assert.Equal(0.25f, Playing(Music.Player.gameObject, gameMusic).volume, 3);
        Assert.Null(Playing(Music.Player.gameObject, menuMusic));
        Host.Run(3f);
        Assert.False(ticks.musicAudioSource.isPlaying);
    }

    [Fact]
    public void SoundManagerReadsTheMusicVolumeKeepsATrackPlayingAndSpreadsEffectsOverChannels()
    {
        PersistentData.SetFloat("music_volume", 0.5f);
        AudioClip tick = Host.Clip("tick", 1f), minute = Host.Clip("minute", 10f), other = Host.Clip("other", 10f), win = Host.Clip("win", 3f);
        Host.RegisterScene("game", 0, new[] { typeof(SoundManager) }, () =>
        {
            SoundManager sound = Object.FindObjectOfType<SoundManager>();
            sound.sfxChannels = new[] { sound.gameObject.AddComponent<AudioSource>(), sound.gameObject.AddComponent<AudioSource>(), sound.gameObject.AddComponent<AudioSource>() };
        });
        Host.Start("game");
        Host.Step();
        SoundManager manager = SoundManager.Instance;

        manager.PlayMusic(minute, 1.6f, false);
        manager.PlayMusic(other, 1f, false);
        Assert.Same(minute, manager.musicSource.clip);
        Assert.Equal(0.8f, manager.musicSource.volume, 3);
        manager.PlayMusic(other, 1f, true);
        Assert.Same(other, manager.musicSource.clip);

        manager.PlaySingle(tick, true, 0.2f);
        manager.PlaySingle(tick, true);
        Assert.Same(tick, manager.sfxChannels[1].clip);
        Assert.Equal(0.2f, manager.sfxChannels[1].volume, 3);
        Host.Step();
        Assert.True(manager.sfxChannels[1].isPlaying);
        Assert.False(manager.sfxChannels[2].isPlaying);
        Host.Step(3);
        Assert.True(manager.sfxChannels[2].isPlaying);

        manager.BlockAllChannelsAndPlayOnlyMe(win, 2f);
        manager.PlayRandomizedSfx(tick, 0.8f, 1.2f);
        Assert.True(manager.sfxChannels[1].mute);
        Assert.True(manager.sfxChannels[2].isPlaying);
        Host.Run(2.1f);
        Assert.False(manager.sfxChannels[1].mute);
    }

    static TextMeshProUGUI StartLabelScene<T>(string term) where T : LabelTranslator
    {
        Host.RegisterScene("label", 0, new[] { typeof(T) }, () => Object.FindObjectOfType<T>()._I2Term = term);
        Host.Start("label");
        return Object.FindObjectOfType<T>().GetComponentInChildren<TextMeshProUGUI>();
    }

    [Fact]
    public void ALabelShowsItsTermInTheCurrentLanguageAndTheNextSceneShowsTheNewLanguage()
    {
        TextMeshProUGUI label = StartLabelScene<LabelTranslator>("Settings/NativeLanguageName");
        Host.Step();
        Assert.Equal("English", label.text);

        LocalizationManager.CurrentLanguage = "French";
        LevelManager.Instance.LoadLevel("label");
        Host.Step(2);

        Assert.Equal("Français", Object.FindObjectOfType<LabelTranslator>().GetComponentInChildren<TextMeshProUGUI>().text);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheDecipherRevealEndsWithTheFinalTextAndItsMessage()
    {
        Host.RegisterScene("next", 1, new System.Type[0]);
        AppState.Instance.sceneToLoad = "next";
        Host.RegisterScene("loading", 0, new[] { typeof(LoadingScene) }, () =>
        {
            GameObject title = Object.FindObjectOfType<LoadingScene>().gameObject;
            title.AddComponent<MenuElementDecipher>()._I2Term = "Settings/NativeLanguageName";
            Host.Child(title, "Label", typeof(TextMeshProUGUI));
        });
        Host.Start("loading");
        TextMeshProUGUI label = Object.FindObjectOfType<MenuElementDecipher>().GetComponentInChildren<TextMeshProUGUI>();

        Host.Run(0.5f);
        Assert.Equal(7, label.text.Length);
        Assert.NotEqual("English", label.text);
        Assert.Equal("loading", Host.ActiveScene);
        Host.Run(1.2f);

        Assert.Equal("English", label.text);
        Assert.Equal(0f, label.fontMaterial.GetFloat(ShaderUtilities.ID_OutlineSoftness));
        Assert.Equal("next", Host.ActiveScene);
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
        Assert.Equal(new Vector2(124f, 0f), canvas.offsetMin);
        Assert.Equal(new Vector2(-124f, 0f), canvas.offsetMax);
        Assert.Equal(2436f, vignette.sizeDelta.x);
        Assert.All(Object.FindObjectsOfType<TextMeshProUGUI>(), t => Assert.Equal(24f, t.fontSizeMax));

        Host.SetScreen(1920, 1080);
        Host.Run(2.1f);
        Assert.Equal(Vector2.zero, canvas.offsetMin);
        Assert.Equal(1920f, vignette.sizeDelta.x);
    }
}
