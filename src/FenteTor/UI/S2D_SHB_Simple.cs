using UnityEngine;

namespace FenteTor.UI
{
	/// <summary>
	/// A simple Show/Hide Behaviour that Activates/Disables the GameObject on each Show/Hide call
	/// </summary>
	public class S2D_SHB_Simple : S2D_ShowHideBehaviour
	{
		private Coroutine _showingCoroutine;
		private Coroutine _hidingCoroutine;
		private float _timeToShow;
		private float _timeToHide;
		
		/// <summary>
		/// Switching happens instantly, so both durations are 0 no matter the delay passed in.
		/// </summary>
		public override float TimeToShow
		{
			get { return 0; }
		}

		public override float TimeToHide
		{
			get { return 0; }
		}

		public override void Show(float delay, bool useCustomDuration, float customDuration)
		{
			CheckInitialized();
			
			//If we we're hiding and now want to show, stop hiding procrss
			if (_hidingCoroutine != null)
			{
				CoroutineRuner.I.StopRunningCoroutine(_hidingCoroutine);
			}

			// An earlier delayed show is replaced, so Hide can still stop the one that runs.
			if (_showingCoroutine != null)
			{
				CoroutineRuner.I.StopRunningCoroutine(_showingCoroutine);
			}
			
			// Delays of 0.01 seconds or less are treated as none.
			if (delay > .01f)
			{
				_showingCoroutine = CoroutineRuner.I.RunDelayCoroutine(this, delay, ShowNow, true);
			}
			else
			{
				ShowNow();
			}
		}

		public override void Hide(bool deactivateOnEnd, float delay, bool useCustomDuration, float customDuration)
		{
			CheckInitialized();
			
			//If we we're showing and now want to hide, stop showing process
			if (_showingCoroutine != null)
			{
				CoroutineRuner.I.StopRunningCoroutine(_showingCoroutine);
			}

			if (_hidingCoroutine != null)
			{
				CoroutineRuner.I.StopRunningCoroutine(_hidingCoroutine);
			}
			
			if (delay > .01f)
			{
				_hidingCoroutine = CoroutineRuner.I.RunDelayCoroutine(this, delay, HideNow, true);
			}
			else
			{
				HideNow();
			}
		}

		private void ShowNow()
		{
			_showingCoroutine = null;
			gameObject.SetActive(true);
			// Read back from the hierarchy because an inactive parent keeps this object invisible
			// even after SetActive(true).
			_isVisible = gameObject.activeInHierarchy;
		}

		private void HideNow()
		{
			_hidingCoroutine = null;
			gameObject.SetActive(false);
			_isVisible = gameObject.activeInHierarchy;
		}

		public override void HideOnAwake()
		{
			HideNow();
		}
	}
}
