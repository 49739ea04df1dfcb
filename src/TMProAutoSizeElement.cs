/*
 * Joins its TextMeshProUGUI to a named size group held by TMProAutoSizeManager, so every element
 * in the group gets the same maximum font size. OnEnable creates the manager if none exists,
 * registers once and triggers a recalculation. Disabling or destroying the object unregisters it.
 */
using UnityEngine;
using TMPro;

public class TMProAutoSizeElement : MonoBehaviour
{
	public string fontAutoSizeGroup = "1";

	private TextMeshProUGUI myTextComponent;
	private bool isSubscribed;


	private float originalMaxSize;
	void Awake()
	{
		myTextComponent = gameObject.GetComponent<TextMeshProUGUI>();
		// Kept so ResetFontSize can lift the group cap before the manager measures again.
		originalMaxSize = myTextComponent.fontSizeMax;
		myTextComponent.enableAutoSizing = true;
	}

	public float CurrentTextSize()
	{
		if(myTextComponent != null)
		{
			return myTextComponent.fontSize;
		}
		else
		{
			Debug.Log("No text component found on this gameobject. Returning 300 as default value");
			// 300 equals the manager's starting smallest size, so this fallback never lowers the
			// group's size.
			return(300);
		}
	}


	public void AdjustFontSize(float newFontSize)
	{

		if (myTextComponent != null)
		{
			myTextComponent.fontSizeMax = newFontSize;
			myTextComponent.ForceMeshUpdate();
		}
	}

	public void ResetFontSize()
	{
		if (myTextComponent != null)
		{
			myTextComponent.fontSizeMax = originalMaxSize;
			myTextComponent.ForceMeshUpdate();
		}
	}

	void SubsribeToGroup()
	{
		if(!isSubscribed)
		{
			TMProAutoSizeManager.Instance.AddElement(this);
			isSubscribed = true;
		}

		if (myTextComponent == null)
		{
			myTextComponent = GetComponent<TextMeshProUGUI>();
		}
	}

	/// <summary>
	/// Recalculates every group, not only the one this element belongs to.
	/// </summary>
	public void OnTextTranslated()
	{
		TMProAutoSizeManager.Instance.RecalculateFontSizeValues();
	}

	void OnEnable()
	{
		if(TMProAutoSizeManager.Instance == null)
		{
			GameObject gmo = new GameObject("TextAutoSizeManager");
			gmo.AddComponent<TMProAutoSizeManager>();
			gmo.GetComponent<TMProAutoSizeManager>().SetUp();

			SubsribeToGroup();
		}
		else
		{
			SubsribeToGroup();
		}

		TMProAutoSizeManager.Instance.RecalculateFontSizeValues();
	}

	/// <summary>
	/// Both this and OnDestroy unregister; a second removal finds nothing to remove.
	/// </summary>
	void OnDisable()
	{
		TMProAutoSizeManager.Instance.RemoveElement(this);
		isSubscribed = false;
	}

	void OnDestroy()
	{
		TMProAutoSizeManager.Instance.RemoveElement(this);
		isSubscribed = false;
	}
}
