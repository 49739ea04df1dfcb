using UnityEngine;

namespace FenteTor.Audio
{
    [System.Serializable]
    public class S2D_AudioClip 
    {
        public S2D_AudioClip()
        {
            _clipVolume = 1f;
        }



        /// <summary>
        /// Unlike the Inspector path, clipVolume is stored as given, without clamping.
        /// </summary>
        public S2D_AudioClip(AudioClip clip, float clipVolume = 1f)
        {
            _clip = clip;
            _clipVolume = clipVolume;
        }






        /// <summary>
        /// Unity AudioClip serialized via Inspector. You can assign it directly there.
        /// </summary>
        [SerializeField]
        AudioClip _clip;


        /// <summary>
        /// Gets the Unity AudioClip object.
        /// </summary>
        /// <value>The clip.</value>
        public AudioClip Clip
        {
            get { return _clip; }
        }





        [SerializeField]
		float _clipVolume;


		/// <summary>
		/// The 0.03 check only logs a warning; the stored value is returned unchanged.
		/// </summary>
		public float ClipVolume
		{
			get
            {
                if(_logWarnings && 
                    _clipVolume < 0.03f && 
                    _clip != null)
                {
                    Debug.LogWarning("This S2D_AudioClip has volume set too low", _clip);
                }

                return _clipVolume; 
            }
		}







		static bool _logWarnings = true;
    }
}
