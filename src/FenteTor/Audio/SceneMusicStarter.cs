/*
 * Starts a scene's music. On Start it waits _delay seconds of real time, ignoring timeScale, then
 * passes the serialized clip to the Music singleton, which creates itself on first access. In the
 * editor it warns when that clip's load type is not Streaming.
 */
using System.Collections;
using UnityEngine;

namespace FenteTor.Audio
{
    public class SceneMusicStarter : MonoBehaviour 
    {
        [Header("Music To Play")]

        [SerializeField]
        S2D_AudioClip _musicToPlay;

        [SerializeField]
        float _delay;






        void Start()
        {
            StartCoroutine(CoR_PlayMusic());
        }




        IEnumerator CoR_PlayMusic()
        {
            yield return new WaitForSecondsRealtime(_delay);

            Music.Player.PlayMusic(_musicToPlay);
        }







		void OnValidate()
		{

			if( _musicToPlay != null && 
				_musicToPlay.Clip != null &&
				_musicToPlay.Clip.loadType != AudioClipLoadType.Streaming)
			{
				Debug.LogWarningFormat(this, "You have a clip {0} assigned as music, but its Load Type is NOT set to Streaming. Thats a rather bad idea. Check the Import Settings for this audio clip", 
                    _musicToPlay.Clip.name);
			}
		}







    }
}
