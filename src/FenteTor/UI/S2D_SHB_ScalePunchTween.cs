/*
 * Shows and hides the object by tweening the scale of a body transform with DOTween. Show tweens
 * the scale to one with the show ease after the delay. Hide tweens it to zero and, on completion,
 * can deactivate the object. Each call first kills any tween already running on that transform, so
 * only the latest transition applies. Init picks the transform before the base Init runs.
 */
using UnityEngine;
using DG.Tweening;

namespace FenteTor.UI
{
	[RequireComponent(typeof(CanvasGroup))]
	public class S2D_SHB_ScalePunchTween : S2D_ShowHideBehaviour
	{
		[Space(10)]
		[Tooltip ("By default the Transform of the body will be found automatically (GetComponent). Set to true if you want to set it manualy.")]
		[SerializeField] private bool _useCustomTransform;
		[SerializeField, HideWhenFalse("_useCustomTransform")]
			private Transform _bodyTransform;
		
		[Header ("Config")]
		[SerializeField] private float _showTime = .5f;
		[SerializeField] private Ease _showEase = Ease.OutElastic;
		[SerializeField] private float _hideTime = .3f;
		[SerializeField] private Ease _hideEase = Ease.InElastic;

		protected override void Init()
		{
			// The object's own Transform is used unless a custom transform is both enabled and
			// assigned.
			if (!_useCustomTransform || _bodyTransform == null)
			{
				_bodyTransform = GetComponent<Transform>();
			}
			
			if (_bodyTransform == null)
			{
				throw new System.ArgumentNullException ("_bodyTransform", "No transform component found on this Transform or its children");
			}	

			base.Init();
		}
		
		public override float TimeToShow
		{
			get { return _showTime; }
		}

		public override float TimeToHide
		{
			get { return _hideTime; }
		}

		public override void Show(float delay = 0, bool useCustomDuration = false, float customDuration = .5f)
		{
			if (IsVisible)
			{
				return;
			}
			
			CheckInitialized();

			if (!gameObject.activeInHierarchy)
			{
				gameObject.SetActive(true);
			}

			// If a parent keeps the object inactive, the scale snaps to full and no tween starts.
			if (!gameObject.activeInHierarchy)
			{
				_bodyTransform.localScale = Vector3.one;
				return;
			}
			
			_isVisible = true;
			// A hide tween still running would deactivate the object at its end.
			DOTween.Kill(_bodyTransform);

			if (useCustomDuration)
			{
				if (customDuration < 0)
				{
					customDuration = 0;
				}
				
				_bodyTransform.DOScale (Vector3.one, customDuration).SetEase(_showEase).SetDelay(delay);
				return;
			}
			
			_bodyTransform.DOScale (Vector3.one, _showTime).SetEase(_showEase).SetDelay(delay);
		}

		public override void Hide(bool deactivateOnEnd = true, float delay = 0, bool useCustomDuration = false, float customDuration = .3f)
		{
			if (!IsVisible)
			{
				return;
			}
			
			CheckInitialized();

			// The flag is cleared before the tween starts, so a Show during the hide tween goes
			// ahead and kills it.
			_isVisible = false;
			DOTween.Kill(_bodyTransform);

			if (useCustomDuration)
			{
				if (customDuration < 0)
				{
					customDuration = 0;
				}
				
				// The callback only runs when the tween completes. A hide tween killed by a later
				// Show therefore never deactivates the object.
				_bodyTransform.DOScale (Vector3.zero, customDuration).SetEase(_hideEase).SetDelay(delay).OnComplete(
					() =>
					{
						DeactivateOnEnd(deactivateOnEnd);
					}
				);
				return;
			}

			_bodyTransform.DOScale (Vector3.zero, _hideTime).SetEase(_hideEase).SetDelay(delay).OnComplete(
				() =>
				{
					DeactivateOnEnd(deactivateOnEnd);
				}
			);
		}

		private void DeactivateOnEnd(bool deactivate)
		{
			if (deactivate)
			{
				gameObject.SetActive(false);
			}
		}
		
		public override void HideOnAwake()
		{
			CheckInitialized();
			
			// Kills any running tween, then sets the scale to zero and deactivates at once with no
			// animation.
			DOTween.Kill(_bodyTransform);
			_bodyTransform.localScale = Vector3.zero;
			_isVisible = false;
			gameObject.SetActive(false);
		}
	}
}
