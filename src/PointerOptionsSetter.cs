/*
 * Only stores two inspector flags; Start does nothing.
 */
using UnityEngine;
using FenteTor.UI;


public class PointerOptionsSetter : MonoBehaviour
{
	[Header("General Setup")]
	public bool isPointerVisible;

	[Header("Apple TV")]
	public bool allowExitHome;

	void Start ()
	{
	}
}
