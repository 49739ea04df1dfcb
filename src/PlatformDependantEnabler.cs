/*
 * On Awake, deactivates its GameObject when the current platform is one whose checkbox is cleared,
 * and otherwise sets it active. Each platform has its own inspector flag, and all flags default to
 * true.
 */
using UnityEngine;

/// <summary>
/// Shuts down the GO if we're not the current platform
/// </summary>
public class PlatformDependantEnabler : MonoBehaviour
{
	[Header("Active on")]
	[SerializeField] private bool _PC = true;
	[SerializeField] private bool _Mac = true;
	[SerializeField] private bool _Linux = true;
		
	[Space(5)]
	[SerializeField] private bool _NintendoSwitch = true;
	[SerializeField] private bool _PS4 = true;
	[SerializeField] private bool _Xbox = true;
	
	[Space(5)]
	[SerializeField] private bool _Android = true;
	[SerializeField] private bool _iOS = true;
	[SerializeField] private bool _AppleTV = true;

	private void Awake()
	{
		bool value = true;
		
		// Current has a single value, so at most one branch can match and the order of the checks
		// does not matter. Example: if _Android is cleared and Current is Android, value becomes
		// false.
		if (!_PC && Platform.Current == PlatformType.PC)
		{
			value = false;
		}
		else if (!_Mac && Platform.Current == PlatformType.Mac)
		{
			value = false;
		}
		else if (!_Linux && Platform.Current == PlatformType.Linux)
		{
			value = false;
		}
		else if (!_NintendoSwitch && Platform.Current == PlatformType.Nintendo)
		{
			value = false;
		}
		else if (!_PS4 && Platform.Current == PlatformType.PS4)
		{
			value = false;
		}
		else if (!_Xbox && Platform.Current == PlatformType.XBOX)
		{
			value = false;
		}
		else if (!_Android && Platform.Current == PlatformType.Android)
		{
			value = false;
		}
		else if (!_iOS && Platform.Current == PlatformType.iOS)
		{
			value = false;
		}
		else if (!_AppleTV && Platform.Current == PlatformType.AppleTV)
		{
			value = false;
		}

		// When value is true, the object is already active because Awake is running, so this call
		// changes nothing.
		gameObject.SetActive(value);
	}
}
