using System.Collections;
using UnityEngine;

namespace FenteTor.Audio
{
    /// <summary>
    /// This class is a wrapper around Unity Standard AudioSource that allows for seamless fading between different clips. 
    /// </summary>
    public class Music : MonoBehaviour
    {
        /// <summary>
        /// Singleton instance.
        /// </summary>
        private static Music _instance;

        /// <summary>
        /// Reference to Unity Standard AudioSource.
        /// </summary>
        AudioSource _mainMusicSource;

		[SerializeField, ReadOnly()]
		bool _isTempFadedDown = false;

        [SerializeField, ReadOnly()]
        float _maxMusicVolume = 0.25f;

        [SerializeField, Range(0f, 1f)]
        float _userDefinedVolume = 1f;

        [SerializeField]
        bool _isLooping = true;


		S2D_AudioClip _currentClip;
		float _tempVolumeMultiplier = 1f;

		
		IEnumerator _tempDownFader = null;
		IEnumerator _tempUpFader = null;
		IEnumerator _musicBlender = null;

		S2D_AudioClip _currentTargetClip;







		/// <summary>
		/// Gets the Music Player
		/// </summary>
		/// <value>The Music Player.</value>
		public static Music Player
		{
			get
			{
				if (_instance == null)
				{
					SpawnMusicPlayer();
				}

				return _instance;
			}
		}




		/// <summary>
		/// Spawns the music player.
		/// </summary>
		static void SpawnMusicPlayer()
		{
			// SetDefaultFadingOptions must run before any PlayMusic call, because PlayMusic reads
			// DefaultFadingOptions.HasAnyFading without a null check.
			GameObject go = new GameObject("Music-Player");
			Music music = go.AddComponent<Music>();
            music.SetDefaultFadingOptions(new MusicFadingOptions());
			music.AddNewMusicSource();

			_instance = music;
		}



		/// <summary>
		/// Adds the new music source to the audio player.
		/// </summary>
		void AddNewMusicSource()
		{
			// Every volume setter writes to this source, so the player must be obtained through
			// Player, which creates the source first.
			_mainMusicSource = gameObject.AddComponent<AudioSource>();
			_mainMusicSource.playOnAwake = false;
			_mainMusicSource.spatialBlend = 0f; //its 2d
			_mainMusicSource.loop = true;

			DontDestroyOnLoad(gameObject);
		}




		#region Public API

		/// <summary>
		/// Gets or sets maximum volume at which music will be player. 
        /// This is a value that can be defined at designer level, NOT by user.
		/// </summary>
		/// <value>The maximum volume.</value>
		public float MaxMusicVolume 
        {
			get { return _maxMusicVolume; }
			set 
            { 
				_maxMusicVolume = Mathf.Clamp01(value);
				// Reapplied at once, so the change is heard without waiting for a fade.
				_mainMusicSource.volume = _effectiveVolume;
			}
		}



        /// <summary>
        /// User defined volume as percentage of MaxVolume.
        /// </summary>
        /// <value>User volume as percentage.</value>
	    public float UserDefinedVolume
	    {
	        get { return _userDefinedVolume; }
	        set 
            { 
                _userDefinedVolume = Mathf.Clamp01(value);
                _mainMusicSource.volume = _effectiveVolume;
            }
	    }





        /// <summary>
        /// Gets a value indicating whether music volume is muted.
        /// Having it muted does not mean that the source is not paying. It means it is muted or really close to it.
        /// </summary>
        /// <value><c>true</c> if music volume is muted; otherwise, <c>false</c>.</value>
		public bool IsMute 
        {
			// Only the user volume counts; the maximum and temporary multipliers are ignored here.
			get{ return _userDefinedVolume < 0.04f; }
		}





        #region Fading options

        /// <summary>
        /// Gets default fading options.
        /// </summary>
        /// <value>The default fading options.</value>
        public MusicFadingOptions DefaultFadingOptions { get; private set; }


        /// <summary>
        /// Sets the default fading options.
        /// </summary>
        /// <param name="optionsToSet">Options to set.</param>
        public void SetDefaultFadingOptions(MusicFadingOptions optionsToSet)
        {
            if (optionsToSet == null)
            {
                return;
            }

            DefaultFadingOptions = optionsToSet;
        }

        #endregion










        /// <summary>
        /// Gets or sets a value indicating whether music is looping.
        /// Set it to true to have seamless transition between the end and beginning of the clip.
        /// </summary>
        /// <value><c>true</c> if this music is looping; otherwise, <c>false</c>.</value>
		public bool IsLooping 
        {
			get { return _isLooping; }
			set 
            { 
				_isLooping = value;
				_mainMusicSource.loop = _isLooping;
			}
		}







        /// <summary>
        /// Gets a value indicating whether music is temporarily faded down (via TemporaryFadeMusicDown method).
        /// </summary>
        /// <value><c>true</c> if temp faded down; otherwise, <c>false</c>.</value>
        public bool IsTempFadedDown
	    {
	        get { return _isTempFadedDown; }
	    }



