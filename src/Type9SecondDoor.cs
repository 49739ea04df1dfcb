/*
 * Slides the second door between -0.558 and 0.8 with DOTween and turns the date digits on or off
 * as it opens or closes. The letter controller calls Open and Close, and the main door reads
 * IsOpen.
 */
using DG.Tweening;
using UnityEngine;
using FenteTor.UI;
using FenteTor;

public class Type9SecondDoor : MonoBehaviour
{
	public AudioClip openSound;
	public AudioClip closeSound;
	public AudioClip doorSnapSound;

	public Type9DateButtonsController dateController;

	Vector3 originalPos;

    [SerializeField]
    bool isOpen;

    public bool IsOpen
    {
        get { return isOpen; }
    }

	void Start()
	{
		// Forces the door to its closed height at start.
		originalPos = new Vector3 (transform.localPosition.x, -0.558f, transform.localPosition.z);
		transform.localPosition = originalPos;
	}

	public void Open()
	{
		if (!isOpen)
		{
			isOpen = true;
			SoundManager.Instance.PlayRandomizedSfx (openSound, 0.8f, 1.2f);
			DOTween.Kill (this.transform);
			// Opening takes 1 s with an ease-in. The digits are turned on at once, not when the
			// motion ends.
			transform.DOLocalMoveY (0.8f, 1f).SetEase(Ease.InCubic).OnComplete(AddNewClickableButtons);
			dateController.SetDigitsActive(true);
		}
	}

	public void Close()
	{
		if (isOpen)
		{
			isOpen = false;
			SoundManager.Instance.PlayRandomizedSfx (closeSound, 0.8f, 1.2f);
			DOTween.Kill(this.transform);
			// Closing starts after a 0.15 s delay, takes 0.55 s and ends with the snap sound,
			// while the digits are turned off at once.
			transform.DOLocalMoveY (-0.558f, 0.55f).SetDelay(0.15f).OnComplete(()=>{
                                                                                 SoundManager.Instance.PlayRandomizedSfx(doorSnapSound, 0.8f, 1.2f, true, 1.5f);
                                                                                 });
			dateController.SetDigitsActive(false);
        }
	}

	void AddNewClickableButtons()
    {
        SoundManager.Instance.PlayRandomizedSfx(doorSnapSound, 0.8f, 1.2f, true, 1.5f);

        if (isOpen) {
            FocusNavigationManager.I.ResetFocusSituation(0.8f);
        }
	}
}
