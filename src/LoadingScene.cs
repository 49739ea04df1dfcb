#region Using Directives

using UnityEngine;

#endregion

/// <summary>
/// Intermediate scene that fades the menu music, hides the cursor and then loads
/// AppState.sceneToLoad.
/// </summary>
public class LoadingScene : MonoBehaviour
{
	private void Start()
	{
		if (MenuBackgroundTicks.Instance != null)
		{
			MenuBackgroundTicks.Instance.FadeOutMusic(5f);
		}

		SoftwareCursor.DisableCursor("startingNewGame");

		MenuBackgroundSketches sketches = FindObjectOfType<MenuBackgroundSketches>();
		if (sketches != null)
		{
			Destroy(sketches.gameObject);
		}
	}

	/// <summary>
	/// Sent by name from the MenuElementDecipher on this object when its reveal ends; only then does
	/// the target scene load.
	/// </summary>
	private void OnDecypherFinished()
	{
		LevelManager.Instance.LoadLevel(AppState.Instance.sceneToLoad);
	}
}
