/*
 * One pad of a group that must be held together. Pressing it marks it pressed, plays a high click
 * and asks the parent controller to check the group; lifting plays a lower click.
 */
using UnityEngine;

public class Type8DoublePlate : MonoBehaviour
{
    public AudioClip connectClip;

    public bool isPressed;
    private Type8DoublePlateController myController;
    // Start is called before the first frame update
    void Start()
    {
        myController = transform.parent.GetComponent<Type8DoublePlateController>();
        isPressed = false;
    }

    void OnTouchDown()
    {
        isPressed = true;
        SoundManager.Instance.PlayRandomizedSfx(connectClip, 1.2f, 1.4f, true, 1f);
        myController.PlatePressed();
    }

    void OnTouchUp()
    {
        isPressed = false;
        SoundManager.Instance.PlayRandomizedSfx(connectClip, 0.8f, 1f, true, 1f);
    }

    void OnTouchExit()
    {
        // Sliding off clears the pressed state without a sound.
        isPressed = false;
    }
}
