/*
 * Picks which modules fill a given number of slots. PullModulesForSlots first asks
 * ModuleListForVersionState for the modules the current unlock state allows. It splits them by
 * difficulty flag into shuffled pools, then draws from those pools according to AppState's current
 * module difficulty. When a pool is too small, or the difficulty matches no branch, it falls back
 * to the full twelve-module list whatever the unlock state. ModuleDeffinition is the record each
 * list holds: a load path, a difficulty flag and a name translation key.
 */
using System.Collections.Generic;
using UnityEngine;

public class ModuleDefinitions : MonoBehaviour
{
    /// <summary>
    /// Overwritten with the unlock-dependent list on each PullModulesForSlots call. Other readers
    /// see the list from the last pull, or an empty list before the first one.
    /// </summary>
    public static List<ModuleDeffinition> modulesList = new List<ModuleDeffinition>(6);

    /// <summary>
    /// Reads AppState.Instance here and, through ModuleListForVersionState, AppModel.Instance, so
    /// both must be ready before the call. The result is a new list that is shuffled once more
    /// before it is returned, so slot order does not follow pool order.
    /// </summary>
    public static List<ModuleDeffinition> PullModulesForSlots(int noOfSlots)
    {
        List<ModuleDeffinition> modulesPulledForSlots = new List<ModuleDeffinition>(6);

        modulesList = ModuleListForVersionState(false);

        // Pools are shuffled first, so taking the leading entries gives a random pick with no
        // repeats inside one pool.
        List<ModuleDeffinition> tutorial = modulesList.FindAll(x => (x.ModuleDifficulty == ModuleDifficultyFlag.Tutorial));
        MyTools.ShuffleInPlace(tutorial);
        // The normal pool also takes tutorial modules. With the full list it holds 10 modules: 7
        // normal plus 3 tutorial.
        List<ModuleDeffinition> normal = modulesList.FindAll(x => (x.ModuleDifficulty == ModuleDifficultyFlag.Normal || x.ModuleDifficulty == ModuleDifficultyFlag.Tutorial));
        MyTools.ShuffleInPlace(normal);

        // The full list has 2 expert modules. The first-time and free-retail lists have none, so
        // any branch that indexes expert[0] throws there.
        List<ModuleDeffinition> expert = modulesList.FindAll(x => (x.ModuleDifficulty == ModuleDifficultyFlag.Expert));
        MyTools.ShuffleInPlace(expert);

        if (AppState.Instance.currentModuleDifficulty == ModulesDifficulty.Tutorial)
        {
            // Example: under FreeNoReview the tutorial pool has 3 modules. So 3 slots get all of
            // them, and 4 slots drop to the full list.
            if (tutorial.Count >= noOfSlots)
            {
                for (int i = 0; i < noOfSlots; i++)
                {
                    modulesPulledForSlots.Add(tutorial[i]);
                }
            }
            else
            {
                // The fallback ignores the unlock state and returns all twelve modules, more than
                // the slots asked for.
                modulesPulledForSlots.AddRange(ModuleListForVersionState(true));

                if (Debug.isDebugBuild)
                {
                    Debug.LogWarning("Too little modules with selected difficulty. This should not occur! Returning full list");
                }
            }
        }
        else if (AppState.Instance.currentModuleDifficulty == ModulesDifficulty.Beginner)
        {
            // Under FreeWithReview this pool has 5 entries (3 tutorial, 2 normal), so up to 5
            // slots are served from it.
            if (normal.Count >= noOfSlots)
            {
                for (int i = 0; i < noOfSlots; i++)
                {
                    modulesPulledForSlots.Add(normal[i]);
                }
            }
            else
            {
                modulesPulledForSlots.AddRange(ModuleListForVersionState(true));

                if (Debug.isDebugBuild)
                {
                    Debug.LogWarning("Too little modules with selected difficulty. This should not occur! Returning full list");
                }
            }
        }
        else if (AppState.Instance.currentModuleDifficulty == ModulesDifficulty.Normal)
        {
            // Only 3, 4 or 6 slots fill anything here; any other count returns an empty list.
            // Indexing past the end of a short list throws, and the catch falls back to the full
            // list alone.
            try
            {
                // Three slots take no expert module, while 4 and 6 slots take exactly one.
                // Example: under FreeWithReview the expert pool is empty, so 4 slots add three
                // normal modules, then throw at expert[0] and return the full list.
                if (noOfSlots == 3)
                {
                    modulesPulledForSlots.Add(normal[0]);
                    modulesPulledForSlots.Add(normal[1]);
                    modulesPulledForSlots.Add(normal[2]);
                }
                else if (noOfSlots == 4)
                {
                    modulesPulledForSlots.Add(normal[0]);
                    modulesPulledForSlots.Add(normal[1]);
                    modulesPulledForSlots.Add(normal[2]);
                    modulesPulledForSlots.Add(expert[0]);
                }
                else if (noOfSlots == 6)
                {
                    modulesPulledForSlots.Add(normal[0]);
                    modulesPulledForSlots.Add(normal[1]);
                    modulesPulledForSlots.Add(normal[2]);
                    modulesPulledForSlots.Add(normal[3]);
                    modulesPulledForSlots.Add(normal[4]);
                    modulesPulledForSlots.Add(expert[0]);
                }
            }
            catch (System.Exception e)
            {
                // Entries added before the throw are dropped, so the result is the full list alone.
                modulesPulledForSlots.Clear();
                modulesPulledForSlots.AddRange(ModuleListForVersionState(true));

                if (Debug.isDebugBuild)
                {
                    Debug.LogWarning(e + "Too little modules with selected difficulty. This should not occur! Returning full list");
                }
            }
        }
        else if (AppState.Instance.currentModuleDifficulty == ModulesDifficulty.Expert)
        {
            try
            {
                // Same slot counts as the Normal branch, weighted toward expert: 3 slots take one
                // expert module and 6 take two. Six slots therefore need both expert modules of
                // the full list to avoid the fallback. Other counts leave the list empty.
                if (noOfSlots == 3)
                {
                    modulesPulledForSlots.Add(normal[0]);
                    modulesPulledForSlots.Add(normal[1]);
                    modulesPulledForSlots.Add(expert[0]);
                }
                else if (noOfSlots == 4)
                {
                    modulesPulledForSlots.Add(normal[0]);
                    modulesPulledForSlots.Add(normal[1]);
                    modulesPulledForSlots.Add(normal[2]);
                    modulesPulledForSlots.Add(expert[0]);
                }
                else if (noOfSlots == 6)
                {
                    modulesPulledForSlots.Add(normal[0]);
                    modulesPulledForSlots.Add(normal[1]);
                    modulesPulledForSlots.Add(normal[2]);
                    modulesPulledForSlots.Add(normal[3]);
                    modulesPulledForSlots.Add(expert[0]);
                    modulesPulledForSlots.Add(expert[1]);
                }
            }
            catch (System.Exception e)
            {
                // Clearing drops the picks made before the throw, so the fallback result holds no
                // duplicates.
                modulesPulledForSlots.Clear();
                modulesPulledForSlots.AddRange(ModuleListForVersionState(true));

                if (Debug.isDebugBuild)
                {
                    Debug.LogWarning(e + "Too little modules with selected difficulty. This should not occur! Returning full list");
                }
            }
        }
        else
        {
            if (Debug.isDebugBuild)
            {
                // Reached for any other ModulesDifficulty value. The full list is used, not the
                // unlock-dependent one.
                Debug.Log("Correct difficulty not found. Returning all modules");
            }
            modulesPulledForSlots.AddRange(ModuleListForVersionState(true));
        }

        //pull on last time to rearange
        MyTools.ShuffleInPlace(modulesPulledForSlots);

        return modulesPulledForSlots;
    }

