// The expert manual scene.
public static partial class GameScenes
{
    static partial void RegisterManual()
    {
        Scene("02d_ExpertManual", new[] { typeof(ExpertManualScene) }, Touchable);
    }
}
