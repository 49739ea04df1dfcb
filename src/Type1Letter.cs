/*
 * Shows letter sprites in a shuffled order and names the current one as A–G for ModuleType1.
 * SetUpLetterOrder must run before DrawNextLetter. DrawNextLetter advances through the shuffled
 * order and fires the animator, and the animation then calls DisplayNewLetter to swap the sprite.
 */
using UnityEngine;
using FenteTor;

public class Type1Letter : MonoBehaviour
{
	public SpriteRenderer myLetter;
	public AudioClip letterChangeSound;
	public Sprite[] possibleLettersSprites;
	/// <summary>
	/// A shuffled permutation of 0 to n−1, one entry for each sprite.
	/// </summary>
	int[] letterIndexes;
	int currentLetterIndex;

	public string myCurrentLetter;

	Animator myAnimator;
	MainCover cover;
	CameraNavigation mainCam;
    NavButton myNavButton;

	void Start ()
	{
		myAnimator = GetComponent<Animator>();
		cover = FindObjectOfType<MainCover>();
		mainCam = FindObjectOfType<CameraNavigation>();
		myNavButton = transform.parent.parent.GetComponentInChildren<NavButton>();
	}
	
	public void SetUpLetterOrder()
	{
		letterIndexes = new int[possibleLettersSprites.Length];
		for (int i = 0; i < letterIndexes.Length; i++)
		{
			letterIndexes[i] = i;
		}
		letterIndexes = MyTools.FYShuffle(letterIndexes);
	}

    //called from animations
	void DisplayNewLetter()
	{
		myLetter.sprite = possibleLettersSprites[letterIndexes[currentLetterIndex]];
        // The change sound plays only when the cover is off and the camera is hovering over this
        // module's nav button.
        if (!cover.isCoverOn && mainCam.CurrentlyHoveredOver == myNavButton.gameObject)
        {
            SoundManager.Instance.PlayRandomizedSfx(letterChangeSound, 0.6f, 1.6f, true, 0.2f);
        }
    }
	
	public string DrawNextLetter()
	{
		// Advances and wraps around. The first call moves from position 0 to 1, so with seven
		// sprites the positions go 1 to 6 and then 0.
		if (currentLetterIndex >= letterIndexes.Length - 1)
		{
			currentLetterIndex = 0;
		}
		else
		{
			currentLetterIndex++;
		}
		
		myAnimator.SetTrigger("nextLetter");
		// The name is updated at once, but the sprite only changes later, when the animation
		// reaches DisplayNewLetter.
		myCurrentLetter = MyCurrentLetter();
		return myCurrentLetter;
    }

	string MyCurrentLetter()
	{
		if (letterIndexes[currentLetterIndex] == 0)
		{
			return "A";
		}
		else if (letterIndexes[currentLetterIndex] == 1)
		{
			return "B";
		}
		else if (letterIndexes[currentLetterIndex] == 2)
		{
			return "C";
		}
		else if (letterIndexes[currentLetterIndex] == 3)
		{
			return "D";
		}
		else if (letterIndexes[currentLetterIndex] == 4)
		{
			return "E";
		}
		else if (letterIndexes[currentLetterIndex] == 5)
		{
			return "F";
		}
		else if (letterIndexes[currentLetterIndex] == 6)
		{
			return "G";
        }
		// Any shuffled index above 6 gives "0".
		return "0";
	}

	public void DisableAfterDisarmed()
	{
		myAnimator.SetTrigger("letterOff");
	}
}
