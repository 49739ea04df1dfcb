/*
 * Adds the background zoom and two labels to the second slide. Show staggers the labels one and
 * two seconds in, and Hide stops the zoom and hides both labels before the base behaviour runs.
 */
using FenteTor.UI;

using UnityEngine;

public class HTPSlide02 : HTPSlide
{
    [SerializeField]
    private HTPBackgroundAnimation _backgroundAnimation;
    [SerializeField]
    private S2D_ShowHideBehaviour _expertsLabel;
    [SerializeField]
    private S2D_ShowHideBehaviour _manualLabel;

    public override void ShowSlide()
    {
        _backgroundAnimation.Play();
        _expertsLabel.Show(1.0f, false, 0.5f);
        _manualLabel.Show(2.0f, false, 0.5f);
        base.ShowSlide();
    }

    public override void HideSlide()
    {
        _backgroundAnimation.Stop();
        _expertsLabel.Hide(true, 0.0f, false, 0.3f);
        _manualLabel.Hide(true, 0.0f, false, 0.3f);
        base.HideSlide();
    }
}
