/*
 * Builds one labelled dropdown row per custom module slot and, on save, turns each row's choice
 * into a module definition stored in the shared app state. UpdateNoOfSlots must run before
 * SaveCustomModules, because saving only reads the dropdowns that UpdateNoOfSlots created.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CustomModuleGenerator : MonoBehaviour
{
    public GameObject slotPickers;
    public GameObject dropdownsPrefab;
    public Text infoText;

    private List<Dropdown> typeDropdowns = new List<Dropdown>();

    public void UpdateNoOfSlots(int noOfSlots)
    {
        foreach (var typeDropdown in typeDropdowns)
        {
            // Destroys each dropdown's parent object, which only takes effect at frame end. The
            // list is cleared at once, so saving never reads rows that are about to go.
            Destroy(typeDropdown.transform.parent.gameObject);
        }
        typeDropdowns.Clear();

        for (int i = 0; i < noOfSlots; i++)
        {
            GameObject newDropDown = Instantiate(dropdownsPrefab);
            newDropDown.transform.SetParent(slotPickers.transform, false);

            DebugSlotPickersBehaviour slotPickerBhvr = newDropDown.GetComponent<DebugSlotPickersBehaviour>();
            slotPickerBhvr.SetTextLabels(i + 1);
            typeDropdowns.Add(slotPickerBhvr.typeDropdown);
        }

    }

    public void SaveCustomModules()
    {
        AppState.Instance.customModulesList.Clear();
        List<ModuleDeffinition> moduleList = ModuleDefinitions.ModuleListForVersionState(true);

        for (int i = 0; i < typeDropdowns.Count; i++)
        {
            // Choice 0 picks a random module, which may repeat another slot's pick. Choice n maps
            // to moduleList[n - 1], so choice 3 gives the third module.
            if (typeDropdowns[i].value == 0)
            {
                AppState.Instance.customModulesList.Add(moduleList[UnityEngine.Random.Range(0, moduleList.Count)]);
            }
            else if (typeDropdowns[i].value != 0)
            {
                AppState.Instance.customModulesList.Add(moduleList[typeDropdowns[i].value - 1]);
            }
        }
        AppState.Instance.useCustomModules = true;
        infoText.text = "Modules saved. You can click start now...";
        // Invoke finds the reset method by its name string, so renaming ResetInfoText stops the
        // four-second clear.
        Invoke("ResetInfoText", 4);
    }


    void ResetInfoText()
    {
        infoText.text = String.Empty;
    }
}
