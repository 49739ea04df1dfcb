/*
 * Holds the three timings, in seconds, that the Music blend coroutine reads: fade-out length,
 * silent gap, and fade-in length. The parameterless constructor gives a 2.5 s fade-out with no gap
 * and no fade-in. The other constructor clamps negative values to zero.
 */
using UnityEngine;


namespace FenteTor.Audio
{
    public class MusicFadingOptions 
    {
        public MusicFadingOptions()
        {
            FadeOutTime = 2.5f;
            SilenceTime = 0f;
            FadeInTime = 0f;
        }


        public MusicFadingOptions(float fadeOutTime, float silenceTime, float fadeInTime)
        {
            FadeOutTime = Mathf.Max(0f, fadeOutTime);
            SilenceTime = Mathf.Max(0f, silenceTime);
            FadeInTime = Mathf.Max(0f, fadeInTime);
        }






        public float FadeOutTime { get; private set; }

        public float SilenceTime { get; private set; }

        public float FadeInTime { get; private set; }


        public bool HasAnyFading
        {
            // Uses the same 0.05 s cutoff below which the blend coroutine skips a fade. Default
            // options with only a silent gap therefore make Music swap clips instantly.
            get{ return FadeOutTime > 0.05f || FadeInTime > 0.05f; }
        }
    }
}
