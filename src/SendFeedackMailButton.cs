/*
 * When triggered, marks the game as reviewed, sends a custom analytics event, and opens a mailto
 * link with a prefilled subject that holds the app version and device model.
 */
using UnityEngine;

public class SendFeedackMailButton : MonoBehaviour
{
    void ActionTriggered()
    {
        UnlockReward(); // unlock ze shit
        GameStats.SendCustomEvent("emailFeedbackSent");
        SendEmail();
    }

    void SendEmail()
    {
        string email = "feedback@studio.example";
        string subject = MyEscapeURL("Them Bombs feedback (game version: " + Application.version + ", platform: " + SystemInfo.deviceModel + ")");
        string body = MyEscapeURL("");
        string mailLink = "mailto:" + email + "?subject=" + subject + "&body=" + body;
        Application.OpenURL(mailLink);
    }

    /// <summary>
    /// EscapeURL encodes spaces as "+", which mail clients would show literally. A literal "+" is
    /// already encoded as %2B, so "a b" becomes "a+b" and then "a%20b".
    /// </summary>
    string MyEscapeURL(string url)
    {
        return WWW.EscapeURL(url).Replace("+", "%20");
    }

    void UnlockReward()
    {
        PersistentData.SetBool("wasReviewed", true); //turns of further popup showings of all ratePopupControllers
    }
}
