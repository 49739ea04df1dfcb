/*
 * Switches a serialized set of scene objects on or off together; SceneElementsEnabler turns them
 * all on in Awake and can switch them later through EnableObjects and DisableObjects.
 */
using UnityEngine;

[System.Serializable]
public class EnablebleSceneElement
{
	[SerializeField] private GameObject _controlledGameObject;

	public GameObject ControlledGameObject { get { return _controlledGameObject; } }

	public void EnableObject()
	{
		_controlledGameObject.SetActive(true);
	}

	public void DisableObject()
	{
		_controlledGameObject.SetActive(false);
	}
}

public class SceneElementsEnabler : MonoBehaviour
{
	/// <summary>
	/// Every entry needs its object assigned, since the loops call SetActive on it directly.
	/// </summary>
	[SerializeField] private EnablebleSceneElement[] _controlledElements;

	void Awake()
	{
		EnableObjects();
	}

	public void EnableObjects()
	{
		foreach (var body in _controlledElements)
		{
			body.EnableObject();
		}
	}

	public void DisableObjects()
	{
		foreach (var body in _controlledElements)
		{		
			body.DisableObject();
		}
	}
}
