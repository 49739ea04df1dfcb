/*
 * One slot row of the debug generator: a label set by whoever spawns it, and a dropdown listing
 * Random and then each module available for the current version state.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugSlotPickersBehaviour : MonoBehaviour
{
    public Text typeText;
    public Dropdown typeDropdown;

    #region Unity Functions

    private void Start()
    {
        typeDropdown.ClearOptions();
        typeDropdown.AddOptions(moduleOptions());
    }
    
    #endregion
    
    #region Public Functions
        
    public void SetTextLabels(int slotNumber)
    {
        typeText.text = "SLOT " + slotNumber + " TYPE:";
    }
    
    #endregion
    
    #region Private Functions
    
    private List<string> moduleOptions()
    {
        List<string> options = new List<string>();
        options.Add("Random");
        // Each label is the module's load path with the _Prefabs/ prefix removed; option n stands
        // for module n-1 of this list.
        foreach (ModuleDeffinition module in ModuleDefinitions.ModuleListForVersionState(true))
        {
            options.Add(module.LoadPath.Replace("_Prefabs/", string.Empty));
        }
        return options;
    }
    
    #endregion
}
