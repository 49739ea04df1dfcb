/*
 * Holds choices and results that scenes share through one static instance: the selected venue and
 * difficulties, the custom module setup, the scene to load, the last game's results, and which
 * screen to return to. Each field starts at the default shown here on every launch.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Singleton class for non-persistent app state
/// </summary>
public class AppState
{

    private static readonly AppState instance = new AppState();

    public static AppState Instance { get { return instance; } }

    public Venue currentVenue = new Venue("SMALL_MALL", TimeDifficulty.Beginner, 100, 300, true, 4, 20, "foto_expl_ship");
	public ModulesDifficulty currentModuleDifficulty = ModulesDifficulty.Beginner;
    public bool isRankedGame = true;
    public bool distractionEnabled = true;
	public bool useCustomModules = false;
    /// <summary>
    /// Starts empty, with room reserved for six entries.
    /// </summary>
    public List<ModuleDeffinition> customModulesList = new List<ModuleDeffinition>(6);
    public TimeDifficulty currentTimeDifficulty = TimeDifficulty.Beginner;
	/// <summary>
	/// Written by AsyncLoader.LoadAsynchronously and read back by LoadLastSceneAsynchronously.
	/// </summary>
	public string sceneToLoad = "01a_Start";

    public int timeToSpare = 100;
    /// <summary>
    /// WinNeewsfeedStory puts this value in place of #NUMBER# in its article texts.
    /// </summary>
    public int savedOrKilledCivilians = 351;
    public float lastDefuseTime = 207.234f;

    public bool reviewJustAskedFor = false;
    public ReviewAskBackScene reviewAskBackScene = ReviewAskBackScene.StartScene;
    public FullInfoBackScene fullInfoBackScene = FullInfoBackScene.LoadingScene;

}
