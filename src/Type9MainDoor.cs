/*
 * Slides the main door between its closed height of -0.1 and its open height of 2.55 with DOTween.
 * While the door is moving, its collider stays enabled. Once the door closes, it releases the
 * letter buttons behind it. The date digits are turned on only if the second door is already open,
 * and they are turned off on closing.
 */
using DG.Tweening;
using UnityEngine;
using FenteTor.UI;

public class Type9MainDoor : MonoBehaviour
{
	public AudioClip openSound;
	public AudioClip closeSound;
	public AudioClip doorSnapSound;

	public Type9LetterButton[] letterButtons;
	public Type9DateButtonsController dateButtonsController;

	Vector3 originalPos;
	Vector3 refVelocity;

    BoxCollider2D _myBoxCollider;

    [SerializeField]
    Type9SecondDoor _secondDoor;
    [SerializeField]
    Type9DateButtonsController _dateController;

    [SerializeField]
    bool isOpen;

	void Awake()
	{
		// Forces the door to its closed height when the scene starts.
		originalPos = new Vector3 (transform.localPosition.x, -0.1f, transform.localPosition.z);
		transform.localPosition = originalPos;
        _myBoxCollider = GetComponent<BoxCollider2D>();
	}
	
	public void Open()
	{
		if (!isOpen)
		{
			isOpen = true;
			SoundManager.Instance.PlayRandomizedSfx (openSound, 0.8f, 1.2f);
			// Kills any running tween first, so reversing mid-move does not leave two tweens
			// moving the door.
			DOTween.Kill (this.transform);
			transform.DOLocalMoveY (2.55f, 1.3f).SetEase(Ease.InSine).OnComplete(AddNewClickableButtons);
            // The digits are turned on here only when the second door is already open; otherwise
            // the second door turns them on when it opens.
            if (_secondDoor.IsOpen)
            {
                _dateController.SetDigitsActive(true);
            }
		}
	}

	public void Close()
	{
		if (isOpen)
		{
			isOpen = false;
			SoundManager.Instance.PlayRandomizedSfx (closeSound, 0.8f, 1.2f);
			DOTween.Kill(this.transform);
			// The buttons are released only after the door has fully closed. Releasing them
			// rechecks the letters and can close the second door.
			transform.DOLocalMoveY (-0.1f, 0.65f).OnComplete(DepressButtonsProtectedByMe);
            dateButtonsController.SetDigitsActive(false);
            _myBoxCollider.enabled = true;
        }
	}

    void AddNewClickableButtons()
    {
        SoundManager.Instance.PlayRandomizedSfx(doorSnapSound, 0.8f, 1.2f, true, 1.5f);
        if (isOpen)
        {
            FocusNavigationManager.I.ResetFocusSituation(0.8f);
        }
        // The collider is disabled only after the door is fully open; Close enables it again at
        // once.
        _myBoxCollider.enabled = false;
    }

    void DepressButtonsProtectedByMe() {
        SoundManager.Instance.PlayRandomizedSfx(doorSnapSound, 0.8f, 1.2f, true, 1.5f);
        _myBoxCollider.enabled = true;
        if (!isOpen)
        {
            foreach (Type9LetterButton _button in letterButtons)
            {
                _button.SetButtonDepressed();
            }
        }
    }
}
