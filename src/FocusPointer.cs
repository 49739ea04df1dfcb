/*
 * Drives a singleton focus frame that DOTween animates to the focused bomb element's position and
 * corner size, squashing it while it moves. While the frame is shown, available and in focus mode,
 * Update makes the glow sprite, glow size and active particle system match the frame each frame.
 * Start subscribes to navigation mode changes. Leaving focus mode deactivates the child objects,
 * and entering it reactivates them only if IsAvailable has been set from outside.
 * SetPointerActive, ShowPointer and HidePointer share the IsShown flag and read the corner alpha
 * to skip fades that are already done. Particles start only when the show fade completes, or when
 * the glow shape changes while the glow is nearly opaque.
 */
using DG.Tweening;
using FenteTor.UI;
using UnityEngine;

/// <summary>
/// Animated focus frame that follows focused bomb elements in focus navigation, with a glow and
/// particles matched to the element shape.
/// </summary>
public class FocusPointer : NonSpawnSingletonGO<FocusPointer>
{
    /// <summary>
    /// The glow is drawn this much smaller than the corner frame, so corners of 1.5 x 1 give a
    /// rectangular glow of 1.41 x 0.91.
    /// </summary>
    private static readonly Vector2 _rectGlowSizeDifference = new Vector2(0.09f, 0.09f);
    /// <summary>
    /// The circular glow shrinks less, so corners of 1.54 x 1.54 give a glow of 1.5 x 1.5, which
    /// selects the medium circle sprite.
    /// </summary>
    private static readonly Vector2 _circGlowSizeDifference = new Vector2(0.04f, 0.04f);

    [Header("References")]
    [SerializeField]
    private Transform _mainTransform;
    [SerializeField]
    private Transform _movementDistortionTransform;
    [SerializeField]
    private Transform _showHideTransform;
    [SerializeField]
    private SpriteRenderer _cornersBody;
    [SerializeField]
    private SpriteRenderer _glowBody;
    [SerializeField]
    private ParticleSystem _rectParticleSystem;
    [SerializeField]
    private ParticleSystem _circParticleSystem;
    [SerializeField]
    private SpriteRenderer _iconBody;

    [Header("Glows")]
    [SerializeField]
    private Sprite _rectGlow;
    [SerializeField]
    private Sprite _circGlowSmall;
    [SerializeField]
    private Sprite _circGlowMedium;
    [SerializeField]
    private Sprite _circGlowBig;

    [Header("Icons")]
    [SerializeField]
    private Sprite _unscrewIconSprite;
    [SerializeField]
    private Sprite _zoomInIconSprite;
    [SerializeField]
    private Sprite _cutIconSprite;
    [SerializeField]
    private Sprite _dragUpIconSprite;
    [SerializeField]
    private Sprite _dragDownIconSprite;
    [SerializeField]
    private Sprite _rotateIconSprite;

    /// <summary>
    /// Set from the focused element by the element overloads of MoveFocusPointer. It is read by
    /// AdjustGlowShapeAndSize and OnPointerShownComplete to pick the sprite and the particle
    /// system.
    /// </summary>
    private bool _currentGlowIsCircular;

    [Header("Movement")]
    [SerializeField]
    private float _gestureDuration = 0.6f;
    [SerializeField]
    private Ease _movementEase = Ease.OutBack;
    [SerializeField]
    private float _moveScalingFactor = 0.3f;
    [SerializeField]
    private Ease _movementScalingEase = Ease.OutBack;
    [SerializeField]
    private float _showHideTime = 0.8f;
    [SerializeField]
    private Ease _showHideEase = Ease.OutBack;

    /// <summary>
    /// Falls back to this object's own transform when no main transform is assigned, and caches it.
    /// </summary>
    public Transform MainTransform
    {
        get
        {
            if (_mainTransform == null)
            {
                _mainTransform = transform;
            }
            return _mainTransform;
        }
    }
    public bool IsShown
    {
        get;
        private set;
    }
    /// <summary>
    /// Only outside code can set this. While it is false, ShowPointer does nothing, Update skips
    /// glow updates, and mode changes never reactivate the pointer.
    /// </summary>
    public bool IsAvailable
    {
        private get;
        set;
    }

