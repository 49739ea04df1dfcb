/*
 * Shows a remote notification on the main screen. On Start, if the server config has the key and
 * its value is longer than four characters, the label gets that text and fades in after a
 * one-second wait.
 */
using System.Collections;
using TMPro;
using UnityEngine;

public class MainScreenNotification : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _textLabel;
    [SerializeField]
    private FaderUITMText _textFader;

    private const string _notificationTextRemoteKey = "NOTIFICATION_TEXT";

    private void Start()
    {
        if (!ServerGameConfig.HasKey(_notificationTextRemoteKey)) return;

        string txt = ServerGameConfig.GetString(_notificationTextRemoteKey, "na");
        if (txt.Length <= 4) return;

        _textLabel.text = txt;
        StartCoroutine(CoR_TextFadeDelayed());
    }

    private IEnumerator CoR_TextFadeDelayed()
    {
        yield return new WaitForSeconds(1);
        _textFader.FadeIn(2, 1);
    }
}
