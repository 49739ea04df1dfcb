/*
 * Lets the player drop an isolator between the two contact plates when they are far enough apart.
 * Pressing shows the down sprite and already moves both plates' rest targets to
 * ±isolatedContactPoint, so they start easing toward that spacing. Releasing or sliding off either
 * commits the insertion with a sound or, if an isolator is already in, removes it and sends both
 * plates back to their origin.
 */
using FenteTor.UI;
using UnityEngine;

public class Type8IsolatorPlaceholder : MonoBehaviour {
    public float isolatedContactPoint = 0.09f;
    public Sprite defaultSprite;
    public Sprite downSprite;
    public Sprite upSprite;
    public AudioClip insertClip;
    public AudioClip removeClip;

    public Type8ContactPlate myNorthContactPlate;
    public Type8ContactPlate mySouthContactPlate;

    private SpriteRenderer mySprite;
    private bool isIsolated;

    private void Start () {
        mySprite = GetComponent<SpriteRenderer> ();
        mySprite.sprite = defaultSprite;
    }

    private bool IsEnoughtRoomForIsolator () {
        // Room means a gap of at least twice the contact point: with 0.09, the plates must be 0.18
        // or more apart.
        if((myNorthContactPlate.transform.localPosition.y - mySouthContactPlate.transform.localPosition.y) >= (isolatedContactPoint * 2f)) return true;
        return false;
    }

    private void OnTouchDown () {
        if(IsEnoughtRoomForIsolator()) {
            mySprite.sprite = downSprite;
            myNorthContactPlate.InsertIsolator(isolatedContactPoint);
            mySouthContactPlate.InsertIsolator(isolatedContactPoint);
        }
    }

    private void OnTouchUp() {
        // Release toggles the isolator. It inserts when there is room and none is in, and removes
        // one that is in. With no room and none in, nothing changes.
        if(IsEnoughtRoomForIsolator() && !isIsolated) InsertIsolator ();
        else if (isIsolated) RemoveIsolator (); 
    }

    private void OnTouchExit() {
        if (IsEnoughtRoomForIsolator () && !isIsolated) InsertIsolator ();
        else if (isIsolated) RemoveIsolator ();
    }

    private void InsertIsolator () {
        isIsolated = true;
        mySprite.sprite = upSprite;
        SoundManager.Instance.PlayRandomizedSfx (insertClip, 0.8f, 1.2f, true, 1f);
        myNorthContactPlate.InsertIsolator (isolatedContactPoint);
        mySouthContactPlate.InsertIsolator (isolatedContactPoint);
    }

    private void RemoveIsolator () {
        isIsolated = false;
        mySprite.sprite = defaultSprite;
        SoundManager.Instance.PlayRandomizedSfx (removeClip, 0.8f, 1.2f, true, 1f);
        myNorthContactPlate.RemoveIsolator ();
        mySouthContactPlate.RemoveIsolator ();
    }
}
