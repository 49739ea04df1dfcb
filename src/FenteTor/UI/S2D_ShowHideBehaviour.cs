/*
 * Base class for the show/hide behaviours. Awake initializes the component, and when it is not
 * visible on start, clears the flag and hands over to the subclass's HideOnAwake. Subclasses keep
 * _isVisible current themselves, and IsVisible exposes it.
 */
using UnityEngine;

namespace FenteTor.UI
{
	public abstract class S2D_ShowHideBehaviour : S2D_Component
	{
		[SerializeField, ReadOnly] protected bool _isVisible = true;
		[Tooltip ("When the scene is loaded is this visible or not. Will call HideOnAwake if set to false")]
		[SerializeField] protected bool _visibleOnStart = true;


		public bool IsVisible
		{
			get {  return _isVisible; }
		}
		
		/// <summary>
		/// The number of seconds a show or hide transition takes.
		/// </summary>
		public abstract float TimeToShow { get; }
		public abstract float TimeToHide { get; }
		
		public abstract void Show(float delay = 0, bool useCustomDuration = false, float customDuration = .5f);
		public abstract void Hide(bool deactivateOnEnd = true, float delay = 0, bool useCustomDuration = false, float customDuration = .3f);
		public abstract void HideOnAwake();

		public virtual void Awake()
		{
			CheckInitialized();
			
			if (!_visibleOnStart)
			{
				_isVisible = false;
				HideOnAwake();
			}
		}
	}
}
