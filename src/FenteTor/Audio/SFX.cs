/*
 * Plays sound effects through a pool of 2D AudioSources on one persistent GameObject, which is
 * created the first time Player is read (16 channels by default). Each play call asks
 * FirstEmptyChannel for a channel and returns that channel's index, which StopSFX, StopLooping and
 * TimeTillCurrentClipEnd later take. All channels share one CameraData that holds the world x of
 * the camera view's left and right edges. Update refreshes those edges every frame and pans each
 * channel that is attached to a Transform, based on where that Transform's x lies between the
 * edges.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


namespace FenteTor.Audio
{
    //* Simple support for 2D games.
    //* I need support for audio panning depending on camera view (whole S2D audio is of type 2D to achieve this).
    //* Also mute and prio features are crucial

    public class SFX : MonoBehaviour
    {
        #region Singleton
        /// <summary>
        /// Wraps one pooled AudioSource together with its priority flag and the Transform whose x
        /// position drives its pan.
        /// </summary>
        private class AudioChannel
        {
            private bool _clipHasPriority = false;
            private Transform _attachedToTransform;
            private CameraData _cameraData;

            public AudioChannel(AudioSource channel, CameraData cameraData)
            {
                Audio_Source    = channel;
                _cameraData     = cameraData;
                ClipHasPriority = false;
            }

            public AudioSource Audio_Source { get; private set; }


            /// <summary>
            /// Because the getter clears the flag, FirstEmptyChannel's second pass can reuse a
            /// channel whose priority clip has ended, and stopped channels need no explicit reset.
            /// </summary>
            public bool ClipHasPriority
            {
                get // automatically clears priority if audio is no longer playing
                {
                    if(!Audio_Source.isPlaying)
                    {
                        _clipHasPriority = false;
                    }

                    return _clipHasPriority;
                }
                set
                {
                    _clipHasPriority = value;
                }
            }


            public Transform AttachedToTransform
            {
                get => _attachedToTransform;
                // The setter pans at once, so the clip starts on the right side before Update
                // runs. Setting null recentres the channel.
                set
                {
                    _attachedToTransform = value;
                    AdjustPanning();
                }
            }

            /// <summary>
            /// Maps the source's x from the range LeftMostX..RightMostX onto -1..1 and scales the
            /// result by the strength. Example: with edges -8.89 and 8.89, a source at x 4.44 gives
            /// InverseLerp 0.75, which Lerp turns into 0.5; with strength 1.3 the pan is 0.65.
            /// InverseLerp clamps, so a source beyond an edge pans as if it stood on that edge.
            /// </summary>
            public float AdjustPanning()
            {
                // With no Transform or no camera the channel is centred and detached, and Update
                // skips it until a new Transform is set.
                if (_attachedToTransform == null || _cameraData == null || _cameraData.ListenerCamera == null)
                {
                    _attachedToTransform = null;
                    Audio_Source.panStereo = 0;
                    return 0;
                }


                Audio_Source.panStereo = Mathf.Lerp(-1, 1, Mathf.InverseLerp(_cameraData.LeftMostX, _cameraData.RightMostX, AttachedToTransform.position.x)) * _cameraData.PanningEffectStrenght;
                return Audio_Source.panStereo;                
            }

        }

        /// <summary>
        /// Caches the listener camera and the world x of its view edges. It recomputes them only
        /// after the camera has moved or its size has changed.
        /// </summary>
        private class CameraData
        {   
            private Transform _currentCameraTransform;
            private Vector3   _lastCameraPosition = Vector3.zero; // used to check if recalculate required
            private float     _lastCamerOrtoSize; // used to check if recalculate required

            public CameraData(float panningEffectStrenght)
            {                
                this.PanningEffectStrenght = panningEffectStrenght;
                CheckData();                
            }

            public Camera ListenerCamera { get; private set; }
            public float LeftMostX { get; private set; }
            public float RightMostX { get; private set; }
            public float PanningEffectStrenght { get; set; }


            /// <summary>
            /// The first call binds Camera.main. Later calls recompute only for an orthographic
            /// camera whose position differs from the one stored at the last recalculation, or
            /// whose orthographicSize differs from the stored size by more than 0.2.
            /// </summary>
            public void CheckData()
            {
                if (ListenerCamera == null) // no camera reserved yet
                {
                    ListenerCamera       = Camera.main;
                    _currentCameraTransform = ListenerCamera.transform;
                    // A perspective camera gets fixed edges at x -9 and 9, and these are never
                    // recomputed.
                    if (!ListenerCamera.orthographic)
                    {
                        if (Debug.isDebugBuild)
                        {
                            Debug.LogWarning("[SoundManager] The main camera is not orthographic. Audio panning will not work as expected");
                        }
                        LeftMostX  = -9f;
                        RightMostX = 9f;
                    }
                    else
                    {
                        RecalculateValues();
                    }

                }
                else if (ListenerCamera.orthographic && (_lastCameraPosition != _currentCameraTransform.position || Mathf.Abs(ListenerCamera.orthographicSize - _lastCamerOrtoSize) > 0.2f))
                {
                    RecalculateValues();
                }
            }

            private void RecalculateValues()
            {
                // Half the view width is orthographicSize times the aspect ratio. For example,
                // size 5 at 1920x1080 gives about 8.89, so a camera at x 2 has edges at -6.89 and
                // 10.89.
                RightMostX  = ListenerCamera.orthographicSize * Screen.width / Screen.height + _currentCameraTransform.position.x;
                LeftMostX   = ListenerCamera.orthographicSize * Screen.width / Screen.height * -1 + _currentCameraTransform.position.x;
                _lastCameraPosition = _currentCameraTransform.position;
            }


        }
        #endregion

        private static SFX _instance = null;

        /// <summary>
        /// Reading this property creates the player if needed, so no SFX object has to be placed in
        /// a scene beforehand.
        /// </summary>
        public static SFX Player
        {
            get
            {
                if(_instance == null)
                {
                    SpawnSoundManager();
                }
                return _instance;
            }
        }


        private static void SpawnSoundManager(int noOfSFXChannels = 16)
        {
            var soundManagerObject = new GameObject("SFX-Player");
            SFX soundManager = soundManagerObject.AddComponent<SFX>();
            soundManager.SpawnAudioComponents(noOfSFXChannels);
            // The instance is stored only after its channels exist, so Player never hands out an
            // object without channels.
            _instance = soundManager;
        }


        private List<AudioChannel> _channels;
        private CameraData _cameraData;

        private void SpawnAudioComponents(int noOfSFXChannels)
        {         
            // CameraData receives the current strength (1.3 unless it was changed) before the
            // channels are built, because each channel keeps a reference to it.
            _cameraData = new CameraData(PanningEffectStrenght);
            _cameraData.CheckData();

            var myGameObject = this.gameObject;
            _channels        = new List<AudioChannel>(noOfSFXChannels);
            for(int i = 0; i < noOfSFXChannels; i++)
            {
                var audioSource               = myGameObject.AddComponent<AudioSource>();
                    // A spatialBlend of 0 makes each source fully 2D, so panStereo alone places
                    // the sound.
                    audioSource.spatialBlend  = 0.0f;
                    audioSource.playOnAwake   = false;
                    audioSource.loop          = false;
                    audioSource.reverbZoneMix = 0f;
                _channels.Add(new AudioChannel(audioSource, _cameraData));
            }

            DontDestroyOnLoad(myGameObject);
        }




        #region Effect set info
        /// <summary>
        /// The base volume is multiplied into each clip's volume when the clip starts. Changing it
        /// does not affect clips that are already playing.
        /// </summary>
        private float _volume                  = 1f;
        private float _panningEffectStrenght   = 1.3f;
        #endregion Effect set info

        #region Public field access
        public float Volume
        {
            get => _volume;
            set => _volume = value;


        }


        /// <summary>
        /// Muting is judged from Volume only: 0.04 counts as muted, 0.05 does not.
        /// </summary>
        public bool IsMute => _volume < 0.05f;



        public float PanningEffectStrenght
        {
            get => _panningEffectStrenght;
            set
            {
                // Values are clamped to 0..2 (for example, 3 becomes 2) and copied into the shared
                // CameraData. Below 0.02, Update stops repanning.
                _panningEffectStrenght           = Mathf.Clamp(value, 0, 2.0f);
                _cameraData.PanningEffectStrenght = _panningEffectStrenght;
            }
        }


        #endregion Public field access
        public int PlaySingleSFX(AudioClip clip, Transform sourceTransform, bool hasPriority = false, float volumeMultiplier = 1f, float delay = 0f)
        {
            // Returns -1 when every channel is busy with a priority clip and this clip has none.
            // The caller's delay adds to FirstEmptyChannel's stagger: with two channels ahead
            // playing this clip and a delay of 0.1, playback starts after 0.16 s.
            float delayForClip = 0f;
            var channel = FirstEmptyChannel(clip, hasPriority, out delayForClip);
            if(channel == null)
            {
                return -1;
            }
            delayForClip += delay;
            channel.ClipHasPriority = hasPriority;
            channel.AttachedToTransform = sourceTransform;

            // configure settings
            channel.Audio_Source.volume      = Volume * volumeMultiplier;
            // Pitch and loop are reset because the pooled source may still carry settings from an
            // earlier pitched or looping clip.
            channel.Audio_Source.pitch       = 1;
            channel.Audio_Source.loop        = false;
            channel.Audio_Source.clip        = clip;            
            channel.Audio_Source.PlayDelayed(delayForClip);
            return _channels.IndexOf(channel);
        }

        public int PlaySingleSFX(AudioClip clip, Transform sourceTransform, float volumeMultiplier)
        {
            return this.PlaySingleSFX(clip, sourceTransform, false, volumeMultiplier);
        }

        public int PlayPitchedSFX(AudioClip clip, Transform sourceTransform, float pitch, bool hasPriority = false, float volumeMultiplier = 1f, float delay = 0f)
        {
            float delayForClip = 0f;
            var channel = FirstEmptyChannel(clip, hasPriority, out delayForClip);
            if(channel == null)
            {
                return -1;
            }
            delayForClip += delay;
            channel.ClipHasPriority = hasPriority;
            channel.AttachedToTransform = sourceTransform;

            // configure settings
            channel.Audio_Source.volume      = Volume * volumeMultiplier;
            channel.Audio_Source.pitch       = pitch;
            channel.Audio_Source.loop        = false;
            channel.Audio_Source.clip        = clip;
            channel.Audio_Source.PlayDelayed(delayForClip);
            return _channels.IndexOf(channel);
        }

        public int PlayPitchedSFX(AudioClip clip, Transform sourceTransform, float pitch, float volumeMultiplier)
        {
            return this.PlayPitchedSFX(clip, sourceTransform, pitch, false, volumeMultiplier);
        }

        // default 0.9 - 1.1 
        public int PlayRandomizedSFX(AudioClip clip, Transform sourceTransform, bool hasPriority = false, float volumeMultiplier = 1f, float delay = 0f, float lowPitchRange = 0.9f, float highPitchRange = 1.1f)
        {
            // Random.Range on floats includes both ends, so with the defaults the pitch falls
            // anywhere from 0.9 to 1.1.
            float pitchForClip = Random.Range(lowPitchRange, highPitchRange);
            return this.PlayPitchedSFX(clip, sourceTransform, pitchForClip, hasPriority, volumeMultiplier, delay);
        }
        
        public int PlayRandomizedSFX(AudioClip clip, Transform sourceTransform,  float volumeMultiplier)
        {
            float pitchForClip = Random.Range(0.9f, 1.1f);
            return this.PlayPitchedSFX(clip, sourceTransform, pitchForClip, false, volumeMultiplier);
        }

        /// <summary>
        /// Stops all channels, configs new clip at first channel and plays it
        /// </summary>
        public int BreakOtherSoundsAndPlay(AudioClip priorityClip, Transform sourceTransform, float volumeMultiplier = 1f, float pitch = 1)
        {
            // Stopping every channel frees channel 0, so the clip starts at once without
            // FirstEmptyChannel's stagger or priority checks.
            for(int i = 0; i < _channels.Count; i++)
            {
                _channels[i].Audio_Source.Stop();
            }

            _channels[0].ClipHasPriority = true;
            _channels[0].AttachedToTransform = sourceTransform;
            // configure settings
            _channels[0].Audio_Source.clip   = priorityClip;
            _channels[0].Audio_Source.loop   = false;
            _channels[0].Audio_Source.volume = Volume * volumeMultiplier;
            _channels[0].Audio_Source.pitch  = pitch;
            _channels[0].Audio_Source.Play();
            return 0;
        }



        // Returns channelIndex the clip was played at
        public int PlaySFXLoop(AudioClip clip, Transform sourceTransform, bool hasPriority = false, float volumeMultiplier = 1f, float delay = 0f)
        {

            float delayForClip = 0f;
            var channel = FirstEmptyChannel(clip, hasPriority, out delayForClip);
            if(channel == null)
            {
                return -1;
            }
            delayForClip += delay; // shifting the clip f seconds
            channel.ClipHasPriority = hasPriority;
            channel.AttachedToTransform = sourceTransform;

            // configure settings
            channel.Audio_Source.volume      = Volume * volumeMultiplier;
            channel.Audio_Source.pitch       = 1;
            // A looping clip holds its channel until StopLooping or StopSFX is called with the
            // returned index. Without priority, it can still be taken over once no channel is
            // idle.
            channel.Audio_Source.loop        = true;
            channel.Audio_Source.clip        = clip;
            channel.Audio_Source.PlayDelayed(delayForClip);
            return _channels.IndexOf(channel);
        }

        public void StopLooping(int channelIndex)
        {
            // Only the loop flag is cleared, so the clip finishes its current pass and then stops.
            // Indices outside 0..Count-1 are logged in debug builds and ignored.
            if(channelIndex < 0 || channelIndex >= _channels.Count)
            {
                if(Debug.isDebugBuild) {Debug.LogWarning("Wrong channel index: " + channelIndex + ". Should be value between 0 and " + (_channels.Count - 1));}
                return;
            }
            
            _channels[channelIndex].Audio_Source.loop = false;
        }


        public void StopSFX(int channelIndex, bool fadeGently = false, float fadeOutTime = 0.5f)
        {
            if(channelIndex < 0 || channelIndex >= _channels.Count)
            {
                if(Debug.isDebugBuild) Debug.LogWarning("Wrong channel index: " + channelIndex + ". Should be value between 0 and " + (_channels.Count - 1));
                return;
            }

            // A hard stop also clears loop. A gentle stop hands the channel to
            // CoR_FadeChannelDown.
            if(!fadeGently)
            {
                _channels[channelIndex].Audio_Source.Stop();
                _channels[channelIndex].Audio_Source.loop = false;
            }
            else
            {
                StartCoroutine(CoR_FadeChannelDown(channelIndex, fadeOutTime));
            }
        }

        private IEnumerator CoR_FadeChannelDown(int channelIndex, float fadeOutTime)
        {
            // Volume falls by 1 / fadeOutTime per real second, regardless of the starting volume.
            // For example, with 0.5 s a volume of 1 fades in about 0.5 s and a volume of 0.5 in
            // about 0.25 s. unscaledDeltaTime keeps the fade going while the game is paused with
            // timeScale 0. The fade ends as soon as the channel is given another clip.
            AudioClip fadedClip = _channels[channelIndex].Audio_Source.clip;
            while(_channels[channelIndex].Audio_Source.volume > 0.05)
            {
                _channels[channelIndex].Audio_Source.volume -= (1 / fadeOutTime) * Time.unscaledDeltaTime;
                yield return null;
                if(_channels[channelIndex].Audio_Source.clip != fadedClip) yield break;
            }

            // The source keeps its lowered volume until the next play call sets the volume again.
            _channels[channelIndex].Audio_Source.Stop();
            _channels[channelIndex].Audio_Source.loop = false;
            yield break;
        }

        // Stops all no matter if are looping or playing current clip or have priority or not
        public void StopAllSFX(bool fadeGently = false, float fadeOutTime = 0.5f)
        {
            // A hard stop leaves loop flags as they are. Every play method sets loop again before
            // it plays.
            if(!fadeGently)
            {
                for(int i = 0; i < _channels.Count; i++)
                {
                    _channels[i].Audio_Source.Stop();
                }
            }
            else
            {
                for(int i = 0; i < _channels.Count; i++)
                {
                    if(_channels[i].Audio_Source.isPlaying)
                    {
                        StartCoroutine(CoR_FadeChannelDown(i, fadeOutTime));
                    }
                }
            }
        }

        public float TimeTillCurrentClipEnd(int channelIndex)
        {
            if(channelIndex < 0 || channelIndex >= _channels.Count)
            {
                if(Debug.isDebugBuild) Debug.LogWarning("Wrong channel index: " + channelIndex + ". Should be value between 0 and " + (_channels.Count - 1));
                return 0f;
            }
            // The result is in clip seconds, not real seconds: at pitch 2 the remainder plays out
            // in half as many real seconds.
            if(_channels[channelIndex].Audio_Source.clip == null || !_channels[channelIndex].Audio_Source.isPlaying)
            { 
                if(Debug.isDebugBuild) Debug.LogWarning("This channel (" + channelIndex + ") is not playing any clip");
                return 0f;
            }
            return _channels[channelIndex].Audio_Source.clip.length - _channels[channelIndex].Audio_Source.time;
        }


        // First channel that has no priority set: looping clips are overwriten by non looping clips with higher prio
        private AudioChannel FirstEmptyChannel(AudioClip clipToPlay, bool newHasPrioryty, out float delayForClip)
        {
            delayForClip = 0f;
            // The first pass returns the first idle channel and adds 0.03 s for each channel
            // before it that is playing the same clip. For example, if channels 0 and 1 play the
            // clip and channel 2 is idle, the delay is 0.06 s.
            for (int i = 0; i < _channels.Count; i ++)
            {   
                if(_channels[i].Audio_Source.isPlaying && _channels[i].Audio_Source.clip == clipToPlay)
                {
                    delayForClip += 0.03f;
                }
                else if(!_channels[i].Audio_Source.isPlaying)
                {
                    return _channels[i];
                }

            }

            // The second pass is reached only when every channel is playing. It takes the first
            // channel without priority and keeps the delay built up above, which reaches 0.48 s
            // when all 16 channels play this clip.
            for (int i = 0; i < _channels.Count; i ++)
            {   
                if(!_channels[i].ClipHasPriority)
                {
                    return _channels[i];
                }
            }

            // When every channel holds a priority clip, a new priority clip replaces the last
            // channel. A clip without priority is dropped.
            if(newHasPrioryty)
            {
                return _channels[_channels.Count - 1];
            }
            if(Debug.isDebugBuild) Debug.LogWarning("[SoundManager] To many clips are playing. Clip will not be played: " + clipToPlay.name);
            return null;
        }




        void Update()
        {
            if(PanningEffectStrenght < 0.02f) return; //! optimalization for mobile units so it wont try to calculate panning if not needed

            // The camera edges are refreshed first so that each channel below pans against the
            // current view.
            _cameraData.CheckData();

            // iterating over effect sources preset in this script
            foreach(var channel in _channels)
            {
                if(channel.AttachedToTransform != null)
                {
                    channel.AdjustPanning();
                }
            }
        }
    }
}
