/*
 * Works like the explosive holder but for batteries, with no small-screen variant. It picks a
 * battery path at random on Start or by debug index, destroys the old child and instantiates the
 * prefab centered under this transform. When a debug info panel exists, it shows the choice there.
 */
using System;
using UnityEngine;

public class MainBattery : MonoBehaviour
{
		public string[] batteryPaths;

		public int batteryTypeIndex = 0;

		private DebugInfoPanel infoPanel;

    
		private void Start()
		{
				infoPanel = FindObjectOfType<DebugInfoPanel>();
		        GenerateRandomBattery();
		}

		public void GenerateRandomBattery()
		{
				RemoveOldChild();

		        // The maximum is excluded, so every entry of batteryPaths can be picked; an empty
		        // array makes the lookup below throw.
		        batteryTypeIndex = UnityEngine.Random.Range(0, batteryPaths.Length);

				GameObject battery = Instantiate(Resources.Load(batteryPaths[batteryTypeIndex], typeof(GameObject))) as GameObject;
		        battery.transform.SetParent(transform, false);
		        battery.transform.localPosition = Vector3.zero;

		        if (infoPanel != null)
		        {
		            infoPanel.batteryInfo.text = "Battery: ("+batteryTypeIndex+") " + batteryPaths[batteryTypeIndex].Replace("Batteries/", string.Empty);
		        }
		}

		/// <summary>
		/// batteryIndex must lie within batteryPaths; it replaces batteryTypeIndex before the
		/// prefab is loaded.
		/// </summary>
		public void GenerateDebugBattery(int batteryIndex)
		{
		        RemoveOldChild();

		        batteryTypeIndex = batteryIndex;

		        GameObject battery = Instantiate(Resources.Load(batteryPaths[batteryTypeIndex], typeof(GameObject))) as GameObject;
		        battery.transform.SetParent(transform, false);
		        battery.transform.localPosition = Vector3.zero;


		        if (infoPanel != null)
		        {
		        	    infoPanel.batteryInfo.text = "Battery: ("+batteryTypeIndex+") " + batteryPaths[batteryTypeIndex].Replace("Batteries/", string.Empty);
		        }
		}

		private void RemoveOldChild()
		{
		        if (transform.childCount > 0)
		        {
		                GameObject oldChild = transform.GetChild(0).gameObject;
		                if (oldChild != null)
		                {
		                        Destroy(oldChild);
		                }
		        }
		}
}
