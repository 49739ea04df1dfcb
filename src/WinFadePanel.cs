/*
 * Tells the scene's ModulesManager that the win animation has finished, and logs in debug builds
 * if none is found.
 */
using UnityEngine;

public class WinFadePanel : MonoBehaviour
{
	private void WinAnimFinished()
	{
		var modulesManager = FindObjectOfType<ModulesManager>();
		if (modulesManager != null)
		{
			modulesManager.SetWinAnimFinished();
		}
		else
		{
			if (Debug.isDebugBuild) Debug.Log("Cannot find Modules Manager - that is really bad");
		}
	}

}
