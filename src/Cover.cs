/*
 * Plain data record pairing a cover's name and main prefab path with a color index and the
 * matching border prefab path.
 */
using UnityEngine;

public class Cover
{

		public string CoverName { get; set; }
		public string PrefabPath { get; set; }
		public int ColorIndex { get; set; }
		public string BorderCoverPrefab{ get; set; }

		public Cover(string _coverName, string _prefabPath, int _colorIndex, string _borderCoverPath){
				CoverName = _coverName;
				PrefabPath = _prefabPath;
				ColorIndex = _colorIndex;
				BorderCoverPrefab = _borderCoverPath;
		}
		
}
