/*
 * Holds stick and touch gesture thresholds as inspector fields; Awake destroys this component as
 * soon as it loads.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;



public class FocusGesturesInterpreter : MonoBehaviour {
    // Singleton
    public static FocusGesturesInterpreter Instance;

    [Header("Apple TV Focus Options")]
    public float StickSwitchTreshold = 0.3f;
    public float StickRepeatTime = 0.4f;
    public float TouchGestureLenghtTreshold = 0.25f;

    private void Awake()
    {
        Destroy(this);
    }
}