    void Start()
    {
        ApplyIcon(CursorIcon.None);
        // It starts fully transparent and inactive until focus mode turns it on.
        HidePointer(0f);
        SetPointerActive(false);
        // The navigation singleton is dereferenced without a check, so it must exist by the time
        // Start runs.
        SelfSpawnSingletonGO<MenuNavigation>.I.E_NavigationModeChanged += OnNavigationModeChanged;
    }

    void OnDestroy()
    {
        // If the navigation singleton is already gone, there is no event left to unsubscribe from.
        if (SelfSpawnSingletonGO<MenuNavigation>.I == null)
        {
            return;
        }
        SelfSpawnSingletonGO<MenuNavigation>.I.E_NavigationModeChanged -= OnNavigationModeChanged;
    }

    void OnNavigationModeChanged(NavigationMode currentMode)
    {
        if (currentMode != NavigationMode.FocusBased)
        {
            SetPointerActive(false);
        }
        else
        {
            // Entering focus mode reactivates the pointer only when it is available;
            // SetPointerActive then fades it in if it is transparent.
            if (IsAvailable)
            {
                SetPointerActive(true);
            }
        }
    }

    public void MoveFocusPointer(FocusableBombElement bombElement)
    {
        // The offset is taken before the move tween starts, so the squash direction reflects the
        // whole jump.
        Vector3 positionDelta = bombElement.MyTransform.position - MainTransform.position;
        MainTransform.DOMove(bombElement.MyTransform.position, _gestureDuration).SetEase(_movementEase);
        // The corner size tweens over the same duration but without the movement ease.
        DOTween.To(() => _cornersBody.size, (Vector2 a) => _cornersBody.size = a, new Vector2(bombElement.FocusPointerXScale, bombElement.FocusPointerYScale), _gestureDuration);
        // The glow shape switches at once, while the glow size catches up each frame in Update as
        // the corner size tween runs.
        _currentGlowIsCircular = bombElement.UseCircGlow;
        DistortPointerScaleOnMovement(positionDelta, _gestureDuration);
    }

    /// <summary>
    /// Snaps the pointer with no tweens and updates the glow directly, because Update skips that
    /// work while the pointer is hidden.
    /// </summary>
    public void DebugMoveFocusPointer(FocusableBombElement bombElement)
    {
        MainTransform.position = bombElement.MyTransform.position;
        _cornersBody.size = new Vector2(bombElement.FocusPointerXScale, bombElement.FocusPointerYScale);
        _currentGlowIsCircular = bombElement.UseCircGlow;
        AdjustGlowShapeAndSize();
    }

    void AdjustGlowShapeAndSize()
    {
        if (!_currentGlowIsCircular)
        {
            // The sprite swap doubles as change detection: particles are switched only on the
            // frame the shape changes.
            if (_glowBody.sprite != _rectGlow)
            {
                _glowBody.sprite = _rectGlow;
                if (_circParticleSystem.isPlaying)
                {
                    // StopEmitting lets particles already emitted finish rather than vanish.
                    _circParticleSystem.Stop(false, ParticleSystemStopBehavior.StopEmitting);
                }
                // While still fading in, the rect particles are not started here;
                // OnPointerShownComplete starts them when the fade ends.
                if (IsShown && IsAvailable)
                {
                    if (_glowBody.color.a > 0.9f)
                    {
                        _rectParticleSystem.Play(false);
                    }
                }
            }
            _glowBody.size = _cornersBody.size - _rectGlowSizeDifference;
            // The particle emitter is scaled to the glow size so particles trace the glow outline.
            _rectParticleSystem.transform.localScale = new Vector3(_glowBody.size.x, _glowBody.size.y, 1f);
        }
        else
        {
            // The size is computed first because the circle sprite choice below depends on it.
            _glowBody.size = _cornersBody.size - _circGlowSizeDifference;
            // Any non-rect sprite counts as circular, so this test catches a change from rect to
            // any of the three circle sprites.
            if (_glowBody.sprite == _rectGlow)
            {
                if (_rectParticleSystem.isPlaying)
                {
                    _rectParticleSystem.Stop(false, ParticleSystemStopBehavior.StopEmitting);
                }
                if (IsShown && IsAvailable)
                {
                    if (_glowBody.color.a > 0.9f)
                    {
                        _circParticleSystem.Play(false);
                    }
                }
            }
            // Only the glow width picks the sprite: up to 1 is small, up to 2 is medium, and above
            // that is big.
            if (_glowBody.size.x <= 1f)
            {
                if (_glowBody.sprite != _circGlowSmall)
                {
                    _glowBody.sprite = _circGlowSmall;
                }
            }
            else if (_glowBody.size.x <= 2f)
            {
                if (_glowBody.sprite != _circGlowMedium)
                {
                    _glowBody.sprite = _circGlowMedium;
                }
            }
            else
            {
                if (_glowBody.sprite != _circGlowBig)
                {
                    _glowBody.sprite = _circGlowBig;
                }
            }
            _circParticleSystem.transform.localScale = new Vector3(_glowBody.size.x, _glowBody.size.y, 1f);
        }
    }

