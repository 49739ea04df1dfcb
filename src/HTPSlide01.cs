/*
 * Adds a background zoom and a hero label shown one second in to the first slide. These start
 * before the base slide logic runs, and on hide they stop before the base hide.
 */
using FenteTor.UI;

using UnityEngine;

public class HTPSlide01 : HTPSlide
{
    [SerializeField]
    private HTPBackgroundAnimation _backgroundAnimation;
    [SerializeField]
    private S2D_ShowHideBehaviour _heroLabel;

    public override void ShowSlide()
    {
        _backgroundAnimation.Play();
        _heroLabel.Show(1.0f, false, 0.5f);
        base.ShowSlide();
    }

    public override void HideSlide()
    {
        _backgroundAnimation.Stop();
        _heroLabel.Hide(true, 0.0f, false, 0.3f);
        base.HideSlide();
    }
}
