using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// Singleton that switches between the hardware cursor and a texture cursor, and keeps
/// Cursor.visible in step with the navigation mode and any named disable reasons.
/// </summary>
public class SoftwareCursor : NonSpawnSingletonGO<SoftwareCursor> 
{
    #region Variables

    [SerializeField] private Texture2D _normalTexture;
    [SerializeField] private Texture2D _clickedTexture;

    [Tooltip("Both X and Y values should be positive. Set how many pixels from the top-left corner of the texture the tip of your cursor is")]
    [SerializeField] private Vector2 _cursorOffset = Vector2.zero;

    #endregion



    #region MonoBehaviour Methods


    private void Start()
    {
        SelfSpawnSingletonGO<FenteTor.UI.MenuNavigation>.I.E_NavigationModeChanged += OnNavigationModeChanged;

        SceneManager.sceneLoaded += OnSceneLoaded;
    }

    private void OnDestroy()
    {
        SceneManager.sceneLoaded -= OnSceneLoaded;

        if (SelfSpawnSingletonGO<FenteTor.UI.MenuNavigation>.I == null) return;

        SelfSpawnSingletonGO<FenteTor.UI.MenuNavigation>.I.E_NavigationModeChanged -= OnNavigationModeChanged;
    }




    void OnNavigationModeChanged(FenteTor.UI.NavigationMode currentMode)
    {
        //Each time menu navigation mode is changed (between Cursor and Touch), 
        //set cursor visibility accordingly using internal Unity functionality.

        if (SelfSpawnSingletonGO<FenteTor.UI.MenuNavigation>.I.CurrentMode == FenteTor.UI.NavigationMode.CursorBased)
        {
            // A pending disable reason wins over the mode change, so the cursor stays hidden until
            // every reason is re-enabled.
            if (_disabledChecker.IsDisabled) return;

            Cursor.visible = true;
        }
        else
        {
            Cursor.visible = false;
        }
    }

    /// <summary>
    /// Scene loads re-show the cursor, undoing DisableCursorTillNextScene, which hides it without
    /// adding a reason.
    /// </summary>
    void OnSceneLoaded(Scene scene, LoadSceneMode loaded)
    {
        //Each time a scene is loaded, show the cursor again if navigation is cursor based
        //(or touch based in the editor), unless it is disabled.

        if (SelfSpawnSingletonGO<FenteTor.UI.MenuNavigation>.I.CurrentMode == FenteTor.UI.NavigationMode.CursorBased ||
            (Platform.IsEditor && SelfSpawnSingletonGO<FenteTor.UI.MenuNavigation>.I.CurrentMode == FenteTor.UI.NavigationMode.TouchBased))
        {
            if (_disabledChecker.IsDisabled) return;

            Cursor.visible = true;
        }
    }



    #endregion






    #region Properties

    /// <summary>
    /// Returns true, if curor is currently visible on screen.
    /// </summary>
    public static bool IsVisible
    {
        get { return Cursor.visible;  }
    }

    /// <summary>
    /// Set this to false in case you want to use actual OS cursor instead of Software Cursor. Read about the differences in API documentation.
    /// </summary>
    public static bool IsSoftwareCursor { get; private set; }
    

  

    #endregion




    #region Public methods

    /// <summary>
    /// Passing false restores the OS cursor by handing Unity a null texture; passing true does
    /// nothing when the singleton or its normal texture is absent.
    /// </summary>
    public static void SetIsSoftware(bool isSoftware)
    {
        IsSoftwareCursor = isSoftware;


        if (!IsSoftwareCursor)
        {
            Cursor.SetCursor(null, Vector2.zero, CursorMode.Auto);
        }
        else
        {
            if (NonSpawnSingletonGO<SoftwareCursor>.I != null && NonSpawnSingletonGO<SoftwareCursor>.I._normalTexture != null)
            {
                Cursor.SetCursor(NonSpawnSingletonGO<SoftwareCursor>.I._normalTexture, NonSpawnSingletonGO<SoftwareCursor>.I._cursorOffset, CursorMode.Auto);
            }
        }
        
        
    }

    /// <summary>
    /// Static so that disable reasons outlive scene loads and can be set before the singleton
    /// exists.
    /// </summary>
    static DisabledChecker _disabledChecker = new DisabledChecker();

    /// <summary>
    /// Hides the cursor and prevents it from showing again until ReEnabled using the same disable reason.
    /// </summary>
    /// <param name="disableReason"></param>
    public static void DisableCursor(string disableReason)
    {
        _disabledChecker.AddDisableReason(disableReason);

        Cursor.visible = false;
    }

    /// <summary>
    /// Adds no disable reason, so the next scene load or mode change to cursor mode shows the
    /// cursor again.
    /// </summary>
    public static void DisableCursorTillNextScene()
    {
        Cursor.visible = false;
    }

    /// <summary>
    /// Only shows the cursor once no reason remains, and only in cursor mode or in touch mode
    /// inside the editor.
    /// </summary>
    public static void ReEnableCursor(string disabledReason)
    {
        _disabledChecker.RemoveDisableReason(disabledReason);



        if (_disabledChecker.IsDisabled) return;

        if (SelfSpawnSingletonGO<FenteTor.UI.MenuNavigation>.I.CurrentMode == FenteTor.UI.NavigationMode.CursorBased || 
            (Platform.IsEditor && SelfSpawnSingletonGO<FenteTor.UI.MenuNavigation>.I.CurrentMode == FenteTor.UI.NavigationMode.TouchBased))
        {
            Cursor.visible = true;
        }
    }






    #endregion
}
