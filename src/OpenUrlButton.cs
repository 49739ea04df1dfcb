/*
 * Button that opens its serialized URL, then runs the base button's action.
 */
using FenteTor.UI;
using UnityEngine;

public class OpenUrlButton : S2D_Button
{
    [SerializeField]
    private string _urlToOpen;

    protected override void ActionTriggered()
    {
        Application.OpenURL(_urlToOpen);
        base.ActionTriggered();
    }
}
