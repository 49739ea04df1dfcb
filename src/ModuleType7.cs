/*
 * Runs a wire-and-plate puzzle. On Start it picks one encoded setup from one of two tables, chosen
 * by the scene's explosive type, and parses it into slot colours plus the required plus plates,
 * minus plates and wire cuts. It then spawns a wire into each filled slot and flags the required
 * parts. Each T07Wire calls WireCut when it is cut, and that method reads the shared plate and
 * wire lists to call ResolveDisarm on the Module. Those lists are filled only by SetUpWires, so
 * setup must finish before any wire is cut.
 */
using System.Collections.Generic;
using Rnd = UnityEngine.Random;
using UnityEngine;

public class ModuleType7 : MonoBehaviour {

	public Transform[] wireSlots;
	public GameObject[] wirePrefabs;
	public Color[] possibleWireColors;
	int[] chosenWireColors;

	List<T07ConnectorPlate> allPlusPlates;
	List<T07ConnectorPlate> allMinusPlates;
	List<T07Wire> allWires;
	List<int> requiredPlusPlates;
	List<int> requiredMinusPlates;
	List<int> requiredWiresCut;

	Module module;
	DebugInfoPanel infoPanel;
	InitialExplosive explosive;

	/// <summary>
	/// Each entry has four '/'-separated comma lists: one colour index per slot, where -1 leaves
	/// the slot empty, then the slots whose plus plates, minus plates and wires are required. For
	/// example "-1,1,1,1,-1,-1/1/3/2" fills slots 1 to 3 with colour 1 and requires slot 1's plus
	/// plate, slot 3's minus plate and cutting wire 2.
	/// </summary>
	string[] possibleWireSetupsA = new string[]{"-1,1,1,1,-1,-1/1/3/2",  
		"4,4,4,-1,-1,-1/0/2/1", 
		"0,0,0,-1,-1,-1/0/2/1", 
		"-1,0,1,2,1,-1/4/2/1,2,3,4", 
		"-1,1,5,2,1,-1/4/1/1,2,3,4", 
		"-1,-1,4,0,4,-1/2,4/3/2,4", 
		"1,4,5,4,-1,-1/1,3/2/1,3", 
		"5,1,5,5,0,-1/4/0/0,1,2,3,4", 
		"2,2,0,4,2,-1/4/0/0,1,2,3,4", 
		"0,3,3,3,5,-1/4/0/0,1,2,3,4", 
		"0,3,3,0,5,-1/0,3/4/1,2,4", 
		"1,0,3,0,5,-1/1,3/4/0,2,4", 
		"1,2,3,2,5,-1/1,3/0/0,1,2,3,4", 
		"1,4,3,2,2,-1/3,4/0/0,1,2,3,4"}; 

	string[] possibleWireSetupsB = new string[]{"-1,-1,2,2,2,-1/4/2/3", 
		"-1,-1,-1,3,3,3/5/3/4", 
		"-1,5,5,5,-1,-1/3/1/2", 
		"-1,0,1,2,1,-1/2/4/1,2,3,4", 
		"-1,1,5,2,1,-1/1/4/1,2,3,4", 
		"-1,-1,4,0,4,-1/3/2,4/2,4", 
		"1,4,5,4,-1,-1/2/1,3/1,3", 
		"4,1,1,4,1,-1/0/4/0,1,2,3,4", 
		"4,0,0,4,0,-1/0/4/0,1,2,3,4", 
		"4,1,4,4,0,-1/0/4/0,1,2,3,4", 
		"0,2,1,0,5,-1/0,3/0/1,2,4", 
		"4,0,3,0,4,-1/1,3/0/0,2,4", 
		"1,2,3,2,5,-1/0/1,3/0,1,2,3,4", 
		"3,0,3,2,2,-1/0/3,4/0,1,2,3,4"}; 

