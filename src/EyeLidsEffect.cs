/*
 * Lets other scripts fire the eye blink and the explosion eye-close animations; Start must run
 * before either call.
 */
using UnityEngine;

public class EyeLidsEffect : MonoBehaviour {

    Animator myAnim;

	void Start () {
        myAnim = GetComponent<Animator>();
	}

    public void BlinkEyes()
    {
        myAnim.SetTrigger("eyeBlink");
    }

    public void ExplosionShutEyes()
    {
        myAnim.SetTrigger("eyeExplodeClose");
    }
}
