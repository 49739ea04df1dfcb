/*
 * Controls the removable cover over the main part. On Start it picks one of the cover definitions,
 * spawns its main prefab under this object and the matching border prefab under the scene's
 * "BorderCover" object, then counts every CoverScrew in the scene. Each ScrewUnscrewed call lowers
 * that count; at zero it plays the move-away animation and sound and starts the defuse timer.
 * AdjustTickSoundOnTimer and DestroyCover then change the tick sound, raise stress, destroy the
 * cover and unload its sprite.
 */
using System;
using System.Collections;
using UnityEngine;

public class MainCover : MonoBehaviour
{
        /// <summary>
        /// Entries come in pairs per color that share a ColorIndex and a border prefab, so the
        /// border always matches the main cover's color.
        /// </summary>
        public Cover[] covers = new[]{new Cover("GreenCover4", "Covers-Main/Prefabs/Cover4Green", 0, "Covers-Border/Prefabs/BorderCoverGreen"),
                                            new Cover("GreenCover6", "Covers-Main/Prefabs/Cover6Green", 0, "Covers-Border/Prefabs/BorderCoverGreen"),
                                            new Cover("RedCover4", "Covers-Main/Prefabs/Cover4Red", 1, "Covers-Border/Prefabs/BorderCoverRed"),
                                          new Cover("RedCover6", "Covers-Main/Prefabs/Cover6Red", 1, "Covers-Border/Prefabs/BorderCoverRed"),
                                          new Cover("BlueCover4", "Covers-Main/Prefabs/Cover4Blue", 2, "Covers-Border/Prefabs/BorderCoverBlue"),
                                          new Cover("BlueCover6", "Covers-Main/Prefabs/Cover6Blue", 2, "Covers-Border/Prefabs/BorderCoverBlue")};

        public AudioClip moveAwaySound;

        public bool KeepCoverInEditor;
        public int CoverTypeIndex = 0;
		/// <summary>
		/// Set true once both cover prefabs are spawned and set false in AdjustTickSoundOnTimer.
		/// </summary>
		public bool isCoverOn = false;
		
		private Animator animator;
        private CameraNavigation camNavigation;
        private Transform borderCoverTransform;
        private DistractionEffects distrEff;

        private int screwsLeft;

        private DebugInfoPanel infoPanel;

        private UnityEngine.Object coverSprite;

		private void Start()
		{
		        animator = GetComponent<Animator>();
		        camNavigation = FindObjectOfType<CameraNavigation>();
		        infoPanel = FindObjectOfType<DebugInfoPanel>();

		        distrEff = FindObjectOfType<DistractionEffects>();
		        borderCoverTransform = GameObject.Find("BorderCover").GetComponent<Transform>();

		        // The index must be chosen before SpawnCover reads covers[CoverTypeIndex]; screws
		        // are counted after spawning, so any CoverScrew inside the spawned prefab is
		        // included.
		        GenerateRandomCover();
		        SpawnCover();

		        screwsLeft = FindObjectsOfType<CoverScrew>().Length;
		}

        public void GenerateRandomCover()
        {
	        CoverTypeIndex = UnityEngine.Random.Range(0, covers.Length);
	        if (infoPanel != null)
		        {
		                infoPanel.coverInfo.text = "Cover: (" + CoverTypeIndex + ") " + covers[CoverTypeIndex].CoverName;
		        }
        }

        /// <summary>
        /// Changes only the index and debug text; the cover is spawned only from Start, so a cover
        /// already in the scene stays as it is.
        /// </summary>
        public void GenerateDebugCover(int coverIndex)
        {
            CoverTypeIndex = coverIndex;
            if (infoPanel != null)
            {
                infoPanel.coverInfo.text = "Cover: (" + CoverTypeIndex + ") " + covers[CoverTypeIndex].CoverName;
            }
        }

