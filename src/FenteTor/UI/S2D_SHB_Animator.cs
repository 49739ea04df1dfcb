/*
 * Shows and hides the object through an Animator. Show sets the "show" bool, either at once or
 * after a delay on the shared runner. Hide activates the object and starts a coroutine that waits
 * the delay, clears the bool, waits the length of the "Hide" clip, snaps to the IdleOff state and
 * can then deactivate the object. Every entry point stops this component's own coroutines and any
 * runner calls it owns, so a pending show or hide from earlier cannot fire afterwards.
 */
using System.Collections;
using UnityEngine;

namespace FenteTor.UI
{
	//Show/Hide via Animator
	public class S2D_SHB_Animator : S2D_ShowHideBehaviour
	{
		[SerializeField] private bool _useCusomAnimator;
		[SerializeField, HideWhenFalse("_useCusomAnimator")]	//If not, it will use the animator of this go
			private Animator _animator;

		private readonly int _idleOffHash = Animator.StringToHash ("IdleOff");
		private readonly int _showHash = Animator.StringToHash ("show");

		protected override void Init()
		{
			base.Init();

			if (_animator == null)
			{
				_animator = GetComponent<Animator>();
			}
		}

		public override float TimeToShow
		{
			get
			{
				if (_animator == null)
				{
					return 0;
				}

				// Finds the clip named "Show" in the controller and returns its length in seconds.
				// Returns 0 when no clip has that name.
				foreach (AnimationClip clip in _animator.runtimeAnimatorController.animationClips)
				{
					if (clip.name == "Show")
					{
						return clip.length;
					}
				}

				return 0;
			}
		}

		public override float TimeToHide
		{
			get
			{
				if (_animator == null)
				{
					return 0;
				}

				// The hide wait in CoR_HideWaiter uses this length, so a missing "Hide" clip means
				// the object snaps to IdleOff without waiting.
				foreach (AnimationClip clip in _animator.runtimeAnimatorController.animationClips)
				{
					if (clip.name == "Hide")
					{
						return clip.length;
					}
				}

				return 0;
			}
		}

		public override void Show(float delay = 0, bool useCustomDuration = false, float customDuration = .5f)
		{
			if (IsVisible)
			{
				return;
			}

			CheckInitialized();
			StopAllCoroutines();
			CoroutineRuner.I.StopAllMyCoroutines(this);
			

			if (useCustomDuration)
			{
				Debug.LogWarning ("[SHB_Animator] Custom duration not supported in ShowHideBehaviour of type Animator");
			}

			if (_animator == null)
			{
				return;
			}

			// The flag is set before a delayed show runs, so a second Show during the delay
			// returns early.
			_isVisible = true;

			//The delay is implemented here. Will show us inactive otherwise
			if (delay > 0)
			{
				CoroutineRuner.I.RunDelayCoroutine(this, delay, ShowNow, true);
			}
			else
			{
				ShowNow();
			}
		}

		private void ShowNow()
		{
			if (!gameObject.activeInHierarchy)
			{
				gameObject.SetActive(true);
			}
			
			_animator.SetBool(_showHash, true);
		}

		public override void Hide(bool deactivateOnEnd = true, float delay = 0, bool useCustomDuration = false, float customDuration = .3f)
		{
			if (!IsVisible)
			{
				return;
			}

			CheckInitialized();
			StopAllCoroutines();
			CoroutineRuner.I.StopAllMyCoroutines(this);
            
			if (useCustomDuration)
			{
				Debug.LogWarning ("[SHB_Animator] Custom duration not supported in ShowHideBehaviour of type Animator");
			}

			if (_animator == null)
			{
				return;
			}
			
			// The object is activated first because StartCoroutine needs an active object to run
			// on.
			if (!gameObject.activeInHierarchy)
			{
				gameObject.SetActive(true);
			}
			
			StartCoroutine(CoR_HideWaiter (delay, deactivateOnEnd));
		}

		private IEnumerator CoR_HideWaiter(float delay, bool deactivateOnEnd)
		{
			_isVisible = false;
			
			// Realtime waits keep the hide working while Time.timeScale is 0.
			yield return new WaitForSecondsRealtime(delay);
			
			_animator.SetBool(_showHash, false); 
			yield return new WaitForSecondsRealtime(TimeToHide);
			// Jumping straight to IdleOff leaves the animator in its hidden state however the hide
			// transition ended.
			_animator.Play(_idleOffHash);

			if (deactivateOnEnd)
			{
				gameObject.SetActive(false);
			}
		}
		
		public override void HideOnAwake()
		{
			CheckInitialized();

			StopAllCoroutines();
			CoroutineRuner.I.StopAllMyCoroutines(this);
			
			if (_animator != null)
			{
				// Goes straight to the hidden state without playing a hide transition.
				_animator.Play(_idleOffHash);
			}
            
			_isVisible = false;
			gameObject.SetActive(false);
		}
	}
}
