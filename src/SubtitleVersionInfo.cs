/*
 * On Start, passes an empty string to the MenuElementDecipher on this object.
 */
using UnityEngine;
using I2.Loc;

public class SubtitleVersionInfo : MonoBehaviour
{
	[TermsPopup]
	public string demoVersionRootKey;

	void Start()
	{
		string versionText = string.Empty;
		GetComponent<MenuElementDecipher>().ApplyCustomText(versionText);
	}
}