	// Use this for initialization
	void Start () {
		module = GetComponent<Module>();
		infoPanel = FindObjectOfType<DebugInfoPanel>();
		explosive = FindObjectOfType<InitialExplosive>();

		if( module.isRandomlyGenerated ) {
			RandomSetup();
		}
		else if( !module.isRandomlyGenerated ) {
			NonRandomSetup( module.exampleIndex );
		}
	}

	void RandomSetup() {
		int explosiveIndex = explosive.explosiveTypeIndex;

		string chosenWireSetup = string.Empty;
		// Only explosive indexes 0 to 4 select a table; the chosen entry's index is stored in
		// module.exampleIndex so the debug panel can show it.
		if( explosiveIndex == 0 || explosiveIndex == 1 || explosiveIndex == 3 ) {
			int randNum = Rnd.Range(0, possibleWireSetupsA.Length);
			module.exampleIndex = randNum;
			chosenWireSetup = possibleWireSetupsA[randNum];
		}
		else if( explosiveIndex == 2 || explosiveIndex == 4 ) {
			int randNum = Rnd.Range(0, possibleWireSetupsB.Length);
			module.exampleIndex = randNum;
			chosenWireSetup = possibleWireSetupsB[randNum];
		}

		UnwrapWireSetupString( chosenWireSetup );
		SetUpWires();
		if( module == null ) {
			module = GetComponent<Module>();
		}
		module.DisableInternalClickability();
	}

	void NonRandomSetup( int exampleIndex ) {
		RandomSetup();
	}

	void UnwrapWireSetupString( string wireSetupString ) {
		// The string needs at least four '/'-separated sections, or the indexing below throws.
		string[] sections = wireSetupString.Split('/');
		string[] wireColors = sections[0].Split(',');
		string[] requiredPlus = sections[1].Split(',');
		string[] requiredMinus = sections[2].Split(',');
		string[] requiredWires = sections[3].Split(',');

		chosenWireColors = MyTools.ConvertStringArrayToInt( wireColors );
		// Plus
		requiredPlusPlates = new List<int>(requiredPlus.Length);
		requiredPlusPlates.AddRange(MyTools.ConvertStringArrayToInt(requiredPlus));
		// Minus
		requiredMinusPlates = new List<int>(requiredMinus.Length);
		requiredMinusPlates.AddRange(MyTools.ConvertStringArrayToInt(requiredMinus));
		// Wires
		requiredWiresCut = new List<int>(requiredWires.Length);
		requiredWiresCut.AddRange(MyTools.ConvertStringArrayToInt(requiredWires));

		// On debugger panel
		if( infoPanel != null ) {
			string debugText = this.name + ", EXAMPLE: " + module.exampleIndex + 
				" / pluses: " + PrintIntList(requiredPlusPlates) + 
				"  minuses: " + PrintIntList(requiredMinusPlates) + 
				"  wires: " + PrintIntList(requiredWiresCut);
			infoPanel.UpdateModuleInfo( transform.parent.name, debugText );
		}
	}

