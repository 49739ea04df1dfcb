/*
 * Fills every module slot, using random definitions pulled for the slot count or the custom list
 * from AppState. It sums each module's TimeToDisarm into the countdown it hands to the main timer.
 * Modules call back into it for time penalties and, after each disarm, for an end check. When
 * every slot's module is disarmed it runs the win sequence: it freezes input and timers, updates
 * totals in preferences and sends analytics. After a short camera and music sequence it loads the
 * win scene once SetWinAnimFinished has been called.
 */
using System.Collections;
using UnityEngine;
using System.Collections.Generic;
using FenteTor.UI;

public class ModulesManager : MonoBehaviour
{
        public LevelManager levelManager;

		public Transform[] moduleSlots;

        public AudioClip winnerMusic;


        private CountDownTimer mainTimer;
        private TimeSubtractionDisplay subtracitonDisplay;

        /// <summary>
        /// Definitions pulled by ResetSituation, one per slot, read by slot index.
        /// </summary>
        private List<ModuleDeffinition> modulesToSpawn;

        /// <summary>
        /// When true, GenerateRandomModule keeps a slot's existing module and only adds its time;
        /// both generation paths clear it after running.
        /// </summary>
        private bool generateDebugOnStart;

        /// <summary>
        /// Running sum in seconds of the slot modules' TimeToDisarm values, reset by ResetSituation
        /// and handed to the main timer.
        /// </summary>
        private int timeTillBoom = 0;

        private int[] prefabIndexes;

        private OverlayBehaviour overlayBehaviour;

        /// <summary>
        /// Set by SetWinAnimFinished; EndGameToWin waits on it before loading the win scene.
        /// </summary>
        private bool WinAnimFinished;

		  private void Start()
	    {
		      mainTimer = FindObjectOfType<CountDownTimer>();
		      subtracitonDisplay = FindObjectOfType<TimeSubtractionDisplay>();

	        if (!AppState.Instance.useCustomModules)
	        {
	                GenerateAllRandomModules();
	        }
	        else
	        {
	                GenerateModulesFromList(AppState.Instance.customModulesList);
	        }

        // Looked up after generation; it is first used in CheckForEndGameConditions when a module
        // is disarmed.
        overlayBehaviour = FindObjectOfType<OverlayBehaviour>();
	    }

	    private void GenerateAllRandomModules()
	    {
	            ResetSituation();

	            for (int i = 0; i < moduleSlots.Length; i++)
	            {
	                    GenerateRandomModule(i);
	            }

	            // Runs after all slots are filled, so the timer gets the full sum: 4 slots at 120
	            // seconds each set it to 480.
	            SetStartingTimer();

	            generateDebugOnStart = false;
	    }

	    private void GenerateModulesFromList(List<ModuleDeffinition> customList)
	    {
	            ResetSituation();

	            for (int i = 0; i < moduleSlots.Length; i++)
	            {
	                    // The custom list needs at least one entry per slot; entry i goes into
	                    // slot i.
	                    var newModulePrefab = Resources.Load(customList[i].LoadPath, typeof(GameObject)) as GameObject;
	                    GenerateDebugModule(i, newModulePrefab);
	            }

	            SetStartingTimer();

	            generateDebugOnStart = false;
	    }

	        public void ResetSituation()
	        {
	                timeTillBoom = 0;
	                // Must run before GenerateRandomModule, which indexes modulesToSpawn by slot.
	                modulesToSpawn = ModuleDefinitions.PullModulesForSlots(moduleSlots.Length);
	        }

	        public void GenerateRandomModule(int slotIndex)
	        {
	                var oldModule = moduleSlots[slotIndex].GetComponentInChildren<Module>();

	                if (generateDebugOnStart && oldModule != null)
	                {
	                        timeTillBoom += oldModule.TimeToDisarm();
	                }
	                else
	                {
	                        if (oldModule != null)
	                        {
	                                // Destroy is deferred to the end of the frame; the replacement
	                                // is added to the same slot right away.
	                                Destroy(oldModule.gameObject);
	                        }

	                        var newModule = (Instantiate(Resources.Load(modulesToSpawn[slotIndex].LoadPath, typeof(GameObject))) as GameObject);
	                        newModule.transform.parent = moduleSlots[slotIndex];
	                        newModule.transform.localPosition = Vector3.zero;
	                        // Position and scale are reset because assigning parent directly keeps
	                        // the world transform.
	                        newModule.transform.localScale = Vector3.one;

	                        timeTillBoom += newModule.GetComponent<Module>().TimeToDisarm();
	                }
	        }

