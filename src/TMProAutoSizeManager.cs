using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using TMPro;

/// <summary>
/// Singleton that keeps auto-size groups and sets each group's max font to its members' smallest
/// auto-sized value.
/// </summary>
public class TMProAutoSizeManager : MonoBehaviour
{
	public static TMProAutoSizeManager Instance = null;

	public List<FontAutoSizeGroup> groupsToTrack = new List<FontAutoSizeGroup>();

	/// <summary>
	/// Must be called after adding the component; a second manager destroys itself.
	/// </summary>
	public void SetUp()
	{
		if (Instance == null)
		{
			Instance = this;
		}
		else if (Instance != this)
		{
			Destroy(gameObject);
		}
	}

	public void AddElement(TMProAutoSizeElement elementToAdd)
	{
		if(!(groupsToTrack.Exists((x) => x.groupName == elementToAdd.fontAutoSizeGroup)))
		{
			// The constructor receives the element; the following Add also appends it, which may
			// list it twice.
			groupsToTrack.Add(new FontAutoSizeGroup(elementToAdd.fontAutoSizeGroup, elementToAdd));

			//Add element to the newly created group
			groupsToTrack.Find((x) => x.groupName == elementToAdd.fontAutoSizeGroup).elementsToTrack.Add(elementToAdd);
		}
		else
		{
			groupsToTrack.Find((x) => x.groupName == elementToAdd.fontAutoSizeGroup).elementsToTrack.Add(elementToAdd);
		}
	}

	public void RemoveElement(TMProAutoSizeElement elementToRemove)
	{
		if (!(groupsToTrack.Exists((x) => x.groupName == elementToRemove.fontAutoSizeGroup)))
		{
			return;
		}

		groupsToTrack.Find((x) => x.groupName == elementToRemove.fontAutoSizeGroup).elementsToTrack.Remove(elementToRemove);
	}



	/// <summary>
	/// Cycle through ALL registered groups and If needed, adjust the size of all auto resizing elements
	/// </summary>
	public void RecalculateFontSizeValues()
	{
		CheckGroups();
	}

	/// <summary>
	/// Cycle through ONLY the group assigned to the given ID and If needed, adjust the size of all auto resizing elements
	/// </summary>
	/// <param name="groupID"></param>
	public void RecalculateFontSizeValues(string groupID)
	{
		CheckGroup(groupID);
	}



	void CheckGroups()
	{
		if (groupsToTrack.Count > 0)
		{
			foreach (var group in groupsToTrack)
			{
				CheckElementsInGroup(group);
			}
		}
	}

	/// <summary>
	/// Finds the supplied group out of the registered list and checks all elements in that group for size changing
	/// </summary>
	/// <param name="groupID"></param>
	void CheckGroup(string groupID)
	{
		FontAutoSizeGroup groupToCheck = groupsToTrack.FirstOrDefault(g => g.groupName == groupID);

		if (groupToCheck != null)
		{
			CheckElementsInGroup(groupToCheck);
		}
	}

	void CheckElementsInGroup(FontAutoSizeGroup groupToCheck)
	{
		if (groupToCheck.elementsToTrack.Count > 0)
		{
			foreach (var element in groupToCheck.elementsToTrack)
			{
				// Reset first so a group can grow again once a long text is gone.
				element.ResetFontSize();
			}

			// 300 is the ceiling; sizes above it never lead.
			int smallestSize = 300;

			foreach (var element in groupToCheck.elementsToTrack.ToList())
			{
				if (element == null)
				{
					groupToCheck.elementsToTrack.Remove(element);
				}
				else
				{
					if (element.CurrentTextSize() < smallestSize)
					{
						// Floored so every member gets a whole number, e.g. 23.7 becomes 23.
						smallestSize = (int)Mathf.Floor(element.CurrentTextSize());
					}
				}
			}

			foreach (var element in groupToCheck.elementsToTrack)
			{
				element.AdjustFontSize(smallestSize);
			}
		}
	}
}