    /// <summary>
    /// Builds all three lists anew on each call, so a caller may change the returned list without
    /// affecting later calls. overrideToFull skips the unlock check.
    /// </summary>
    public static List<ModuleDeffinition> ModuleListForVersionState(bool overrideToFull)
    {
        List<ModuleDeffinition> fullModulesList = new List<ModuleDeffinition>()
        {
            new ModuleDeffinition("_Prefabs/ModuleType1", ModuleDifficultyFlag.Normal, "Modules/Module01_BlinkingButtons"),
            new ModuleDeffinition("_Prefabs/ModuleType2", ModuleDifficultyFlag.Expert, "Modules/Module02_5LetterCode"),
            new ModuleDeffinition("_Prefabs/ModuleType3", ModuleDifficultyFlag.Normal, "Modules/Module03_Pizza"),
            new ModuleDeffinition("_Prefabs/ModuleType4", ModuleDifficultyFlag.Normal, "Modules/Module04_4RotatingDiscs"),
            new ModuleDeffinition("_Prefabs/ModuleType5", ModuleDifficultyFlag.Normal, "Modules/Module05_15ButtonsAndLight"),
            new ModuleDeffinition("_Prefabs/ModuleType6", ModuleDifficultyFlag.Normal, "Modules/Module06_Trap"),
            new ModuleDeffinition("_Prefabs/ModuleType7", ModuleDifficultyFlag.Tutorial, "Modules/Module07_Wires"),
            new ModuleDeffinition("_Prefabs/ModuleType8", ModuleDifficultyFlag.Normal, "Modules/Module08_ElectricLocks"),
            new ModuleDeffinition("_Prefabs/ModuleType9", ModuleDifficultyFlag.Tutorial, "Modules/Module09_TrippleSafe"),
            new ModuleDeffinition("_Prefabs/ModuleType10", ModuleDifficultyFlag.Normal, "Modules/Module10_24Dots"),
            new ModuleDeffinition("_Prefabs/ModuleType11", ModuleDifficultyFlag.Expert, "Modules/Module11_3Dials"),
            new ModuleDeffinition("_Prefabs/ModuleType12", ModuleDifficultyFlag.Tutorial, "Modules/Module12_MusicalSymbols"),
        };

        // Holds only the three tutorial-flagged modules.
        List<ModuleDeffinition> firstTimeModulesList = new List<ModuleDeffinition>()
        {
            new ModuleDeffinition("_Prefabs/ModuleType7", ModuleDifficultyFlag.Tutorial, "Modules/Module07_Wires"),
            new ModuleDeffinition("_Prefabs/ModuleType9", ModuleDifficultyFlag.Tutorial, "Modules/Module09_TrippleSafe"),
            new ModuleDeffinition("_Prefabs/ModuleType12", ModuleDifficultyFlag.Tutorial, "Modules/Module12_MusicalSymbols"),
        };

        // Adds two normal-flagged modules to the three tutorial ones, giving five in all with no
        // expert module.
        List<ModuleDeffinition> freeRetailGameModules = new List<ModuleDeffinition>()
        {
            new ModuleDeffinition("_Prefabs/ModuleType7" , ModuleDifficultyFlag.Tutorial, "Modules/Module07_Wires"),
            new ModuleDeffinition("_Prefabs/ModuleType9" , ModuleDifficultyFlag.Tutorial, "Modules/Module09_TrippleSafe"),
            new ModuleDeffinition("_Prefabs/ModuleType12", ModuleDifficultyFlag.Tutorial, "Modules/Module12_MusicalSymbols"),

            new ModuleDeffinition("_Prefabs/ModuleType6" , ModuleDifficultyFlag.Normal, "Modules/Module06_Trap"),
            new ModuleDeffinition("_Prefabs/ModuleType10", ModuleDifficultyFlag.Normal, "Modules/Module10_24Dots")
        };

        if (overrideToFull)
        {
            return fullModulesList;
        }

        // Maps three unlock states to lists. Any other state falls through to the first-time list.
        GameUnlockType gameUnlockState = AppModel.Instance.GameUnlockState();

        if (gameUnlockState == GameUnlockType.FreeNoReview)
        {
            return firstTimeModulesList;
        }
        else if (gameUnlockState == GameUnlockType.FreeWithReview)
        {
            return freeRetailGameModules;
        }
        else if (gameUnlockState == GameUnlockType.FullUnlocked)
        {
            return fullModulesList;
        }

        return firstTimeModulesList;
    }
}   //END OF CLASS

/// <summary>
/// Plain record for one module. The constructor sets every value, but the public setters leave them
/// writable.
/// </summary>
public class ModuleDeffinition
{
    public ModuleDeffinition(string _loadPath, ModuleDifficultyFlag _diffFlag, string _translationKey)
    {
        LoadPath = _loadPath;
        ModuleDifficulty = _diffFlag;
        ModuleNameTranslationKey = _translationKey;
    }

    public string LoadPath { get; set; }

    public ModuleDifficultyFlag ModuleDifficulty { get; set; }

    public string ModuleNameTranslationKey { get; set; }


}