	        public void GenerateDebugModule(int slotIndex, GameObject prefab)
	        {
	                var oldModule = moduleSlots[slotIndex].GetComponentInChildren<Module>();

	                if (oldModule != null)
	                {
	                        Destroy(oldModule.gameObject);
	                }

	                var newModule = Instantiate(prefab);
	                newModule.transform.parent = moduleSlots[slotIndex];
	                newModule.transform.localPosition = Vector3.zero;
	                newModule.transform.localScale = Vector3.one;

	                var debugMod = newModule.GetComponent<Module>();
	                debugMod.isRandomlyGenerated = true;

	                timeTillBoom += newModule.GetComponent<Module>().TimeToDisarm();
	        }

	        public void SetStartingTimer()
	        {
	                mainTimer.SetUpTimer(timeTillBoom);
	        }

	        public void SubtractTimeFromTimer(int secondsToSubtract)
	        {
	                mainTimer.SubtractTimeOnFail(secondsToSubtract);
	        }

	        public void CheckForEndGameConditions()
	        {
	                int noOfDisarmedMod = 0;

	                foreach (Transform trans in moduleSlots)
	                {
	                        Module module = trans.GetComponentInChildren<Module>();

	                        // Every slot must hold a Module here, or the isArmed read throws.
	                        if (!module.isArmed)
	                        {
	                                noOfDisarmedMod++;
	                        }
	                }

	                if(Debug.isDebugBuild)
			{
				Debug.Log("Number of disarmed modules: "+noOfDisarmedMod);
			}

	                // With 4 slots and 3 disarmed, the overlay zooms out; only when all 4 are
	                // disarmed does the win sequence start.
	                if (noOfDisarmedMod >= moduleSlots.Length)
	                {
	                        BombDefused();
	                }
	                else
	                {
	        		        overlayBehaviour.ZoomOut(1.2f,false);
	                }
	        }

	        public void BombDefused()
	        {
	                StartCoroutine(EndGameToWin());
	        }

	        public void SetWinAnimFinished()
	        {
	        		WinAnimFinished = true;
	        }

	        private IEnumerator EndGameToWin()
			{
			        // Stops every raycaster so that taps no longer reach scene elements during the
			        // sequence.
			        var touchScripts = FindObjectsOfType<S2D_Raycaster>();
			        foreach (var t in touchScripts)
			        {
			                t.StopRaycasting();
			        }

			        // The main timer stops before its remaining time is read below, so timeToSpare
			        // is the value at the moment of defusing.
			        mainTimer.StopTimer();

			        NonSpawnSingletonGO<FocusPointer>.I.IsAvailable = false;
			        NonSpawnSingletonGO<FocusPointer>.I.HidePointer(0f);
			        SoftwareCursor.DisableCursorTillNextScene();

			        DefuseTimer timer = FindObjectOfType<DefuseTimer>();
			        if (timer != null)
			        {
			                timer.StopTimerAndRecordScore();
			        }
			        else if (Debug.isDebugBuild)
			        {
			                Debug.Log("Defuse Timer script or object not found. Cannot stop timer");
			        }

			        AppState.Instance.timeToSpare = mainTimer.currentTimeLeft;
			        // The starting civilian count, cast to a whole number, is stored as the number
			        // saved.
			        AppState.Instance.savedOrKilledCivilians = (int)FindObjectOfType<CivilianCasulties>().startingCivilians;

			        int previousWonCount = PrefsManager.GetTotalGamesWonCount();
			        // Persistent totals: games won goes up by one, and this game's saved civilians
			        // are added to the stored total.
			        PrefsManager.SetTotalGamesWonCount(previousWonCount + 1);
			        if(Debug.isDebugBuild)
			        {
			                Debug.Log("New total won count set to: " + PrefsManager.GetTotalGamesWonCount().ToString());
			        }

			        int tempSavedCiv = PrefsManager.GetTotalSavedCivilians();
			        PrefsManager.SetTotalSavedCivilians(AppState.Instance.savedOrKilledCivilians + tempSavedCiv);

			        SendAnaliticsOnGameEnd(true);

			        // Waits for the end of the frame before disabling the time-subtraction
			        // display, then pauses a second before zooming to the timer.
			        yield return new WaitForEndOfFrame();

					subtracitonDisplay.Disactivate(true);
			        yield return new WaitForSeconds(1f);


			        var cameraNavigation = FindObjectOfType<CameraNavigation>();
			        var timerNavButton = GameObject.Find("TimerNavButton").GetComponent<NavButton>();

			        cameraNavigation.ZoomInTo(timerNavButton.gameObject, timerNavButton.targetCamOrthoSize, false);

			        SoundManager.Instance.PlaySingle(winnerMusic, true, 1f);

			        yield return new WaitForSeconds(3f);


			        mainTimer.SwitchOff();

			        yield return new WaitForSeconds(1f);

			        var winFadePanel = GameObject.Find("WinFadePanel").GetComponent<Animator>();

			        if (winFadePanel != null)
			        {
			                winFadePanel.SetTrigger("fadeIn");
			        }

			        // Polls once per frame until SetWinAnimFinished is called, so the scene switch
			        // waits for that signal.
			        while(!WinAnimFinished)
			        {
			        		yield return null;
			        }

			        LevelManager.Instance.LoadLevel("03a_Win");

			        // Restores the system sleep timeout on leaving this scene.
			        Screen.sleepTimeout = SleepTimeout.SystemSetting;
			}

