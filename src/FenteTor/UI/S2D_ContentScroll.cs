/*
 * Scrolls a content RectTransform vertically inside a frame by setting its anchored Y between 0
 * (top) and _maxY, and mirrors that position as a 0 to 1 scroll value. Movement input (joystick or
 * keys) through OnMovement moves the content directly at _scrollSpeed per second. The mouse wheel,
 * on standalone only, either jumps or sets a target that Update approaches at a fixed speed.
 * S2D_TouchScroll writes positions with off-bounds allowed. After content changes, call
 * RecalculateContentSizes or enable _listenForContentChanges; it waits until the end of the frame,
 * then recomputes _maxY. Every position write goes through SetCurrentAnchoredPosition, which
 * refreshes the cached position and scroll value.
 */
using FenteTor.GameInput;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace FenteTor.UI
{
    public class S2D_ContentScroll : S2D_Component, IMovementListener
    {
        /// <summary>
        /// If left empty, Start uses this object's own RectTransform.
        /// </summary>
        [Header("References")]
        [Tooltip("The main frame of the scroll. Used for calculation of anchored position when scroll value at 1. This is usually the component with the RectMask on it")]
        [SerializeField]
        private RectTransform _baseRect;

        /// <summary>
        /// If left empty, Start uses the RectTransform of this object's first child.
        /// </summary>
        [Tooltip("The RectTransform that will have its AnchorPosition changed when scroll is applied.\nMake sure its Y anchors and Y pivot are all set to 1f.\nThe PosY of 0 is its starting position (scroll value at 0)")]
        [SerializeField]
        private RectTransform _scrolledContent;

        /// <summary>
        /// In the code, both offsets only enlarge _maxY and the needs-scrolling test.
        /// </summary>
        [Header("Content Handling Setup")]
        [Tooltip("Additional pixels added as leeway when scrolled all the way to bottom")]
        [SerializeField]
        private float _bottomOffset = 100f;

        [Tooltip("Additional pixels added to scrolled content anchor position when scrolled all the way to the top")]
        [SerializeField]
        private float _topOffset;

        /// <summary>
        /// Heights are compared as whole pixels, so a change smaller than one pixel is not
        /// detected.
        /// </summary>
        [Tooltip("When set to true will check every frame if content height change and automatically recalculate scroll values if it does.\nOtherwise remember to call RecalculateScrollValues() manually every time you change the scrollable contents")]
        [SerializeField]
        private bool _listenForContentChanges;

        [Tooltip("Should the scroll position be reset to 0 when content height changes.\nOnly works for automatic recalculations - when ListenForContentChanges is set to true")]
        [SerializeField]
        private bool _resetScrollValueOnContentChange = true;

        [Header("Scroll setup")]
        [Tooltip("Scroll speed as content height per second.\nUsed for joystick or keyboard arrows scrolling")]
        [SerializeField]
        private float _scrollSpeed = 1700f;

        [Tooltip("Set to false if you don't want to support mouse wheel scrolling")]
        [SerializeField]
        private bool _enableMouseWheelScrolling = true;

        [Tooltip("If set to true, the mouse needs to first be positioned within the BaseRect before mouse scroll can be used.")]
        [HideWhenFalse("_enableMouseWheelScrolling")]
        [SerializeField]
        private bool _requireHoveringForMouseWheelScrolling = true;

        [Tooltip("Scroll speed as content height per scroll event.\nUsed for mouse wheel scrolling")]
        [HideWhenFalse("_enableMouseWheelScrolling")]
        [SerializeField]
        private float _mouseWheelScrollSpeed = 600f;

        [Tooltip("Set whether the mouse wheel scrolling should be smooth")]
        [HideWhenFalse("_enableMouseWheelScrolling")]
        [SerializeField]
        private bool _useSmoothMouseWheelScrolling = true;

        [Tooltip("Sets the speed at which the content reaches the target anchored position when UseSmoothMouseWheelScrolling is set to true")]
        [HideWhenFalse("_enableMouseWheelScrolling")]
        [SerializeField]
        private float _smoothMouseContentSpeed = 2000f;

        /// <summary>
        /// A wheel event arriving within this many unscaled seconds of the last accepted one is
        /// dropped, not accumulated.
        /// </summary>
        [Tooltip("Sets how often the scroll wheel is sampled. This is used to standardize speed between different mouse types and touch pads")]
        [HideWhenFalse("_enableMouseWheelScrolling")]
        [SerializeField]
        private float _scrollWheelSamplingInerval = 0.3f;

        [SerializeField]
        private bool _usesTouchScrolling = true;
        [HideWhenFalse("_usesTouchScrolling")]
        [SerializeField]
        private S2D_TouchScroll _touchScrollReference;

        [Header("Monitoring Values")]
        [SerializeField]
        [ReadOnly]
        private bool _contentNeedsScrolling;
        /// <summary>
        /// Position the smooth wheel scroll moves toward. Most writes also set it, so it rests at
        /// the current position.
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private float _targetAnchoredPosition;
        [SerializeField]
        [ReadOnly]
        private float _currentAnchorPosition;
        [SerializeField]
        [ReadOnly]
        private float _currentScrollValue;
        /// <summary>
        /// Stays 100 until the first recalculation. Recalculation keeps it at least 1, so dividing
        /// by it is safe.
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private float _maxY = 100f;

        private int _lastRecordedHeight;
        private float _lastScrollTime;

        #region Initialization
        /// <summary>
        /// Editor-side guard: speeds are kept at 1 or more and offsets at 0 or more.
        /// </summary>
        private void OnValidate()
        {
            _scrollSpeed = Mathf.Max(1f, _scrollSpeed);
            _mouseWheelScrollSpeed = Mathf.Max(1f, _mouseWheelScrollSpeed);
            _bottomOffset = Mathf.Max(0f, _bottomOffset);
            _topOffset = Mathf.Max(0f, _topOffset);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// The setter applies the same minimum of 1 as OnValidate.
        /// </summary>
        public float ScrollSpeed
        {
            get
            {
                return _scrollSpeed;
            }
            set
            {
                value = Mathf.Max(1f, value);
                _scrollSpeed = value;
            }
        }

        public float MouseWheelScrollSpeed
        {
            get
            {
                return _mouseWheelScrollSpeed;
            }
            set
            {
                value = Mathf.Max(1f, value);
                _mouseWheelScrollSpeed = value;
            }
        }

        /// <summary>
        /// Flips the sign applied to the wheel delta.
        /// </summary>
        public bool IsMouseScrollReversed { get; set; }

        /// <summary>
        /// A cached value, refreshed only when a position is set through this component. Off-bounds
        /// writes from touch scrolling can push it below 0 or above 1.
        /// </summary>
        public float CurrentScrollValue
        {
            get
            {
                return _currentScrollValue;
            }
        }

        /// <summary>
        /// Read live from the RectTransform, unlike the cached _currentAnchorPosition.
        /// </summary>
        public float CurrentAnchorPosition
        {
            get
            {
                return _scrolledContent.anchoredPosition.y;
            }
        }

        public float MaxY
        {
            get
            {
                return _maxY;
            }
        }
        #endregion

        #region Updates
        private void Start()
        {
            if (_baseRect == null)
            {
                _baseRect = GetComponent<RectTransform>();
            }

            if (_scrolledContent == null)
            {
                _scrolledContent = transform.GetChild(0).GetComponent<RectTransform>();
            }
        }

        /// <summary>
        /// The content-change check runs even while disabled. Wheel handling and the smooth
        /// approach toward the target run only on standalone with the wheel enabled.
        /// </summary>
        private void Update()
        {
            if (_listenForContentChanges)
            {
                if (_lastRecordedHeight != (int)_scrolledContent.rect.height)
                {
                    RecalculateContentSizes(_resetScrollValueOnContentChange);
                }
            }

            if (IsDisabled)
            {
                return;
            }

            if(!Platform.IsStandalone)
            {
                return;
            }

            if (!_enableMouseWheelScrolling)
            {
                return;
            }

            CheckMouseScroll();
            AdjustAnchoredPositionForSmoothScroll();
        }

        private void UpdateScrollValues()
        {
            if (_scrolledContent != null)
            {
                _currentAnchorPosition = _scrolledContent.anchoredPosition.y;
                // Example: a position of 450 with _maxY 900 gives a scroll value of 0.5.
                _currentScrollValue = _currentAnchorPosition / _maxY;
            }
        }
        #endregion

        #region Public Methods
        public void RecalculateContentSizes(bool resetScrollPosition = true)
        {
            // The height is stored at once, so Update does not start another recalculation while
            // the coroutine waits.
            _lastRecordedHeight = (int)_scrolledContent.rect.height;
            StartCoroutine(CoR_RecalculateScrollValuesDelayed(resetScrollPosition));
        }

        /// <summary>
        /// A negative value counts as "no custom value". The current scroll fraction is then kept,
        /// or the content snaps to the bottom if it lies beyond the new end.
        /// </summary>
        public void RecalculateContentSizes(float customScrollValueToApply)
        {
            _lastRecordedHeight = (int)_scrolledContent.rect.height;
            StartCoroutine(CoR_RecalculateScrollValuesDelayed(false, customScrollValueToApply));
        }

        /// <summary>
        /// customScrollValue uses -1 to mean that no value was supplied.
        /// </summary>
        private IEnumerator CoR_RecalculateScrollValuesDelayed(bool resetScrollPosition, float customScrollValue = -1)
        {
            //Wait one frame for content to update
            yield return new WaitForEndOfFrame();

            // Example: content 1500, frame 800, bottom offset 100, top offset 0. Scrolling is
            // needed since 1600 exceeds 800, and _maxY becomes 700 + 100 = 800.
            _contentNeedsScrolling = _scrolledContent.rect.height + _bottomOffset + _topOffset > _baseRect.rect.height;
            _maxY = (_scrolledContent.rect.height - _baseRect.rect.height) + _bottomOffset + _topOffset;

            // Short content gives a negative range. Example: content 500, frame 800, offset 100
            // gives -200, which is raised to 1.
            _maxY = Mathf.Max(1f, _maxY);

            if (resetScrollPosition || !_contentNeedsScrolling)
            {
                SetCurrentScrollValue(0f);
            }
            else
            {
                if (customScrollValue < 0)
                {
                    // If the content now sits past the new end, it is snapped to the bottom and
                    // the recalculation ends.
                    if (_scrolledContent.anchoredPosition.y > _maxY)
                    {
                        SetCurrentScrollValue(1f);
                        yield break;
                    }
                }

                if (customScrollValue >= 0)
                {
                    SetCurrentScrollValue(customScrollValue);
                }
                else
                {
                    // Reapplying the old fraction keeps the relative position. Example: 0.5 of an
                    // old 800 (400) becomes 0.5 of a new 1200 (600).
                    SetCurrentScrollValue(_currentScrollValue);
                }
            }
        }

        /// <summary>
        /// With allowOffBounds true the value is applied unclamped, so the content may sit past
        /// its edges.
        /// </summary>
        public void SetCurrentScrollValue(float scrollValue, bool allowOffBounds = false)
        {
            // Without content nothing happens, not even a target change.
            if (_scrolledContent == null)
            {
                return;
            }

            if (!allowOffBounds)
            {
                scrollValue = Mathf.Clamp01(scrollValue);
            }

            // The target is set too, so a pending smooth wheel target cannot pull the content
            // back.
            SetCurrentAnchoredPosition(ScrollValueToAnchoredPosition(scrollValue), true, allowOffBounds);
        }

        /// <summary>
        /// The position is clamped to 0 to _maxY unless allowOffBounds is true. The target is
        /// updated before the null check, so it changes even when there is no content.
        /// </summary>
        public void SetCurrentAnchoredPosition(float anchoredPosition, bool alsoSetTarget, bool allowOffBounds = false)
        {
            if (!allowOffBounds)
            {
                anchoredPosition = Mathf.Clamp(anchoredPosition, 0f, _maxY);
            }

            if (alsoSetTarget)
            {
                _targetAnchoredPosition = anchoredPosition;
            }

            if (_scrolledContent == null)
            {
                return;
            }

            _scrolledContent.anchoredPosition = new Vector2(_scrolledContent.anchoredPosition.x, anchoredPosition);

            // Other methods read _currentAnchorPosition, so this refresh keeps the cache matching
            // the RectTransform.
            UpdateScrollValues();
        }

        /// <summary>
        /// Only the target changes here. The content moves toward it later, through
        /// AdjustAnchoredPositionForSmoothScroll in Update.
        /// </summary>
        public void SetTargetAnchoredPosition(float anchoredPosition, bool allowOffBounds = false)
        {
            if (!allowOffBounds)
            {
                anchoredPosition = Mathf.Clamp(anchoredPosition, 0f, _maxY);
            }
        
            _targetAnchoredPosition = anchoredPosition;
        }

        private float AnchoredPositionToScrollValue(float anchoredPosition)
        {
            // The guard rewrites _maxY itself to at least 1 before dividing.
            _maxY = Mathf.Max(1f, _maxY);

            return anchoredPosition / _maxY;
        }

        private float ScrollValueToAnchoredPosition(float scrollValue)
        {
            return _maxY * scrollValue;
        }
        #endregion

        #region IMovementListener
        /// <summary>
        /// Skipped while disabled or when the content fits the frame.
        /// </summary>
        public void OnMovement(Vector2 movement, S2D_MovementTriggerer triggerer)
        {
            if (IsDisabled)
            {
                return;
            }

            if (!_contentNeedsScrolling)
            {
                return;
            }

            // Positive movement.y lowers the anchored Y, which moves toward the top. Example:
            // movement.y -1, speed 1700, step 0.02 s gives +34 px. The step uses the fixed or
            // frame delta, matching the triggerer's update loop.
            SetCurrentAnchoredPosition(_currentAnchorPosition - (movement.y * _scrollSpeed * (triggerer.UseFixedUpdate ? Time.fixedDeltaTime : Time.deltaTime)), true);
        }
        #endregion

        #region Mouse Scrolling
        private void CheckMouseScroll()
        {
            if (!_enableMouseWheelScrolling || !Platform.IsStandalone)
            {
                return;
            }

            // Deltas of 0.1 or less are treated as no scroll.
            if (System.Math.Abs(Input.mouseScrollDelta.y) > 0.1f)
            {
                if (_requireHoveringForMouseWheelScrolling && !IsMouseWithinBaseRect())
                {
                    return;
                }

                // Example with a 0.3 s interval: events at 1.0 s and 1.35 s are accepted, and one
                // at 1.2 s is dropped.
                if (Time.unscaledTime - _lastScrollTime < _scrollWheelSamplingInerval)
                {
                    return;
                }
                _lastScrollTime = Time.unscaledTime;

                if (_usesTouchScrolling && _touchScrollReference != null)
                {
                    // Touch inertia is stopped so it does not fight the wheel movement.
                    _touchScrollReference.ForceStopInertia();
                }

                if (_useSmoothMouseWheelScrolling)
                {
                    // The new target is built from the old target, not the current position, so
                    // fast notches add up. Example: target 200, delta 1, speed 600 gives -400,
                    // clamped to 0.
                    SetTargetAnchoredPosition(_targetAnchoredPosition - Input.mouseScrollDelta.y * _mouseWheelScrollSpeed * (IsMouseScrollReversed ? -1 : 1));
                }
                else
                {
                    SetCurrentAnchoredPosition(_currentAnchorPosition - Input.mouseScrollDelta.y * _mouseWheelScrollSpeed * (IsMouseScrollReversed ? -1 : 1), true);
                }
            }
            
        }

        private bool IsMouseWithinBaseRect()
        {
            // The hover test uses Camera.main as the camera.
            return RectTransformUtility.RectangleContainsScreenPoint(_baseRect, Input.mousePosition, Camera.main);
        }

        /// <summary>
        /// Moves at a fixed _smoothMouseContentSpeed per second toward the target and stops once
        /// within 1 px. Example: current 100, target 400, speed 2000, frame 0.016 s gives 132.
        /// </summary>
        private void AdjustAnchoredPositionForSmoothScroll()
        {
            if (System.Math.Abs(_currentAnchorPosition - _targetAnchoredPosition) > 1f)
            {
                if (_currentAnchorPosition > _targetAnchoredPosition)
                {
                    // Passing false keeps the target. If the step passes the target, the next line
                    // snaps onto it.
                    SetCurrentAnchoredPosition(_currentAnchorPosition - (_smoothMouseContentSpeed * Time.deltaTime), false);
                    if (_currentAnchorPosition <= _targetAnchoredPosition)
                    {
                        SetCurrentAnchoredPosition(_targetAnchoredPosition, true);
                    }
                }
                else
                {
                    SetCurrentAnchoredPosition(_currentAnchorPosition + (_smoothMouseContentSpeed * Time.deltaTime), false);
                    if (_currentAnchorPosition >= _targetAnchoredPosition)
                    {
                        SetCurrentAnchoredPosition(_targetAnchoredPosition, true);
                    }
                }
            }
        }
        #endregion
    }
}
