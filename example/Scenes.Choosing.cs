// Choosing a game: difficulty select and the custom game wizard.
public static partial class GameScenes
{
    static partial void RegisterChoosing()
    {
        Scene("01c_DifficultySelect_F2P", new[] { typeof(DifficultySelectScene_F2P) }, Touchable);
        Scene("01c_DifficultySelect_Premium", new[] { typeof(DifficultySelectScene_Premium) }, Touchable);
        Scene("01g_CustomDifficultyWizzard", new[] { typeof(CustomWizzardScene) }, Touchable);
    }
}
