/*
 * Shared enumerations for input, UI, platform, store and difficulty state. Several of them back
 * fields in AppState or values returned by AppModel.
 */
using UnityEngine;

public class Enums
{
}

public enum GestureDirection
{
   Up, 
   Down,
   Left,
   Right
}

public enum InputHeading
{
    None,
    Left,
    Right,
    Up,
    Down
}

public enum AnimationDirection
{
    none, North, South, West, East
}

public enum CursorIcon
{
   None,
   Unscrew,
   ZoomIn,
   Cut,
   DragUp,
   DragDown,
   Rotate
}

public enum TranslateMode
{
   WaitForCall, 
   TranslateOnStart, 
   UseTextValue
}

public enum ModuleDifficultyFlag
{
    Tutorial,
    Normal,
    Expert
}

/// <summary>
/// Returned by AppModel.GameUnlockState. The two free values differ only in whether a review was
/// recorded.
/// </summary>
public enum GameUnlockType
{
    FreeNoReview,
    FreeWithReview,
    FullUnlocked

}

/// <summary>
/// Stored in AppState.fullInfoBackScene, where it defaults to LoadingScene.
/// </summary>
public enum FullInfoBackScene
{   
    StartScene,
    DifficultyScene,
    LoadingScene
}

public enum ReviewAskBackScene
{
    StartScene,
    DifficultyScene,
    WinScene
}

public enum TimeDifficulty
{
    Beginner,
    Normal,
    Expert
}

public enum ArrowDirection
{
    North, South
}

public enum T11LetterOption
{ 
    X = 0, 
    Y = 1, 
    Z = 2,
}

/// <summary>
/// Used by AppState.currentModuleDifficulty. Unlike ModuleDifficultyFlag, it includes Beginner.
/// </summary>
public enum ModulesDifficulty
{
    Tutorial, 
    Beginner, 
    Normal, 
    Expert
}

public enum ManualVersion
{
    Undefined,
    SingleInput,
    MultiTouch
}

public enum TransactionStateType 
{
    Failed,
    Deferred,
    Restored,
    Succesful
}

/// <summary>
/// Compared against Platform.Current in AppModel. Only Android, iOS and AppleTV take the
/// prefs-based unlock path there.
/// </summary>
public enum PlatformType
{
    Undefined,
    Android,
    iOS,
    Nintendo,
    PC,
    Mac,
    Linux,
    PS4,
    XBOX,
    AppleTV,
};

public enum ScreenType
{
    FourByThree,
    FullHD,
    iPhoneX,
    Other
}

public enum ButtonType
{ 
    TextOnly, 
    ImageOnly, 
    TextAndImage 
}

public enum ButtonAlignment
{
    Left,
    Midle,
    Right
}

public enum GameButton
{
	Activate,
	CancelAndZoomOut, 
	ReduceStress,
	FixFlashlight,
	MenuOptions,
	Movement,
	FontSizeDown,
	FontSizeUp,
	PreviousInHistory,
	NextInHistory,
}

public enum ButtonState
{
	Any, 
	Down, 
	Held, 
	Up	
}

public enum PlayerNo
{
    Any,
    One
}

public enum ButtonPlatformType
{
    Undefined,
    XBox_PC_Controller,
    Keyboard,
    PS4,
    Switch
}
