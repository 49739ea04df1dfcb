// The full-version scene: about-full, buying and restoring.
public static partial class GameScenes
{
    static partial void RegisterPurchase()
    {
        Scene("01i_AboutFull", new[] { typeof(AboutFullScene) }, Touchable);
    }
}
