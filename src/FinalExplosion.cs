/*
 * One method plays the explosion sound with all other sound channels blocked, and the other loads
 * the "03b_Lose" level.
 */
using UnityEngine;

public class FinalExplosion : MonoBehaviour {

    public AudioClip explosionSound;

    void PlayExplosionSound()
    {
        SoundManager.Instance.BlockAllChannelsAndPlayOnlyMe(explosionSound, 4f);
    }

    void LoadLooseScreen()
    {
        LevelManager.Instance.LoadLevel("03b_Lose");
    }
}
