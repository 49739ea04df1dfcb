/*
 * Spark effect that plays its clip at a random pitch from 0.7 to 1.3 when spawned, then destroys
 * itself after destroyDelay seconds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class Type8Spark : MonoBehaviour
{
    public AudioClip shortCuircuSound;
    public float destroyDelay = 2f;

    private void Start () {
        SoundManager.Instance.PlayRandomizedSfx (shortCuircuSound, 0.7f, 1.3f, true, 1f);
        StartCoroutine (AutoDestruct (destroyDelay));
    }

    private IEnumerator AutoDestruct (float waitTime) {
        yield return new WaitForSeconds (waitTime);
        Destroy (gameObject);
    }
}
