/*
 * Sizes the object's BoxCollider2D from its RectTransform rect, multiplying width and height by
 * two inspector padding factors. Because it also runs in edit mode, OnEnable first caches both
 * components. In play mode it then waits until the end of the frame before resizing; in the editor
 * it resizes at once. The resize is skipped if either component is missing.
 */
using System.Collections;
using UnityEngine;

//Adjusts a BoxCollider2D size to its offsprint RectTransform
[ExecuteInEditMode]
public class ColliderSizeAdjuster : MonoBehaviour
{
	//Components (Set automatically)
	private BoxCollider2D _myBoxCollider2D;
	private RectTransform _myRextTransform;

	/// <summary>
	/// Example: a rect 200 wide and 100 high with the default factors gives a collider of 230 by
	/// 103.
	/// </summary>
	[Range(0.9f, 1.3f)]
	[SerializeField] private float _horizontalPaddingFactor = 1.15f;
	[Range(0.9f, 1.3f)]
	[SerializeField] private float _verticalPaddingFactor = 1.03f;
	
	private void OnEnable ()
	{
		//Components (Set automatically)
		if (_myBoxCollider2D == null)
		{
			_myBoxCollider2D = GetComponent<BoxCollider2D> ();
		}

		if (_myRextTransform == null)
		{
			_myRextTransform = GetComponent<RectTransform> ();
		}
		
		// A coroutine is only started while playing and while the object is active in the
		// hierarchy. Outside play mode the size is applied at once, so the editor view updates
		// straight away.
		if (Application.isPlaying && gameObject.activeInHierarchy)
		{
			//Let alpha fade show in correctly
			StartCoroutine(CoR_AdjustColliderNextFrame());
		}
		else if (gameObject.activeInHierarchy)
		{
			AdjustColliderSize();
		}
	}

	private IEnumerator CoR_AdjustColliderNextFrame()
	{
		yield return new WaitForEndOfFrame();
		
		AdjustColliderSize();
	}

	private void AdjustColliderSize()
	{
		// The method does nothing unless OnEnable found both components.
		if (_myBoxCollider2D == null || _myRextTransform == null)
		{
			return;
		}

		_myBoxCollider2D = GetComponent<BoxCollider2D>();
		_myRextTransform = GetComponent<RectTransform>();

		_myBoxCollider2D.size = new Vector2 (_myRextTransform.rect.width * _horizontalPaddingFactor, _myRextTransform.rect.height * _verticalPaddingFactor);
	}
}
