/*
 * Spawns one explosive prefab as this object's child. The prefab is picked at random on Start, or
 * by index for debugging. Both generate methods destroy the previous child and load the chosen
 * path from Resources, adding a suffix on small screens. They then center the instance under this
 * transform and, if the scene has a debug info panel, show the index and shortened path there.
 */
using System;
using UnityEngine;

public class InitialExplosive : MonoBehaviour
{

		public string[] eplosivePrefabsPaths;

		public string bigFontSuffix;

		public int explosiveTypeIndex = 0;

		private DebugInfoPanel infoPanel;

    
		private void Start()
		{
				infoPanel = FindObjectOfType<DebugInfoPanel>();
		        GenerateRandomExplosive();
		}

		public void GenerateRandomExplosive()
		{
				RemoveOldChild();

		        // Range with int bounds excludes the maximum, so with 4 paths the index is 0 to 3;
		        // an empty array gives 0 and the lookup below throws.
		        explosiveTypeIndex = UnityEngine.Random.Range(0, eplosivePrefabsPaths.Length);

		        string pathToLoad = eplosivePrefabsPaths[explosiveTypeIndex];

		        if (AppModel.Instance.IsSmallScreen())
		        {
		        		pathToLoad += bigFontSuffix;
		        }

				GameObject explosive = Instantiate(Resources.Load(pathToLoad, typeof(GameObject))) as GameObject;
		        explosive.transform.SetParent(transform, false);
		        explosive.transform.localPosition = Vector3.zero;

		        if (infoPanel != null)
		        {
		            // Uses the unsuffixed entry, so index 2 shows "Explosive: (2) " followed by
		            // that path minus its "Explosives/" prefix, even on small screens.
		            infoPanel.explosiveInfo.text = "Explosive: ("+explosiveTypeIndex+") " + eplosivePrefabsPaths[explosiveTypeIndex].Replace("Explosives/", string.Empty);
		        }
		}

		/// <summary>
		/// explosiveIndex must be a valid index into eplosivePrefabsPaths or the lookup throws.
		/// </summary>
		public void GenerateDebugExplosive(int explosiveIndex)
		{
		        RemoveOldChild();

		        explosiveTypeIndex = explosiveIndex;

		        string pathToLoad = eplosivePrefabsPaths[explosiveTypeIndex];

		        if (AppModel.Instance.IsSmallScreen())
		        {
		        		pathToLoad += bigFontSuffix;
		        }

		        GameObject explosive = Instantiate(Resources.Load(pathToLoad, typeof(GameObject))) as GameObject;
		        explosive.transform.SetParent(transform, false);
		        explosive.transform.localPosition = Vector3.zero;


		        if (infoPanel != null)
		        {
		        	    infoPanel.explosiveInfo.text = "Explosive: ("+explosiveTypeIndex+") " + eplosivePrefabsPaths[explosiveTypeIndex].Replace("Explosives/", string.Empty);
		        }
		}

		/// <summary>
		/// Destroys only the child at index 0; Destroy takes effect at the end of the current
		/// frame.
		/// </summary>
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
