/*
 * Plays a zoom-and-darken tween on a slide background. Play resets scale and colour, then tweens
 * both over the same duration. Stop kills the tweens on both targets without completing them, so
 * they stay where they were.
 */
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;

public class HTPBackgroundAnimation : MonoBehaviour
{
    [SerializeField]
    private Transform _backgroundTransform;
    [SerializeField]
    private Image _bacgroundImage;
    [SerializeField]
    private float _zoomInScale = 1.5f;
    [SerializeField]
    private float _zoomInTime = 3.0f;
    [SerializeField]
    private Color _zoomInColor = Color.gray;
    [SerializeField]
    private Ease _zoomInEase = Ease.Linear;

    public void Play()
    {
        // Resetting first makes a repeated Play start from scale one and white, not from where the
        // last tween ended.
        _backgroundTransform.localScale = Vector3.one;
        _bacgroundImage.color = Color.white;
        _backgroundTransform.DOScale(new Vector3(_zoomInScale, _zoomInScale, 1f), _zoomInTime).SetEase(_zoomInEase);
        _bacgroundImage.DOColor(_zoomInColor, _zoomInTime).SetEase(Ease.OutQuad);
    }

    public void Stop()
    {
        DOTween.Kill(_backgroundTransform, false);
        DOTween.Kill(_bacgroundImage, false);
    }
}