	void SetUpWires() {
		// Shuffling gives each slot a random prefab; wirePrefabs and chosenWireColors both need at
		// least as many entries as wireSlots.
		MyTools.ShuffleInPlace(wirePrefabs);
		allWires = new List<T07Wire>();
		allPlusPlates = new List<T07ConnectorPlate>();
		allMinusPlates = new List<T07ConnectorPlate>();

		for( int i = 0; i < wireSlots.Length; i++ ) {
			// If the slot is not empty
			if( chosenWireColors[i] != -1 ) {
				// Plates are collected only for filled slots, so the plate checks ignore empty
				// ones; required flags are matched by slot index, not list position.
				GameObject wireInstance = Instantiate( wirePrefabs[i], wireSlots[i] );
				wireInstance.transform.localPosition = Vector3.zero;
				wireInstance.transform.localScale = Vector3.one;
				T07Wire wireScript = wireInstance.GetComponentInChildren<T07Wire>();
				wireScript.SetUpWire( this, i, possibleWireColors[chosenWireColors[i]] );
				allWires.Add(wireScript);
				allPlusPlates.Add(wireScript.myPlusConnector);
				allMinusPlates.Add(wireScript.myMinusConnector);
				if( requiredWiresCut.Contains(i) ) {
					wireScript.isRequired = true;
				}
				if( requiredPlusPlates.Contains(i) ) {
					wireScript.myPlusConnector.isRequired = true;
				}
				if( requiredMinusPlates.Contains(i) ) {
					wireScript.myMinusConnector.isRequired = true;
				}
			}
			else if( chosenWireColors[i] == -1 ) {
				// A required index that points at an empty slot can never be satisfied, so debug
				// builds log it.
				if( Debug.isDebugBuild && requiredWiresCut.Contains(i) ) {
					Debug.LogError("Wire required to be cut is disabled in pool");
				}
				if( Debug.isDebugBuild && requiredPlusPlates.Contains(i) ) {
					Debug.LogError("Plus plate required to be pressed is disabled in pool");
				}
				if( Debug.isDebugBuild && requiredMinusPlates.Contains(i) ) {
					Debug.LogError("Minus plate required to be pressed is disabled in pool");
				}
			}
		}
	}

	/// <summary>
	/// Called by a wire right after it marks itself cut. A wire that isn't required always gives
	/// ResolveDisarm(false). For a required wire with mismatched plates it calls
	/// ResolveDisarm(false), then also ResolveDisarm(true) if that cut completed the required set.
	/// With matching plates it calls ResolveDisarm(true) only once every required wire is cut, and
	/// otherwise does nothing.
	/// </summary>
	public void WireCut( T07Wire wireWhichWasCut ) {
		// If the wire is required
		if( wireWhichWasCut.isRequired ) {
			if( !AreOnlyRequiredPlatesPressed() ) {
				module.ResolveDisarm(false);
				if( AreAllReuiredWiresCut() ) {
					module.ResolveDisarm(true);
				}
			}
			else if( AreOnlyRequiredPlatesPressed() && AreAllReuiredWiresCut() ) {
				module.ResolveDisarm(true);
			}
		}
		// If the wires not required
		else {
			module.ResolveDisarm(false);
		}
	}

	/// <summary>
	/// True only when the pressed plates equal the required ones exactly: if only slot 1's plus
	/// plate is required, pressing it alone passes, while leaving it up or also pressing another
	/// plate fails.
	/// </summary>
	bool AreOnlyRequiredPlatesPressed() {
		foreach( T07ConnectorPlate activePlate in allPlusPlates ) {
			if( activePlate.isRequired && !activePlate.isPressed ) {
				return false;
			}
			if( !activePlate.isRequired && activePlate.isPressed ) {
				return false;
			}
		}
		foreach( T07ConnectorPlate activePlate in allMinusPlates ) {
			if( activePlate.isRequired && !activePlate.isPressed ) {
				return false;
			}
			if( !activePlate.isRequired && activePlate.isPressed ) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Only wires in filled slots are checked; with no required wires this returns true.
	/// </summary>
	bool AreAllReuiredWiresCut() {
		foreach( T07Wire activeWire in allWires ) {
			if( activeWire.isRequired && !activeWire.wasCut ) {
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// Builds a space-separated list with a trailing space, e.g. {1,3} gives "1 3 ".
	/// </summary>
	string PrintIntList( List<int> list ) {
		string output = string.Empty;
		for ( int i = 0; i < list.Count; i++ ) {
			output += list[i] + " ";
		}
		return output;
	}

	/// <summary>
	/// Resets every plate to its up look without playing the disconnect sound.
	/// </summary>
	void SetDisarmed() {
		foreach( T07ConnectorPlate plate in allPlusPlates ) {
			plate.InactiveAfterDisarm();
		}
		foreach( T07ConnectorPlate plate in allMinusPlates ) {
			plate.InactiveAfterDisarm();
		}
	}

}
