// After the game: win, share, lose and rating.
public static partial class GameScenes
{
    static partial void RegisterAfterGame()
    {
        Scene("03a_Win", new[] { typeof(WinScene) }, Touchable);
        Scene("03a_WinSecondary", new[] { typeof(WinSecondaryScene) }, Touchable);
        Scene("03b_Lose", new[] { typeof(LoseScene) }, Touchable);
        Scene("03c_RateForReward", new[] { typeof(RateForRewardScene) }, Touchable);
        Scene("03d_RateNoReward", new[] { typeof(RateNoRewardScene) }, Touchable);
    }
}
