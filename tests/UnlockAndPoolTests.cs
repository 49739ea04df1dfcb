/*
 * Checks the unlock state given by the review flag, and which modules PullModulesForSlots draws
 * for each difficulty and unlock state. The tests call AppModel and ModuleDefinitions directly
 * after a host reset, with no scene loaded.
 */
using System.Linq;
using StandIn;
using Xunit;

public class UnlockAndPoolTests
{
    public UnlockAndPoolTests()
    {
        Host.Reset();
    }

    [Fact]
    public void FreshInstallIsTheNotReviewedDemoAndAReviewMakesItTheReviewedDemo()
    {
        // A fresh install with no flags is the unreviewed demo.
        Assert.Equal(GameUnlockType.FreeNoReview, AppModel.Instance.GameUnlockState());

        PersistentData.SetBool("wasReviewed", true);

        Assert.Equal(GameUnlockType.FreeWithReview, AppModel.Instance.GameUnlockState());
    }

    [Fact]
    public void NotReviewedDemoFillsThreeSlotsFromTheTutorialModules()
    {
        // In the unreviewed demo the difficulty doesn't matter: each one gives the same three
        // modules.
        foreach (ModulesDifficulty difficulty in new[] { ModulesDifficulty.Tutorial, ModulesDifficulty.Beginner, ModulesDifficulty.Normal })
        {
            AppState.Instance.currentModuleDifficulty = difficulty;

            var modules = ModuleDefinitions.PullModulesForSlots(3);

            // Sorted so only which modules were drawn is compared, not their order.
            Assert.Equal(new[] { "_Prefabs/ModuleType12", "_Prefabs/ModuleType7", "_Prefabs/ModuleType9" }, modules.Select(m => m.LoadPath).OrderBy(p => p));
        }
    }

    [Fact]
    public void PoolTooSmallForTheSlotsFallsBackToTheFullList()
    {
        AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Beginner;
        // Beginner asked for more slots than its pool holds returns the full list of 12.
        Assert.Equal(12, ModuleDefinitions.PullModulesForSlots(4).Count);

        // Normal and Expert drop what they picked before the pool ran out: the full list alone.
        AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Normal;
        // The 12 paths are distinct, so the fallback repeats no module.
        Assert.Equal(12, ModuleDefinitions.PullModulesForSlots(4).Select(m => m.LoadPath).Distinct().Count());
        Assert.Equal(12, ModuleDefinitions.PullModulesForSlots(4).Count);
        AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Expert;
        Assert.Equal(12, ModuleDefinitions.PullModulesForSlots(3).Count);
    }

    [Fact]
    public void ReviewedDemoMixesTutorialAndNormalModulesWithoutExpertOnes()
    {
        PersistentData.SetBool("wasReviewed", true);
        AppState.Instance.currentModuleDifficulty = ModulesDifficulty.Normal;

        var modules = ModuleDefinitions.PullModulesForSlots(3);

        Assert.Equal(3, modules.Select(m => m.LoadPath).Distinct().Count());
        // No Expert module is drawn, and every pick comes from these five paths.
        Assert.All(modules, m => Assert.NotEqual(ModuleDifficultyFlag.Expert, m.ModuleDifficulty));
        Assert.Subset(new[] { "_Prefabs/ModuleType7", "_Prefabs/ModuleType9", "_Prefabs/ModuleType12", "_Prefabs/ModuleType6", "_Prefabs/ModuleType10" }.ToHashSet(),
            modules.Select(m => m.LoadPath).ToHashSet());
    }
}
