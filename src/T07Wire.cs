/*
 * Represents one cuttable wire. SetUpWire links it to its ModuleType7 and tints it. The first
 * qualifying touch swaps in the cut sprites, plays sparks and sounds, disables the collider and
 * reports the cut to the module.
 */
using System.Collections;
using System.Collections.Generic;
using FenteTor.UI;
using UnityEngine;

public class T07Wire : MonoBehaviour {

	[Header("References")]
	public SpriteRenderer insulationBody;
	public SpriteRenderer shadowBody;
	public GameObject cutSparkA;
	public GameObject cutSparkB;
	public T07ConnectorPlate myPlusConnector;
	public T07ConnectorPlate myMinusConnector;

	[Header("Wire states")]
	public Sprite uncutWire;
	public Sprite cutWire;
	public Sprite uncutShadow;
	public Sprite cutShadow;

	[Header("Sounds")]
	public AudioClip cutSound;
	public AudioClip cutSparkSound;

	[HideInInspector]
	public bool wasCut;
	[HideInInspector]
	public bool isRequired;

	ModuleType7 moduleT07;

	// Use this for initialization
	void Start () {
		insulationBody.sprite = uncutWire;
		shadowBody.sprite = uncutShadow;
	}

	public void SetUpWire( ModuleType7 module, int wireIndex, Color wireColor ) {
		this.moduleT07 = module;
		this.insulationBody.color = wireColor;
		myPlusConnector.myIndex = wireIndex;
		myMinusConnector.myIndex = wireIndex;
	}

	void WireWasCut() {
		// Set before WireCut runs, because the module's all-wires-cut check reads this flag.
		wasCut = true;
		// Spawn and destroy spark FX later
		cutSparkA.gameObject.SetActive(true);
		cutSparkB.gameObject.SetActive(true);
		SoundManager.Instance.PlayRandomizedSfx(this.cutSparkSound, 0.8f, 1.3f);
		StartCoroutine( DestroySparks() );

		insulationBody.sprite = cutWire;
		shadowBody.sprite = cutShadow;

		SoundManager.Instance.PlayRandomizedSfx(this.cutSound, 0.9f, 1.2f);

		// Disabling the collider stops further touches on a cut wire; WireCut needs SetUpWire to
		// have run first.
		GetComponent<BoxCollider2D>().enabled = false;
		moduleT07.WireCut(this);
		SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(0.2f);
	}

	IEnumerator DestroySparks() {
		yield return new WaitForSeconds(2f);
		Destroy(cutSparkA);
		Destroy(cutSparkB);
	}
		
	// Touch events
	void OnTouchDown() {
		// Outside focus mode the cut happens on press; in focus mode OnTouchUp does it instead, so
		// one touch never cuts twice.
		if( SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode == NavigationMode.FocusBased ) {
			// Only joystick/mouse/keyboard can change the focus
			// touch keeps it
			return;
		}

		if( !wasCut ) {
			WireWasCut();
		}
	}

	// Touch events
	void OnTouchUp() {
		if( SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode != NavigationMode.FocusBased ) {
			return;
		}

		if( !wasCut ) {
			WireWasCut();
		}
	}

	// Touch events
	void OnTouchEntered() {
		// Entering the wire during a touch cuts it in any mode.
		if( !wasCut ) {
			WireWasCut();
		}
	}
}