    void Update()
    {
        if (!IsShown || !IsAvailable)
        {
            return;
        }
        // Glow shape and size follow the frame only while shown, available and in focus mode.
        if (SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode != NavigationMode.FocusBased)
        {
            return;
        }
        AdjustGlowShapeAndSize();
    }

    /// <summary>
    /// This overload moves only the position and leaves the corner size, glow shape and icon
    /// unchanged; by default it jumps with no animation.
    /// </summary>
    public void MoveFocusPointer(Vector2 newPostition, bool moveInstantly = true)
    {
        if (moveInstantly)
        {
            MainTransform.position = newPostition;
        }
        else
        {
            // The offset is computed in 2D, so any depth difference is ignored for the squash.
            Vector3 positionDelta = newPostition - (Vector2)MainTransform.position;
            MainTransform.DOMove(newPostition, _gestureDuration).SetEase(_movementEase);
            DistortPointerScaleOnMovement(positionDelta, _gestureDuration);
        }
    }

    /// <summary>
    /// Over the first half of the move, each axis shrinks by the factor times how little of the
    /// motion runs along it, then returns to 1. A purely horizontal move gives x = 1 and y = 0, so
    /// scale X stays 1 and scale Y dips to 1 - 0.3 = 0.7. A diagonal move dips both axes to about
    /// 0.91. A zero move normalizes to zero, so both axes dip to 0.7.
    /// </summary>
    void DistortPointerScaleOnMovement(Vector3 movement, float movementTime)
    {
        float x = Mathf.Abs(movement.normalized.x);
        float y = Mathf.Abs(movement.normalized.y);

        // The two sequences run in parallel as independent tweens on the same transform.
        Sequence yScalingSeq = DOTween.Sequence();
        yScalingSeq.Append(_movementDistortionTransform.DOScaleY(1f - ((1f - y) * _moveScalingFactor), movementTime / 2f).SetEase(_movementScalingEase));
        yScalingSeq.Append(_movementDistortionTransform.DOScaleY(1f, movementTime / 2f).SetEase(_movementScalingEase));

        Sequence xScalingSeq = DOTween.Sequence();
        xScalingSeq.Append(_movementDistortionTransform.DOScaleX(1f - ((1f - x) * _moveScalingFactor), movementTime / 2f).SetEase(_movementScalingEase));
        xScalingSeq.Append(_movementDistortionTransform.DOScaleX(1f, movementTime / 2f).SetEase(_movementScalingEase));
    }

    /// <summary>
    /// None clears the icon; any value not matched below leaves the current icon in place.
    /// </summary>
    public void ApplyIcon(CursorIcon icon)
    {
        if (icon == CursorIcon.None)
        {
            _iconBody.sprite = null;
        }
        else if (icon == CursorIcon.Unscrew)
        {
            _iconBody.sprite = _unscrewIconSprite;
        }
        else if (icon == CursorIcon.ZoomIn)
        {
            _iconBody.sprite = _zoomInIconSprite;
        }
        else if (icon == CursorIcon.Cut)
        {
            _iconBody.sprite = _cutIconSprite;
        }
        else if (icon == CursorIcon.DragUp)
        {
            _iconBody.sprite = _dragUpIconSprite;
        }
        else if (icon == CursorIcon.DragDown)
        {
            _iconBody.sprite = _dragDownIconSprite;
        }
        else if (icon == CursorIcon.Rotate)
        {
            _iconBody.sprite = _rotateIconSprite;
        }
    }

