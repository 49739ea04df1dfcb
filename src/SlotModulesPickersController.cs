/*
 * Drives the module pickers for a row of slots. It builds a list whose first entry is a "random"
 * choice and cycles each picker through that list, skipping modules already shown by another
 * picker. Slots beyond the available count are locked back to the random entry.
 */
using UnityEngine;
using System.Collections.Generic;
using I2.Loc;
using FenteTor.UI;

public class SlotModulesPickersController : MonoBehaviour
{
	public SlotModulePicker[] SlotModulePickers;

	private List<ModuleDeffinition> allModules;

	[TermsPopup]
	public string _randomTerm;

	void Start()
	{
		// Index 0 must stay the random entry, because the cycling and locking code below treats
		// allModules[0] as the one choice that may repeat across pickers.
		allModules = new List<ModuleDeffinition>();

		allModules.Add(new ModuleDeffinition("random", ModuleDifficultyFlag.Tutorial, _randomTerm));
		allModules.AddRange(ModuleDefinitions.ModuleListForVersionState(true));

		foreach (var modulePicker in SlotModulePickers)
		{
			modulePicker.SetUpPicker(allModules[0]);
		}

		SetAvailableSlots(3);
	}

	public void SlotOptionUp(SlotModulePicker modulePicker)
	{
		int current = allModules.IndexOf(modulePicker.currentModule);

		if(current+1 >= allModules.Count)
		{
			modulePicker.DisplayModule(allModules[0]);
			return;
		}

		ModuleDeffinition next;

		int offset = 1;
		bool foundModule;
		do
		{
			foundModule = true;

			if (current+offset >= allModules.Count)
			{
				next = allModules[0];
				break;
			}

			next = allModules[current + offset];

			// Random is never skipped. Example: with list [random, A, B, C], this picker on A and
			// another on B, offset 1 hits the taken B, and offset 2 gives C.
			if(next == allModules[0])
			{
				break;
			}

			foreach (var picker in SlotModulePickers)
			{
				if(picker.currentModule == next)
				{
					offset++;
	
					foundModule = false;
					break;
				}
			}
		} while (!foundModule);
		
		modulePicker.DisplayModule(next);
	}

	public void SlotOptionDown(SlotModulePicker modulePicker)
	{
		int current = allModules.IndexOf(modulePicker.currentModule);

		// Stepping down from random starts at Count, so current - offset lands on the last entry.
		// The search cannot pass below index 0, because reaching it stops the loop.
		if (current == 0)
		{
			current = allModules.Count;
		}

		ModuleDeffinition next;

		int offset = 1;
		bool foundModule;
		do
		{
			foundModule = true;

			next = allModules[current - offset];

			if (next == allModules[0])
			{
				break;
			}

			foreach (var picker in SlotModulePickers)
			{
				if (picker.currentModule == next)
				{
					offset++;

					foundModule = false;
					break;
				}
			}
		} while (!foundModule);

		modulePicker.DisplayModule(next);
	}

	/// <summary>
	/// Only 3, 4 and 6 change the pickers, and those branches index six pickers. Any other value
	/// only resets focus.
	/// </summary>
	public void SetAvailableSlots(int noOfSlots)
	{
		if(noOfSlots == 3)
		{
			for (var i = 0; i < 3; i++)
			{
				SlotModulePickers[i].SetUnlocked();
			}

			for (var i = 3; i < 6; i++)
			{
				SlotModulePickers[i].SetLocked(allModules[0]);
			}
		}
		else if(noOfSlots == 4)
		{
			for (var i = 0; i < 4; i++)
			{
				SlotModulePickers[i].SetUnlocked();
			}

			for (var i = 4; i < 6; i++)
			{
				SlotModulePickers[i].SetLocked(allModules[0]);
			}
		}
		else if(noOfSlots == 6)
		{
			foreach (var modulePicker in SlotModulePickers)
			{
				modulePicker.SetUnlocked();
			}
		}

		SelfSpawnSingletonGO<FocusNavigationManager>.I.ResetFocusSituation(0.1f);
	}
}
