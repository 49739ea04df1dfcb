using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

//Runs Coroutines even when inside gameobject is inactive
//Are you sure you need this? Keep in mind you can ignore Time.Scale with new WaitForSecondsRealtime
public class CoroutineRuner : MonoBehaviour
{
	private static CoroutineRuner _instance;

	private readonly List<CoroutineRelation> _runningCoroutines = new List<CoroutineRelation>();

	/// <summary>
	/// Links a started coroutine to its caller so all of a caller's delays can be stopped together.
	/// </summary>
	private class CoroutineRelation
	{
		public CoroutineRelation (object caller)
		{
			this.Caller = caller;
		}

		public object Caller {get; private set;}
		public Coroutine ServicedCoroutine { get; set; }
	}
	
	public delegate void DelayCallback ();

	public static CoroutineRuner I
	{
		get
		{
			if (_instance == null)
			{
				// Created on first access; the holder object is new and not marked to persist
				// across scene loads.
				Spawn ();
			}

			return _instance;
		}
	}
	
	private static void Spawn ()
	{
		GameObject go = new GameObject ("CoroutineHolder");
		_instance = go.AddComponent<CoroutineRuner> ();
	}

	/// <summary>
	/// Run a delayed function call
	/// </summary>
	/// <param name="caller">Whoever is making this calling (So in the future you can cancel it)</param>
	/// <param name="delay">Amount of seconds to wait</param>
	/// <param name="toCall">The function to call after the delay</param>
	/// <param name="useRealtime">Use WaitForSecondRealtime instead of WaitForSeconds</param>
	/// <returns></returns>
	public Coroutine RunDelayCoroutine (object caller, float delay, DelayCallback toCall, bool useRealtime = true)
	{
		CoroutineRelation newRelation = new CoroutineRelation (caller);
		// The relation is added before StartCoroutine because a zero delay can still finish only
		// after a yield, and removal needs it listed.
		_runningCoroutines.Add (newRelation);
		newRelation.ServicedCoroutine = StartCoroutine (CoR_Delayer(delay, toCall, useRealtime, newRelation));
		return newRelation.ServicedCoroutine;
	}

	private IEnumerator CoR_Delayer(float delay, DelayCallback toCall, bool useRealtime, CoroutineRelation cr)
	{
		if (useRealtime)
		{
			yield return new WaitForSecondsRealtime(delay);
		}
		else
		{
			yield return new WaitForSeconds(delay);;
		}

		if (toCall != null)
		{
			toCall.Invoke();
		}
		
		// Removed after the callback, so a callback that cancels by caller also finds this entry.
		_runningCoroutines.Remove(cr);
	}

	public void StopRunningCoroutine(Coroutine toStop)
	{
		if (toStop != null)
		{
			// Compares by reference; a coroutine not started by this runner is still stopped, just
			// without a list entry.
			CoroutineRelation cr = _runningCoroutines.FirstOrDefault(c => c.ServicedCoroutine == toStop);

			if (cr != null)
			{
				_runningCoroutines.Remove(cr);
			}
				
			StopCoroutine(toStop);
		}
		
		FlushEmptyRelations();
	}

	public void StopAllMyCoroutines(object caller)
	{
		// FindAll returns a copy, so removing from the list while looping over it is allowed.
		List<CoroutineRelation> relations = _runningCoroutines.FindAll(o => o.Caller == caller);

		if (relations != null && relations.Count > 0)
		{
			foreach (CoroutineRelation cr in relations)
			{
				if (cr.ServicedCoroutine != null)
				{
					StopCoroutine(cr.ServicedCoroutine);
				}

				_runningCoroutines.Remove(cr);
			}
		}
		
		FlushEmptyRelations();
	}

	public bool HasAnyCoroutineRunning(object caller)
	{
		FlushEmptyRelations();
		return _runningCoroutines.Any(o => o.Caller == caller);
	}
	
	//Clean up references it any
	private void FlushEmptyRelations()
	{
		int cnt = 0;
		
		for (int i = _runningCoroutines.Count - 1; i >= 0; i--)
		{
			// Entries with no caller or no coroutine handle are dropped.
			if (_runningCoroutines[i].Caller == null || _runningCoroutines[i].ServicedCoroutine == null)
			{
				_runningCoroutines.RemoveAt(i);
				cnt++;
			}
		}
	}
}