    void SetPointerActive(bool isActive)
    {
        if (SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled)
        {
            Debug.Log("[FocusPointer] Set active: " + isActive);
        }
        // The pointer can never be activated outside focus mode.
        if (isActive && (SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode != NavigationMode.FocusBased))
        {
            return;
        }

        IsShown = isActive;

        // Toggles the five child visuals but not this object, so Update and the event subscription
        // keep running while hidden.
        _cornersBody.gameObject.SetActive(isActive);
        _glowBody.gameObject.SetActive(isActive);
        _iconBody.gameObject.SetActive(isActive);
        _circParticleSystem.gameObject.SetActive(isActive);
        _rectParticleSystem.gameObject.SetActive(isActive);

        if (IsShown)
        {
            // A reactivated pointer that is still nearly transparent is faded in, for example
            // after Start hid it.
            if (_cornersBody.color.a < 0.1f)
            {
                ShowPointer();
            }
        }
    }

    public void ShowPointer(float delay = 0f)
    {
        if (SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled)
        {
            Debug.Log("[FocusPointer] Show Pointer");
        }
        if (!IsAvailable)
        {
            return;
        }
        // The method returns early only when the pointer is both shown and nearly opaque; a shown
        // but transparent pointer still fades in.
        if (IsShown)
        {
            if (_cornersBody.color.a > 0.9f)
            {
                return;
            }
        }

        // SetPointerActive calls ShowPointer only after activating these objects, so this branch
        // serves callers that show a deactivated pointer.
        if (!_cornersBody.gameObject.activeInHierarchy)
        {
            SetPointerActive(true);
        }

        if (SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode != NavigationMode.FocusBased)
        {
            return;
        }

        // Needed because HidePointer clears IsShown without deactivating the objects, so
        // SetPointerActive may have been skipped above.
        IsShown = true;

        _cornersBody.DOColor(Color.white, _showHideTime).SetDelay(delay).SetEase(_showHideEase);
        // Particles start only when the glow fade completes, not when it starts.
        _glowBody.DOColor(Color.white, _showHideTime).SetDelay(delay).SetEase(_showHideEase).OnComplete(OnPointerShownComplete);
        _iconBody.DOColor(Color.white, _showHideTime).SetDelay(delay).SetEase(_showHideEase);
        _showHideTransform.DOScale(1f, _showHideTime).SetDelay(delay).SetEase(_showHideEase);
    }

    void OnPointerShownComplete()
    {
        // If HidePointer ran during the fade, the completed show must not start particles.
        if (!IsShown)
        {
            return;
        }
        if (_currentGlowIsCircular)
        {
            _circParticleSystem.Play(false);
        }
        else
        {
            _rectParticleSystem.Play(false);
        }
    }

    public void HidePointer(float delay = 0f)
    {
        if (SelfSpawnSingletonGO<MenuNavigation>.I.LoggingEnabled)
        {
            Debug.Log("[FocusPointer] Hide Pointer");
        }
        // Returns only when already hidden and nearly transparent. A pointer that is not shown but
        // still visible fades out, which covers the HidePointer(0f) call in Start.
        if (!IsShown)
        {
            if (_cornersBody.color.a < 0.1f)
            {
                return;
            }
        }

        IsShown = false;

        // IsShown is cleared in every mode, but the fade runs only in focus mode, since other
        // modes deactivate the objects.
        if (SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode != NavigationMode.FocusBased)
        {
            return;
        }

        // Fades to transparent white and grows to 1.5 scale; ShowPointer reverses both.
        _cornersBody.DOColor(new Color(1f, 1f, 1f, 0f), _showHideTime).SetDelay(delay).SetEase(_showHideEase);
        _glowBody.DOColor(new Color(1f, 1f, 1f, 0f), _showHideTime).SetDelay(delay).SetEase(_showHideEase);
        _iconBody.DOColor(new Color(1f, 1f, 1f, 0f), _showHideTime).SetDelay(delay).SetEase(_showHideEase);
        _showHideTransform.DOScale(1.5f, _showHideTime).SetDelay(delay).SetEase(_showHideEase);

        if (_circParticleSystem.isPlaying)
        {
            _circParticleSystem.Stop(false, ParticleSystemStopBehavior.StopEmitting);
        }
        if (_rectParticleSystem.isPlaying)
        {
            _rectParticleSystem.Stop(false, ParticleSystemStopBehavior.StopEmitting);
        }
    }
}
