using System;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Replaces multiple bool properties with one single checker object
/// Also allows subscription to action when the IsDisabled value changes
/// </summary>
public class DisabledChecker
{
	private readonly List<string> _disabledReasons = new List<string>();
	public delegate void D_DisableStateChanged(bool isDisabled);
	public event D_DisableStateChanged E_DisableStateChanged;

	//Does not send the delegate event
	public DisabledChecker()
	{
		// Set here because the list starts empty; the other constructor sets it through
		// AddDisableReason.
		IsEnabled = true;
	}
	
	//Uses the contructor to call a AddDisableReason, meaning it sends delegate event
	public DisabledChecker(string disableReason)
	{
		AddDisableReason(disableReason);
	}

	public bool IsDisabled
	{
		// Disabled while at least one distinct reason is held.
		get { return _disabledReasons.Count > 0; }
	}

	public bool IsEnabled { get; private set; }

	public void AddDisableReason (string disableReason)
	{
		// Captured before any change so the event fires only on a switch from enabled to disabled.
		bool wasDisabled = IsDisabled;
		
		if (string.IsNullOrEmpty(disableReason))
		{
			throw new ArgumentOutOfRangeException("disableReason", "DisableReason cannot be en empty string");
		}
		
		// Duplicate reasons are ignored, so one Remove undoes any number of identical Adds.
		if (!_disabledReasons.Contains(disableReason))
		{
			_disabledReasons.Add(disableReason);
			
			//Must be updated after add/remove
			IsEnabled = !IsDisabled;
		}
		
		//The E_ call has to be here unless you want to send the event every check
		if (IsDisabled && !wasDisabled && E_DisableStateChanged != null)
		{
			E_DisableStateChanged(true);
		}
	}

	/// <summary>
	/// forceReenable drops every reason, whatever reason is passed.
	/// </summary>
	public void RemoveDisableReason(string disableReason, bool forceReenable = false)
	{
		bool wasDisabled = IsDisabled;
		
		if (forceReenable)
		{
			_disabledReasons.Clear();
			IsEnabled = !IsDisabled;
		}
		else if (_disabledReasons.Contains(disableReason))
		{
			_disabledReasons.Remove(disableReason);
			
			//Must be updated after add/remove
			IsEnabled = !IsDisabled;
		}
		
		//The E_ call has to be here unless you want to send the event every check
		if (!IsDisabled && wasDisabled && E_DisableStateChanged != null)
		{
			E_DisableStateChanged(false);
		}
	}
}
