/*
 * Exposes static play-one-clip and stop-all calls; both bodies are empty.
 */
using UnityEngine;

public static class AudioUtils
{
    public static void PlayClip(AudioClip clip)
    {
    }




	public static void StopAllClips()
	{

	}


}
