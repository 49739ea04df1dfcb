using System.Linq;
using FenteTor.UI;
using StandIn;
using TMPro;
using UnityEngine;

// After the game: win, share, lose and rating. The win article's name field is the one the scene
// script reads; labels that decipher or fade show their text on their own object.
public static partial class GameScenes
{
    static partial void RegisterAfterGame()
    {
        Scene("03a_Win", new[] { typeof(WinScene), typeof(WinNeewsfeedStory), typeof(WinDefuseTimeDisplay), typeof(WinDifficulty), typeof(WinRateUsController) }, () =>
        {
            WinScene win = Menu<WinScene>("", "_readArticleButton", "_fbButton", "_twitterButton", "_emailButton", "_continueButton");
            win._placeholderTerm = "WinScreen/EnterName";
            WinNeewsfeedStory story = Root<WinNeewsfeedStory>();
            story.gameObject.AddComponent<Animator>();
            // The win script and the story end up holding the same input field object, so this
            // line has to run after the story is found.
            Host.Set(win, "_nameInputField", story.nameInputField);
            WinDefuseTimeDisplay time = Root<WinDefuseTimeDisplay>();
            WinDifficulty difficulty = Root<WinDifficulty>();
            // Both labels get a text component and stay empty until the win scripts fill them.
            Labels(time.timeValue, difficulty.difficultyValue);
            // There is one term for each of the four difficulties.
            difficulty._difficultyBegginerTerm = "Menu/Beginner";
            difficulty._difficultyNormalTerm = "Menu/Normal";
            difficulty._difficultyExpertTerm = "Menu/Expert";
            difficulty._difficultyCustomTerm = "Menu/Custom";
            Root<WinRateUsController>().rateForRewardPopup.gameObject.AddComponent<Animator>();
        });
        Scene("03a_WinSecondary", new[] { typeof(WinSecondaryScene) }, () => Menu<WinSecondaryScene>("", "_mainMenuButton", "_tryAgainButton"));
        Scene("03b_Lose", new[] { typeof(LoseScene), typeof(LoseCiviliansCount), typeof(LoseEffects), typeof(LoseQuote), typeof(LoseNeewsfeed), typeof(LoseSkipPanel) }, () =>
        {
            LoseScene lose = Menu<LoseScene>("", "_tryAgainButton", "_backToMainButton");
            // The helper adds S2D_SHB_Simple to each button first. Without it GetComponent would
            // return null here. Both buttons start hidden.
            foreach (S2D_Button button in ShownAndHidden(lose, "_tryAgainButton", "_backToMainButton")) Host.Set(button.GetComponent<S2D_SHB_Simple>(), "_visibleOnStart", false);
            LoseEffects effects = Root<LoseEffects>();
            // The effects script gets the very buttons the lose scene holds, so both scripts act
            // on the same objects.
            Host.Set(effects, "_tryAgainButton", Host.Get<S2D_Button>(lose, "_tryAgainButton"));
            Host.Set(effects, "_backToMainButton", Host.Get<S2D_Button>(lose, "_backToMainButton"));
            effects.loseNeewsfeed = Root<LoseNeewsfeed>();
            effects.loseNeewsfeed.gameObject.AddComponent<Animator>();
            effects.loseNeewsfeed.articleTitle.text = "Dr. TiNT's bomb kills #NUMBER#";
            // There are four waits of one second each.
            effects.intervals = new[] { 1f, 1f, 1f, 1f };
            Fading(false, effects.quoteText, effects.quoteAuthor);
            LoseQuote quote = Root<LoseQuote>();
            Labels(quote.quote, quote.author);
            // The panel is sized 20 by 12 and set at z 1, matching the closing and skip panels of
            // the bomb scenes.
            LoseSkipPanel skip = Root<LoseSkipPanel>();
            ((RectTransform)Place(skip).transform).sizeDelta = new Vector2(20f, 12f);
            skip.transform.position = new Vector3(0f, 0f, 1f);
        });
        // All six rate buttons get a show/hide component. The returned array is dropped.
        Scene("03c_RateForReward", new[] { typeof(RateForRewardScene) }, () => ShownAndHidden(Menu<RateForRewardScene>("", RateButtons), RateButtons));
        Scene("03d_RateNoReward", new[] { typeof(RateNoRewardScene) }, () => ShownAndHidden(Menu<RateNoRewardScene>("", RateButtons), RateButtons));
    }

    /// <summary>
    /// Both rate scenes use this list, so each of their scripts needs all six fields.
    /// </summary>
    static readonly string[] RateButtons = { "_yesButton", "_noButton", "_laterButton", "_giveReviewButton", "_sendEmailButton", "_acceptRewardButton" };

    // Buttons that the scene script shows and hides switch their object on and off.
    static S2D_Button[] ShownAndHidden(Component scene, params string[] buttons)
    {
        // Looks the buttons up in the order they are named, and returns them in that order.
        S2D_Button[] found = buttons.Select(b => Host.Get<S2D_Button>(scene, b)).ToArray();
        // Calling this twice for one button adds a second component.
        foreach (S2D_Button button in found) button.gameObject.AddComponent<S2D_SHB_Simple>();
        return found;
    }

    // Labels that the scene scripts fill.
    static void Labels(params LabelTranslator[] labels)
    {
        foreach (LabelTranslator label in labels)
        {
            label.gameObject.AddComponent<TextMeshProUGUI>();
            Host.Set(label, "mode", TranslateMode.WaitForCall);
        }
    }
}
