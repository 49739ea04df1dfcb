/*
 * Sets up one removable screw on a cover. On start it spawns a hole sprite under the
 * "InteriorBackground" object and a faint ghost copy of the screw as a child, then pulses the
 * ghost's "shine" trigger at random intervals until the screw is unscrewed. A touch, or any direct
 * call, runs UnscrewScrew, which plays both unscrew animations and a random sound, blocks further
 * touches, and resets the instruction delay and the focus state. DestroyScrew reports the removal
 * to the scene's MainCover before the object is destroyed.
 */
using UnityEngine;
using System.Collections;
using FenteTor.UI;

public class CoverScrew : MonoBehaviour {

    public AudioClip[] unscrewSounds;
    public GameObject backCoverScrewHolePrefab;
        
    private Animator animator;
    private Animator screwGhostAnimator;
	public GameObject screwGhostPrefab;
	private MainCover cover;
	[HideInInspector]
	public bool unScrewed;
	private CoverInstruction ci;

    void Start()
    {
        animator = GetComponent<Animator>();
        cover = FindObjectOfType<MainCover>();

        StartCoroutine(Shine());
        
        // The hole is reparented away from the screw, so it stays in place after the screw object
        // is destroyed.
        GameObject screwHole= Instantiate(backCoverScrewHolePrefab, transform.position, Quaternion.identity) as GameObject;
        screwHole.transform.SetParent(GameObject.Find("InteriorBackground").transform);
		// The ghost is parented to the screw, so it follows and is destroyed with it; it copies
		// the screw's sprite at 30% alpha.
		GameObject screwGhost = Instantiate(screwGhostPrefab, transform.position, Quaternion.identity, this.transform) as GameObject;
        screwGhostAnimator = screwGhost.GetComponent<Animator>();
        SpriteRenderer renderer = screwGhost.GetComponent<SpriteRenderer>();
        renderer.sprite = GetComponent<SpriteRenderer>().sprite;
        renderer.color = new Color(1, 1, 1, 0.3f);

		ci = FindObjectOfType<CoverInstruction> ();
    }

    IEnumerator Shine()
    {
        while (!unScrewed)
        {
            // Each wait is drawn fresh between 3 and 7 seconds, and the unScrewed flag is checked
            // only after the trigger fires.
            yield return new WaitForSeconds(Random.Range(3f, 7f));
            screwGhostAnimator.SetTrigger("shine");

        }
    }

	private void OnTouchDown()
	{
		if (!unScrewed) 
		{
		
			UnscrewScrew();
		}
	}

	public void UnscrewScrew(){
		animator.SetTrigger("unscrew");
		screwGhostAnimator.SetTrigger("unscrew");
        // Random.Range with ints excludes the upper bound, so any clip index from 0 to Length - 1
        // can be picked.
        SoundManager.Instance.PlayRandomizedSfx(unscrewSounds[Random.Range(0, unscrewSounds.Length)], 0.95f, 1.05f, true, 1f);
		// Setting the flag and disabling the collider together keep a second touch from running
		// the unscrew again.
		unScrewed = true;
		GetComponent<BoxCollider2D> ().enabled = false;
		if(ci!=null)
			ci.ResetDelay ();

		SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation (0.3f, false);
	}

    void DestroyScrew()
    {
        // MainCover is notified before Destroy, which only removes the object at the end of the
        // frame.
        cover.ScrewUnscrewed();
        Destroy(gameObject);
    }
}
