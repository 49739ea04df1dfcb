/*
 * Shows one serial number from the inspector list on a TextMeshPro label. The number is picked at
 * random on Start or by index for debugging, and the choice is mirrored to the debug info panel
 * when present.
 */
using UnityEngine;

public class MainSerialNumber : MonoBehaviour
{
		public TMPro.TextMeshPro serialNoText;
		public string[] serialNumbers;
		public int serialNoIndex = 0;

		private DebugInfoPanel infoPanel;

		private void Start()
		{
				infoPanel = FindObjectOfType<DebugInfoPanel>();
		        GenerateRandomSerialNumber();
		}

		public void GenerateRandomSerialNumber()
		{
				// The upper bound is exclusive, so every entry can be chosen; serialIndex in the
				// debug method must also be in range.
				serialNoIndex = UnityEngine.Random.Range(0, serialNumbers.Length);

				serialNoText.text = serialNumbers[serialNoIndex];
		        if (infoPanel != null)
		        {
		            infoPanel.serialNoInfo.text ="SerialNo: ("+serialNoIndex+") " +  serialNumbers[serialNoIndex];
		        }
		}

		public void GenerateDebugSerialNumber(int serialIndex)
		{
		        serialNoIndex = serialIndex;
				serialNoText.text = serialNumbers[serialNoIndex];

		        if (infoPanel != null)
		        {
		            infoPanel.serialNoInfo.text ="SerialNo: ("+serialNoIndex+") " +  serialNumbers[serialNoIndex];
		        }
		}
}
