/*
 * Debug overlay of text lines for six module slots and the bomb parts, cleared and hidden at
 * start. UpdateModuleInfo routes a slot's text by its exact name. SetVisible and SetInvisible
 * switch every Text and the panel Image on or off, and move the panel between two fixed positions.
 */
using UnityEngine;
using UnityEngine.UI;

public class DebugInfoPanel : MonoBehaviour
{
    public Text[] slotInfos;
    public Text coverInfo;
    public Text batteryInfo;
    public Text serialNoInfo;
    public Text explosiveInfo;
    
    #region Unity Functions
    
    private void Start()
    {
        for (int i = 0; i < slotInfos.Length; i++)
        {
            slotInfos[i].text = string.Empty;
        }
        SetInvisible();
    }
    
    #endregion
    
    #region Update Functions
    
    /// <summary>
    /// Only the names ModuleSlot1 to ModuleSlot6 match, writing to slotInfos[0] to [5] with an M1
    /// to M6 prefix; any other name is ignored. slotInfos therefore needs at least six entries.
    /// </summary>
    public void UpdateModuleInfo(string slotName, string textToDisplay)
    {
        if (slotName == "ModuleSlot1")
        {
            slotInfos[0].text = "M1: " + textToDisplay;
        }
        else if (slotName == "ModuleSlot2")
        {
            slotInfos[1].text = "M2: " + textToDisplay;
        }
        else if (slotName == "ModuleSlot3")
        {
            slotInfos[2].text = "M3: " + textToDisplay;
        }
        else if (slotName == "ModuleSlot4")
        {
            slotInfos[3].text = "M4: " + textToDisplay;
        }
        else if (slotName == "ModuleSlot5")
        {
            slotInfos[4].text = "M5: " + textToDisplay;
        }
        else if (slotName == "ModuleSlot6")
        {
            slotInfos[5].text = "M6: " + textToDisplay;
        }
    }
    
    public void SetVisible()
    {   
        for (int i = 0; i < slotInfos.Length; i++)
        {
            slotInfos[i].enabled = true;
        }
        coverInfo.enabled = true;
        batteryInfo.enabled = true;
        serialNoInfo.enabled = true;
        explosiveInfo.enabled = true;
        GetComponent<Image>().enabled = true;
        // The visible and hidden positions differ only in the sign of y, 194 against -194.
        GetComponent<RectTransform>().anchoredPosition = new Vector2(-223, 194);
    }

    public void SetInvisible()
    {
        for (int i = 0; i < slotInfos.Length; i++)
        {
            slotInfos[i].enabled = false;
        }
        coverInfo.enabled = false;
        batteryInfo.enabled = false;
        serialNoInfo.enabled = false;
        explosiveInfo.enabled = false;
        GetComponent<Image>().enabled = false;
        GetComponent<RectTransform>().anchoredPosition = new Vector2(-223, -194);
    }
    
    #endregion
}
