// The bomb scenes: 3, 4 and 6 module slots.
public static partial class GameScenes
{
    static partial void RegisterGame()
    {
        Scene("02a_MainBeginner", new[] { typeof(ModulesManager) }, Touchable);
        Scene("02b_MainNormal", new[] { typeof(ModulesManager) }, Touchable);
        Scene("02c_MainExpert", new[] { typeof(ModulesManager) }, Touchable);
    }
}
