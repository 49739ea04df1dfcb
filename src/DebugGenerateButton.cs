/*
 * Debug panel that lets a tester pick each bomb part as either a random roll or a fixed entry,
 * then rebuilds the situation from those picks. Start finds the scene objects and spawns one
 * slot-picker row per module slot under slotPickers. It then fills the four part dropdowns, and
 * GenerateNewModules later reads every dropdown in turn. In each dropdown option 0 is Random and
 * option n maps to list index n-1, so each option list must stay in the same order as the array it
 * is built from.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class DebugGenerateButton : MonoBehaviour
{
    public GameObject slotPickers;
    public Dropdown coverDropdown;
    public Dropdown batteryDropdown;
    public Dropdown serialDropdown;
    public Dropdown explosiveDropdown;

    public GameObject dropdownsPrefab;

    private ModulesManager modulesManager;
    private MainCover cover;
    private MainBattery battery;
    private MainSerialNumber serialNo;
    private InitialExplosive initialExplosive;
    private DistractionEffects distractionEff;

    /// <summary>
    /// Type dropdowns of the spawned slot rows, in slot order; the dropdown at index i here drives
    /// module slot i in GenerateNewModules.
    /// </summary>
    private List<Dropdown> typeDropdowns = new List<Dropdown>();
    
    #region Unity Functions
    
    private void Start()
    {
        cover = FindObjectOfType<MainCover>();
        battery = FindObjectOfType<MainBattery>();
        serialNo = FindObjectOfType<MainSerialNumber>();
        initialExplosive = FindObjectOfType<InitialExplosive>();
        distractionEff = FindObjectOfType<DistractionEffects>();
        modulesManager = FindObjectOfType<ModulesManager>();
        // Spawns one row per module slot; SetTextLabels gets i + 1, so the first row reads SLOT 1
        // while it stays slot 0 internally.
        for(int i = 0; i < modulesManager.moduleSlots.Length; i++)
        {
            GameObject dropdowns = Instantiate(dropdownsPrefab);
            dropdowns.transform.SetParent(slotPickers.transform, false);
            DebugSlotPickersBehaviour debugSlot = dropdowns.GetComponent<DebugSlotPickersBehaviour>();
            debugSlot.SetTextLabels(i + 1);
            typeDropdowns.Add(debugSlot.typeDropdown);
        }
        // Options are cleared first so the dropdown holds only Random plus one entry per array
        // item, keeping option index n matched to array index n-1.
        coverDropdown.ClearOptions();
        coverDropdown.AddOptions(coverOptions());
        batteryDropdown.ClearOptions();
        batteryDropdown.AddOptions(batteryOptions());
        serialDropdown.ClearOptions();
        serialDropdown.AddOptions(serialNoOptions());
        explosiveDropdown.ClearOptions();
        explosiveDropdown.AddOptions(explosiveOptions());
    }
    
    #endregion

    #region Module Picker
    
    /// <summary>
    /// Example: coverDropdown.value 3 calls GenerateDebugCover(2), the third entry of cover.covers;
    /// value 0 rolls a random cover instead.
    /// </summary>
    public void GenerateNewModules()
    {
        if (coverDropdown.value == 0)
        {
            cover.GenerateRandomCover();
        }    
        else
        {
            cover.GenerateDebugCover(coverDropdown.value - 1);
        }
        
        if (batteryDropdown.value == 0)
        {
            battery.GenerateRandomBattery();
        }    
        else
        {
            battery.GenerateDebugBattery(batteryDropdown.value - 1);
        }
        
        if (serialDropdown.value == 0)
        {
            serialNo.GenerateRandomSerialNumber();
        }    
        else
        {
            serialNo.GenerateDebugSerialNumber(serialDropdown.value - 1);
        }
        
       
        if (explosiveDropdown.value == 0)
        {
            initialExplosive.GenerateRandomExplosive();
        }    
        else
        {
            initialExplosive.GenerateDebugExplosive(explosiveDropdown.value - 1);
        }
        // The module situation is reset before the slots are regenerated, and the timer and stress
        // are set only after every slot has been filled.
        modulesManager.ResetSituation();
        for(int i = 0; i < typeDropdowns.Count; i++)
        {
            if (typeDropdowns[i].value == 0)
            {
                modulesManager.GenerateRandomModule(i);
            }
            else
            {
                if (typeDropdowns[i].value != 0)
                {
                    // Dropdown value n loads the GameObject prefab at
                    // ModuleDefinitions.modulesList[n-1].LoadPath from Resources and hands it to
                    // slot i.
                    modulesManager.GenerateDebugModule(i, Resources.Load(ModuleDefinitions.modulesList[typeDropdowns[i].value - 1].LoadPath, typeof(GameObject)) as GameObject);
                }
            }
        }
        modulesManager.SetStartingTimer();
        distractionEff.ResetStress();
        // Releases Resources assets that are no longer referenced after the rebuild.
        Resources.UnloadUnusedAssets();
    }
    
    #endregion

    #region Lists
    
    /// <summary>
    /// Builds the labels as Random followed by each cover name, so label k+1 describes covers[k].
    /// </summary>
    private List<string> coverOptions()
    {
        List<string> options = new List<string>();
        options.Add("Random");
        for(int i = 0; i < cover.covers.Length; i++)
        {
            options.Add(cover.covers[i].CoverName);
        }
        return options;
    }

    private List<string> batteryOptions()
    {
        List<string> options = new List<string>();
        options.Add("Random");
        for (int i = 0; i < battery.batteryPaths.Length; i++)
        {
            // The Batteries/ folder prefix is removed from each path for display; for example
            // Batteries/AA would show as AA.
            options.Add(battery.batteryPaths[i].Replace("Batteries/", string.Empty));
        }
        return options;
    }

    private List<string> serialNoOptions()
    {
        List<string> options = new List<string>();
        options.Add("Random");
        for (int i = 0; i < serialNo.serialNumbers.Length; i++)
        {
            // Labels keep the zero-based array index, so the option labelled "0 - ..." sits at
            // dropdown value 1.
            options.Add(i + " - " +serialNo.serialNumbers[i]);
        }
        return options;
    }
    private List<string> explosiveOptions()
    {
        List<string> options = new List<string>();
        options.Add("Random");
        for (int i = 0; i < initialExplosive.eplosivePrefabsPaths.Length; i++)
        {
            options.Add(i + " - "+ initialExplosive.eplosivePrefabsPaths[i].Replace("Explosives/", string.Empty));
        }
        return options;
    }
    
    #endregion
}
