/*
 * Fades a CanvasGroup's alpha in unscaled time. Show activates the object and starts CoR_Show.
 * CoR_Show turns raycasts and interaction on at once, waits the delay, then raises alpha each
 * frame until it reaches 0.98 and snaps it to 1. Hide runs the mirror image down to 0.02, snaps
 * alpha to 0 and can then deactivate the object. StopAllCoroutines at each entry lets a new fade
 * take over from one already running.
 */
using System.Collections;
using UnityEngine;

namespace FenteTor.UI
{
	[RequireComponent(typeof(CanvasGroup))]
	public class S2D_SHB_FadeInOut : S2D_ShowHideBehaviour
	{
		private CanvasGroup _canvasGroup;
		[SerializeField] private float _fadeInTime = .5f;
		[SerializeField] private float _fadeOutTime = .3f;

		protected override void Init()
		{
			base.Init();
			
			_canvasGroup = GetComponent<CanvasGroup>();
			// Input follows visibility: on from the start of a fade in, off from the start of a
			// fade out.
			_canvasGroup.blocksRaycasts = _isVisible;
			_canvasGroup.interactable = _isVisible;
		}
		
		public override float TimeToShow
		{
			get { return _fadeInTime; }
		}

		public override float TimeToHide
		{
			get {return _fadeOutTime; }
		}

		public override void Show(float delay = 0, bool useCustomDuration = false, float customDuration = .5f)
		{
			if (IsVisible)
			{
				return;
			}

			CheckInitialized();
			StopAllCoroutines();

			if (!gameObject.activeInHierarchy)
			{
				gameObject.SetActive(true);
			}

			// The object can still be inactive here when a parent is inactive. Coroutines cannot
			// run then, so alpha is set straight to 1 and the method returns.
			if (!gameObject.activeInHierarchy)
			{
				_canvasGroup.alpha = 1;
				return;
			}

			if (useCustomDuration)
			{
				// A negative custom duration is clamped to 0.
				if (customDuration < 0)
				{
					customDuration = 0;
				}
				
				StartCoroutine(CoR_Show (delay, customDuration));
				return;
			}
			
			StartCoroutine(CoR_Show (delay, _fadeInTime));
		}
		
		private IEnumerator CoR_Show(float delay, float duration)
		{
			_isVisible = true;
			_canvasGroup.blocksRaycasts = true;
			_canvasGroup.interactable = true;
			
			yield return new WaitForSecondsRealtime(delay);
		
			while (_canvasGroup.alpha < .98f)
			{
				// Example: with a duration of 0.5 at 60 fps, each frame adds about 0.033, so a
				// fade from 0 takes about 30 frames. With a duration of 0 the step is infinite and
				// the loop ends after one frame.
				_canvasGroup.alpha += Time.unscaledDeltaTime * 1 / duration;
				yield return null;
			}
		
			_canvasGroup.alpha = 1;
		}

		public override void Hide(bool deactivateOnEnd = true, float delay = 0, bool useCustomDuration = false, float customDuration = .3f)
		{
			if (!IsVisible)
			{
				return;
			}
			
			CheckInitialized();
			StopAllCoroutines();

			if (useCustomDuration)
			{
				if (customDuration < 0)
				{
					customDuration = 0;
				}
				
				StartCoroutine(CoR_Hide (delay, customDuration, deactivateOnEnd));
				return;
			}

			StartCoroutine(CoR_Hide (delay, _fadeOutTime, deactivateOnEnd));
		}

		private IEnumerator CoR_Hide(float delay, float duration, bool deactivateOnEnd)
		{
			_isVisible = false;
			_canvasGroup.blocksRaycasts = false;
			_canvasGroup.interactable = false;
			
			yield return new WaitForSecondsRealtime(delay);

			while (_canvasGroup.alpha > .02f)
			{
				_canvasGroup.alpha -= Time.unscaledDeltaTime * 1 / duration;
				yield return null;
			}

			_canvasGroup.alpha = 0;

			if (deactivateOnEnd)
			{
				gameObject.SetActive(false);
			}
		}
		
		/// <summary>
		/// Unlike Hide, this leaves the object active and only makes it transparent and
		/// non-interactive.
		/// </summary>
		public override void HideOnAwake()
		{
			CheckInitialized();
			StopAllCoroutines();
			_canvasGroup.alpha = 0;
			_canvasGroup.blocksRaycasts = false;
			_canvasGroup.interactable = false;
			_isVisible = false;
		}
	}
}