        /// <summary>
        /// Gets the volume for current clip.
        /// </summary>
        /// <value>The current clip volume.</value>
		float _currentClipVolume 
        {
			get 
            { 
				// With no clip yet, the factor is 1 so that it does not mute the other factors.
				if(_currentClip == null)
				{
					return 1f;
				}
				return _currentClip.ClipVolume;
			}
		}



        /// <summary>
        /// Gets the effective volume based on all volume sources (current clip, temporary fade out, user defined volume etc.)
        /// </summary>
        /// <value>The effective volume.</value>
		float _effectiveVolume 
        { 
			get
            {
				// Product of four factors in 0–1. Example: 1 × 0.25 × 0.3 × 1 gives 0.075.
				return _userDefinedVolume * _maxMusicVolume * _tempVolumeMultiplier * _currentClipVolume;
			}
		}










        /// <summary>
		/// Add new music to Player. It will override previous one.
		/// </summary>
		/// <param name="musicClip">Music clip to play</param>
        /// <param name="customFadingOptions">Custom fading options for this fade between current and this clip.</param>
		public void PlayMusic(S2D_AudioClip musicClip, MusicFadingOptions customFadingOptions = null)
		{
			// Requesting the clip that is already playing, or already being blended to, is ignored
			// so the track does not restart.
			if(_mainMusicSource.isPlaying && _musicBlender == null)
			{
				if(_currentClip != null && _currentClip.Clip == musicClip.Clip)
				{
					return;
				}
			}
            else if(_mainMusicSource.isPlaying && _musicBlender != null && _currentTargetClip != null)
            {
                if(_currentTargetClip.Clip == musicClip.Clip)
                {
                    return;
                }
            }





			// A new request cancels a running blend; the volume then stays at whatever level the
			// stopped fade had reached.
			if(_musicBlender != null)
			{
				StopCoroutine(_musicBlender);
			}

			// When nothing is playing, the clip starts at once with no fade.
			if(!_mainMusicSource.isPlaying)
			{
				_currentClip = musicClip;
				_mainMusicSource.clip = musicClip.Clip;
				_mainMusicSource.volume = _effectiveVolume;
                _mainMusicSource.loop = IsLooping;
				_mainMusicSource.Play();
			}
            else if(customFadingOptions == null && 
                !DefaultFadingOptions.HasAnyFading)
            {
                _currentClip = musicClip;

                _mainMusicSource.Stop();
                _mainMusicSource.clip = musicClip.Clip;
                _mainMusicSource.volume = _effectiveVolume;
                _mainMusicSource.loop = IsLooping;
                _mainMusicSource.Play();
            }
            else if(customFadingOptions == null)
            {
                _mainMusicSource.loop = IsLooping;
                _musicBlender = CoR_BlendMusic(musicClip, DefaultFadingOptions);
                StartCoroutine(_musicBlender);
            }
            else if(customFadingOptions != null)
            {
                _mainMusicSource.loop = IsLooping;
                _musicBlender = CoR_BlendMusic(musicClip, customFadingOptions);
                StartCoroutine(_musicBlender);                
            }
		}





        /// <summary>
        /// Gradually fades music down - to some volume (as percentage of max volume).
        /// A call while a previous one is still in operation replaces it. 
        /// </summary>
        /// <param name="targetVolume">Target volume percentage.</param>
        /// <param name="fadeTime">Fade time in seconds.</param>
		public void TemporarilyFadeMusicDown(float targetVolume = 0.3f, float fadeTime = 0.75f)
		{
			// Ignores a request when the music is already faded down to within 0.05 of the target.
			// Example: with the multiplier at 0.3, a target of 0.28 is ignored.
			if(_isTempFadedDown && _tempVolumeMultiplier <= targetVolume + 0.05f)
			{
				return;
			}

			// Interrupting an up-fade makes the down-fade start from the current multiplier.
			if(_tempUpFader != null)
			{
				StopCoroutine(_tempUpFader);

				if(Debug.isDebugBuild)
				{
					Debug.Log("Stopped fading up to fade down");
				}
			}

			// A down-fade still running is replaced, so only one lowers the multiplier.
			if(_tempDownFader != null)
			{
				StopCoroutine(_tempDownFader);
			}
			
			_tempDownFader = CoR_TempFadeMusicDown(targetVolume, fadeTime);
			StartCoroutine(_tempDownFader);
		}



        /// <summary>
        /// Fades music back up to its maximum volume after it was faded down via TemporaryFadeMusicDown.
        /// A call while a previous one is still in operation replaces it. 
        /// </summary>
        /// <param name="fadeTime">Fade time in seconds.</param>
		public void FadeMusicBackUp(float fadeTime = 0.75f)
		{
			// Interrupting a down-fade makes the up-fade start from the current multiplier, so the
			// volume does not jump.
			if(_tempDownFader != null)
			{
				StopCoroutine(_tempDownFader);

				if(Debug.isDebugBuild)
				{
					Debug.Log("Stoped fading down to fade up");
				}
			}

			if(_tempUpFader != null)
			{
				StopCoroutine(_tempUpFader);
			}

			_tempUpFader = CoR_FadeMusicBack(fadeTime);
			StartCoroutine(_tempUpFader);
		}