			public void SendAnaliticsOnGameEnd(bool wasDisarmed)
			{
				// A win also reports timeToSpare and saved civilians, a loss reports lost
				// civilians instead, and both send a gameEnded event naming the end type.
				if (wasDisarmed)
				{
					IDictionary<string, object> bombDisarmedData = new Dictionary<string, object>();
					bombDisarmedData.Add("moduleDifficulty", AppState.Instance.currentModuleDifficulty.ToString());
					bombDisarmedData.Add("timeDifficulty", AppState.Instance.currentTimeDifficulty.ToString());
					bombDisarmedData.Add("wasRanked", AppState.Instance.isRankedGame);
					bombDisarmedData.Add("noOfModules", moduleSlots.Length);
					bombDisarmedData.Add("timeToSpare", AppState.Instance.timeToSpare);
					GameStats.SendCustomEvent("bombDisarmed",bombDisarmedData);

					IDictionary<string, object> savedCiviliansData = new Dictionary<string, object>();
					savedCiviliansData.Add("saved", AppState.Instance.savedOrKilledCivilians);
					GameStats.SendCustomEvent("civiliansSaved",savedCiviliansData);

					IDictionary<string, object> gameEnded = new Dictionary<string, object>();
					gameEnded.Add("endType", "disarmed");
					GameStats.SendCustomEvent("gameEnded", gameEnded);
				}
				else if (!wasDisarmed)
				{
					IDictionary<string, object> bombExplodedData = new Dictionary<string, object>();
					bombExplodedData.Add("moduleDifficulty", AppState.Instance.currentModuleDifficulty.ToString());
					bombExplodedData.Add("timeDifficulty", AppState.Instance.currentTimeDifficulty.ToString());
					bombExplodedData.Add("wasRanked", AppState.Instance.isRankedGame);
					bombExplodedData.Add("noOfModules", moduleSlots.Length);
					GameStats.SendCustomEvent("bombExploded", bombExplodedData);

					IDictionary<string, object> lostCiviliansData = new Dictionary<string, object>();
					lostCiviliansData.Add("lost", AppState.Instance.savedOrKilledCivilians);
					GameStats.SendCustomEvent("civiliansLost", lostCiviliansData);

					IDictionary<string, object> gameEnded = new Dictionary<string, object>();
					gameEnded.Add("endType", "exploded");
					GameStats.SendCustomEvent("gameEnded", gameEnded);
				}

				// After that, sends one event per slot, named after that module's moduleName, with
				// its own disarm state, the bomb's outcome and the module's fail count.
				foreach(Transform slotTransform in moduleSlots)
				{
					Module mod = slotTransform.GetComponentInChildren<Module>();

					IDictionary <string, object> modData = new Dictionary<string, object>();
					modData.Add("wasModuleDisarmed", !mod.isArmed);
					modData.Add("wasBombDisarmed", wasDisarmed);
					modData.Add("disarmFails", mod.noOfDisarmFails);
					GameStats.SendCustomEvent(mod.moduleName, modData);
				}
			}
}