        public void ScrewUnscrewed()
        {
		        screwsLeft--;
		        if (screwsLeft <= 0)
		        {
		                animator.SetTrigger("moveAway");
		                NonSpawnSingletonGO<FocusPointer>.I.HidePointer(0f);
		                SoundManager.Instance.PlayRandomizedSfx(moveAwaySound, 0.8f, 1.2f, true, 1f);

		                // The defuse timer is optional; without it only a debug-build log is
		                // written and the rest of the sequence still runs.
		                DefuseTimer defTimer = FindObjectOfType<DefuseTimer>();

		                if (defTimer != null)
		                {
		                	    defTimer.StartTimer();
		                }
		                else if (Debug.isDebugBuild)
		                {
		                        Debug.Log("Defuse Timer script or object not found. Cannot start timer");
		                }

		                FindObjectOfType<CoverInstruction>().StopCountdown();

		                GameStats.SendCustomEvent("coverRemoved");
		        }
        }

        /// <summary>
        /// Navigation buttons are disabled while the cover is on. Both prefabs are parented with
        /// their world position kept and then snapped to their parent's origin.
        /// </summary>
        private void SpawnCover()
        {
	        DisableNavButtons();

	        //spawn the cover for the main part
	        GameObject cover = Instantiate(Resources.Load(covers[CoverTypeIndex].PrefabPath, typeof(GameObject))) as GameObject;
	        cover.transform.parent = transform;
	        cover.transform.localPosition = Vector3.zero;

	        //spawn the corresponding border cover
	        GameObject border = Instantiate(Resources.Load(covers[CoverTypeIndex].BorderCoverPrefab, typeof(GameObject))) as GameObject;
	        border.transform.parent = borderCoverTransform;
	        border.transform.localPosition = Vector3.zero;

	        isCoverOn = true;
        }

        private void DisableNavButtons()
        {
            camNavigation.DisableAllNavButtons(false);
        }

        private void EnableNavButtons()
        {
            OverlayBehaviour overlayBeh = FindObjectOfType<OverlayBehaviour>();

            // While the quit dialog is open, navigation stays disabled and focus is not reset.
            if (overlayBeh != null && overlayBeh.QuitDialogShown)
            {
                return;
            }
            camNavigation.EnableAllNavButtons();

            // reset focus situation
            SelfSpawnSingletonGO<FenteTor.UI.FocusNavigationManager>.I.ResetFocusSituation(0.5f, true);
            NonSpawnSingletonGO<FocusPointer>.I.ShowPointer(0.6f);
        }

        /// <summary>
        /// Called from an event on the cover animation.
        /// </summary>
        private void AdjustTickSoundOnTimer()
        {
            FindObjectOfType<CountDownTimer>().AdjustTickSoundForCoverRemoval();
            isCoverOn = false;

            distrEff.AdjustStress(true, 0.1f);
        }

        /// <summary>
        /// The sprite is captured from the first child before that child is destroyed, so the
        /// coroutine can still unload the asset after the object is gone.
        /// </summary>
        private void DestroyCover()
        {
        		coverSprite = transform.GetChild(0).GetComponent<SpriteRenderer>().sprite;
        		Destroy(transform.GetChild(0).gameObject);
            FindObjectOfType<DistractionEffects>().SetVigneteSortingOrderPostCoverRemoval();

            StartCoroutine(UnloadCoverSprite());
        }

        private IEnumerator UnloadCoverSprite()
        {
        		// The one-second delay lets the deferred Destroy complete before the sprite asset
        		// is unloaded.
        		yield return new WaitForSeconds(1f);

        		Resources.UnloadAsset(coverSprite);

        		// Polls once per frame until the unused-asset sweep finishes, then forces a
        		// managed garbage collection.
        		AsyncOperation unload = Resources.UnloadUnusedAssets();

        		while(!unload.isDone)
        		{
        				yield return null;                
        		}

        		GC.Collect();
        }
}