		#endregion







        /// <summary>
        /// Fades out current music and fades in new one.
        /// </summary>
        /// <returns>Coroutines.</returns>
        /// <param name="newMusicClip">New music clip.</param>
        /// <param name="fadingOptions">Fading options</param>
		IEnumerator CoR_BlendMusic(S2D_AudioClip newMusicClip, MusicFadingOptions fadingOptions)
		{	
			// Unscaled time throughout, so blends continue while Time.timeScale is 0.
			if(Debug.isDebugBuild)
			{
				Debug.Log("[Music.Player] Blending music to: " + newMusicClip.Clip.name);
			}

            _currentTargetClip = newMusicClip;




			//fade out previous music			
			float fadeMultiplier = 1f;

            // Fade-outs of 0.05 s or less are skipped and the old clip is cut.
            if(fadingOptions.FadeOutTime > 0.05f)
            {
    			// Example: a 2.5 s fade-out removes 0.4 of the volume per second, taking about 2.5
    			// s to reach 0.
    			float fadeOutStep = 1 / fadingOptions.FadeOutTime;
    			while(fadeMultiplier > 0f)
    			{
    				fadeMultiplier -= fadeOutStep * Time.unscaledDeltaTime;

                    _mainMusicSource.volume = _effectiveVolume * fadeMultiplier;

                    yield return null;
    			}
            }




			//silence between both clips
            fadeMultiplier = 0f;
			// The target becomes _currentClip only now, so the fade-out above still uses the old
			// clip's volume.
			_mainMusicSource.Stop();
			_currentClip = _currentTargetClip;
			_mainMusicSource.clip = _currentClip.Clip;
			_mainMusicSource.PlayDelayed(fadingOptions.SilenceTime);
			yield return new WaitForSecondsRealtime(fadingOptions.SilenceTime);





			//fade in new music
            if(fadingOptions.FadeInTime > 0.05f)
            {
    			// If the fade-in is skipped, the final assignment below jumps straight to full
    			// volume.
    			float fadeInStep = 1 / fadingOptions.FadeInTime;
    			while(fadeMultiplier < 1f)
    			{
    				fadeMultiplier += fadeInStep * Time.unscaledDeltaTime;
    				
    				_mainMusicSource.volume = _effectiveVolume * fadeMultiplier;
    			    yield return null;
    			}
            }




            //blending complete - check the output volume
			_mainMusicSource.volume = _effectiveVolume;


			//mark the success of operation
			_musicBlender = null; 


			if(Debug.isDebugBuild)
			{
				Debug.Log("[Music.Player] Blending music complete");
			}
		}



        /// <summary>
        /// Fades music down to target volume. This is used for temporary music volume changes -
        /// Not to be confused with BlendMusic, that is used for a long term music change.
        /// This is designed to help with contextual music changes e.g. in menu / story mode etc.
        /// Overlapping calls are not allowed.
        /// </summary>
        /// <returns>The coroutine.</returns>
        /// <param name="targetVolumePercentage">Target volume percentage.</param>
        /// <param name="fadeTime">Fade time.</param>
		IEnumerator CoR_TempFadeMusicDown(float targetVolumePercentage, float fadeTime)
		{
			_isTempFadedDown = true;

			// Step per second chosen so the fade ends in fadeTime. Example: going from 1 to 0.3
			// over 0.75 s gives about 0.93 per second.
			float fadeStep = (_tempVolumeMultiplier - targetVolumePercentage) / fadeTime;

			while(_tempVolumeMultiplier > targetVolumePercentage)
			{
				_tempVolumeMultiplier -= fadeStep * Time.unscaledDeltaTime;
				_mainMusicSource.volume = _effectiveVolume;
				yield return null;
			}

			// Snaps to the target, because the last frame can overshoot it.
			_tempVolumeMultiplier = targetVolumePercentage;

			_mainMusicSource.volume = _effectiveVolume;

			_tempDownFader = null;
		}




        /// <summary>
        /// This method should be invoked only after TemporarilyFadeMusicDown was called.
        /// An overlapping call replaces the coroutine in progress.
        /// </summary>
        /// <returns> Coroutine.</returns>
        /// <param name="fadeTime">Fade time.</param>
		IEnumerator CoR_FadeMusicBack(float fadeTime)
		{
			// Starts from the current multiplier, so an interrupted down-fade still takes fadeTime
			// to return to 1.
			float fadeStep = (1f - _tempVolumeMultiplier) / fadeTime;

			while(_tempVolumeMultiplier < 1f)
			{
				_tempVolumeMultiplier += fadeStep * Time.unscaledDeltaTime;
				_mainMusicSource.volume = _effectiveVolume;
				yield return null;
			}

			_tempVolumeMultiplier = 1f;
			_mainMusicSource.volume = _effectiveVolume;

			_isTempFadedDown = false;

			_tempUpFader = null;
		}
	}
}
