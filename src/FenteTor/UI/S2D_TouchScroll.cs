/*
 * Drag-to-scroll for an S2D_ContentScroll, with elastic edges and inertia, driven by finger
 * positions from S2D_Raycaster. OnTouchDown picks the finger at the hit point. Each Update turns
 * that finger's vertical movement into canvas units and writes it to the scroller with off-bounds
 * allowed, damped past the edges. Recent deltas are kept for _maxGestureRecordTime seconds; on
 * release their weighted average becomes a per-frame velocity that decays over _inertiaTime. When
 * untouched, positions past 0 or MaxY ease back with SmoothDamp. Nothing happens in focus-based
 * navigation mode.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace FenteTor.UI
{
    public class S2D_TouchScroll : S2D_Component
    {
        [Header("References")]
        [Tooltip("The main ContentScroll component")]
        [SerializeField]
        private S2D_ContentScroll _mainScroller;

        /// <summary>
        /// SetupDelayed sizes the BoxCollider2D to this rect.
        /// </summary>
        [Tooltip("The main frame of the scroll. This is usually the component with the RectMask on it. Used to calculate the size of the box collider4")]
        [SerializeField]
        private RectTransform _baseRect;

        [Header("Setup")]
        [SerializeField]
        private float _maxLeeway = 400f;

        [SerializeField]
        private bool _useInertia = true;
        [SerializeField]
        private float _inertiaTime = 2.5f;
        [SerializeField]
        private float _maxGestureRecordTime = 0.3f;
        /// <summary>
        /// Added to the inertia progress per second while off bounds, which shortens inertia there.
        /// </summary>
        [SerializeField]
        private float _offBoundsDampeningForce = 5f;

        private int _currentFingerID;

        private bool _isTouched;
        /// <summary>
        /// The first frame after touch down applies no movement, because _lastFramePos was just set
        /// to the hit point.
        /// </summary>
        private bool _wasTouchedDownThisFrame;
        private float _lastFramePos;
        private readonly List<ScrollDelta> _scrollDeltas = new List<ScrollDelta>();
        private float _scrollVelocityOnTouchUp;
        private float _refSpeed;
        private float _inertiaTFactor;
        private bool _isUnderInertia;

        /// <summary>
        /// The frame's rect height divided by its world-space height; it scales finger deltas into
        /// canvas units.
        /// </summary>
        [SerializeField]
        [ReadOnly]
        private float _speedCanvasFactor;

        #region Initilization
        protected override void Init()
        {
            // SetupDelayed runs 0.1 s later through CoroutineRuner, not inside Init.
            CoroutineRuner.I.RunDelayCoroutine(this, .1f, SetupDelayed, true);
            base.Init();
        }

        private void SetupDelayed()
        {
            // Needs a BoxCollider2D on this object.
            var boxCollider = GetComponent<BoxCollider2D>();
            boxCollider.size = new Vector2(_baseRect.rect.width, _baseRect.rect.height);

            var corners = new Vector3[4];
            _baseRect.GetWorldCorners(corners);
            // Corners 0 and 1 are the bottom-left and top-left. Example: a rect height of 800 over
            // a world height of 8 gives a factor of 100.
            _speedCanvasFactor = (_baseRect.rect.height / (corners[0] - corners[1]).magnitude);
        }
        #endregion

        #region Input
        private void OnTouchDown(Vector2 hitPoint)
        {
            // The finger is matched by exact equality with the hit point. With no match the touch
            // is ignored.
            FingerIDPos fingerObj = S2D_Raycaster.Current.FingerPositions.FirstOrDefault(x => x.FingerPosition == hitPoint);
            if (fingerObj == null)
            {
                return;
            }

            _currentFingerID = fingerObj.FingerID;
            _lastFramePos = hitPoint.y;
            // This stops only this component's own coroutines.
            StopAllCoroutines();
            _isTouched = true;
            _wasTouchedDownThisFrame = true;
            _isUnderInertia = false;
        }

        /// <summary>
        /// Release starts inertia from the averaged recent speed. OnTouchExit does the same.
        /// </summary>
        private void OnTouchUp()
        {
            _scrollVelocityOnTouchUp = AverageScrollSpeed();
            _scrollDeltas.Clear();
            _isTouched = false;
            _inertiaTFactor = 0f;
            _isUnderInertia = true;
        }

        private void OnTouchExit()
        {
            _scrollVelocityOnTouchUp = AverageScrollSpeed();
            _scrollDeltas.Clear();
            _isTouched = false;
            _inertiaTFactor = 0f;
            _isUnderInertia = true;
        }
        #endregion

        #region Updates
        private void Update()
        {
            if (SelfSpawnSingletonGO<MenuNavigation>.I.CurrentMode == NavigationMode.FocusBased)
            {
                return;
            }

            if (_isTouched)
            {
                FingerIDPos fingerObj = S2D_Raycaster.Current.FingerPositions.FirstOrDefault(x => x.FingerID == _currentFingerID);
                if (fingerObj != null)
                {
                    if (!_wasTouchedDownThisFrame)
                    {
                        // Finger movement upward gives a positive delta, which raises the anchored
                        // Y.
                        float delta = (fingerObj.FingerPosition.y - _lastFramePos) * _speedCanvasFactor;

                        // Tiny deltas are not recorded for inertia but are still applied below.
                        if (Math.Abs(delta) > .01f)
                        {
                            _scrollDeltas.Add(new ScrollDelta(Time.unscaledTime, delta));
                        }

                        _lastFramePos = fingerObj.FingerPosition.y;

                        var leewayFactor = 1f;
                        if (_mainScroller.CurrentAnchorPosition > _mainScroller.MaxY && delta > 0f)
                        {
                            // Damps only when dragging further past the bottom. Example: 200 past
                            // MaxY with leeway 400 gives a factor of 0.5.
                            leewayFactor = 1f - ((_mainScroller.CurrentAnchorPosition - _mainScroller.MaxY) / _maxLeeway);
                        }
                        else if (_mainScroller.CurrentAnchorPosition < 0f && delta < 0f)
                        {
                            // Past the top, a position of -100 with leeway 400 gives 0.75.
                            leewayFactor = 1f + (_mainScroller.CurrentAnchorPosition / _maxLeeway);
                        }

                        _mainScroller.SetCurrentAnchoredPosition(_mainScroller.CurrentAnchorPosition + delta * leewayFactor, true, true);
                    }
                    else
                    {
                        _wasTouchedDownThisFrame = false;
                    }
                }
            }

            // At most one expired entry is dropped per frame. AverageScrollSpeed also skips
            // expired entries.
            if (_scrollDeltas.Count > 0 && Time.unscaledTime - _scrollDeltas[0].RecordingTime > _maxGestureRecordTime)
            {
                _scrollDeltas.RemoveAt(0);
            }

            if (_useInertia && !_isTouched)
            {
                if (_isUnderInertia && _inertiaTFactor <= 1f)
                {
                    // The velocity is applied per frame, not per second, and then eased toward 0
                    // by the progress t. With _inertiaTime 2.5, t grows 0.4 per second.
                    _mainScroller.SetCurrentAnchoredPosition(_mainScroller.CurrentAnchorPosition + _scrollVelocityOnTouchUp, true, true);
                    _scrollVelocityOnTouchUp = Mathf.SmoothStep(_scrollVelocityOnTouchUp, 0f, _inertiaTFactor);
                    _inertiaTFactor += (1f / _inertiaTime) * Time.unscaledDeltaTime;

                    if (_mainScroller.CurrentAnchorPosition > _mainScroller.MaxY || _mainScroller.CurrentAnchorPosition < 0f)
                    {
                        _inertiaTFactor += _offBoundsDampeningForce * Time.unscaledDeltaTime;
                    }
                }
                else
                {
                    // Inertia ends once t passes 1, or when no inertia was started.
                    _inertiaTFactor = 0f;
                    _isUnderInertia = false;
                }
            }

            // Pulls the content back inside once it is more than 0.5 past an edge: smooth time 1
            // s, speed capped at 1000. Both edges share _refSpeed.
            if (!_isTouched && _mainScroller.CurrentAnchorPosition - _mainScroller.MaxY > .5f)
            {
                _mainScroller.SetCurrentAnchoredPosition(Mathf.SmoothDamp(_mainScroller.CurrentAnchorPosition, _mainScroller.MaxY, ref _refSpeed, 1f, 1000f, Time.unscaledDeltaTime), true, true);
            }
            else if (!_isTouched && 0f - _mainScroller.CurrentAnchorPosition > .5f)
            {
                _mainScroller.SetCurrentAnchoredPosition(Mathf.SmoothDamp(_mainScroller.CurrentAnchorPosition, 0f, ref _refSpeed, 1f, 1000f, Time.unscaledDeltaTime), true, true);
            }
        }

        public void ForceStopInertia()
        {
            _inertiaTFactor = 0f;
            _isUnderInertia = false;
        }

        /// <summary>
        /// Entries are weighted by index over count, so newer entries count more and the oldest
        /// weighs 0. Example: deltas 10, 20, 30 give (0·10 + ⅓·20 + ⅔·30) / 1 ≈ 26.7. A single
        /// entry is returned as is.
        /// </summary>
        private float AverageScrollSpeed()
        {
            if(_scrollDeltas.Count == 0)
            {
                return 0f;
            }
            if(_scrollDeltas.Count == 1)
            {
                return _scrollDeltas[0].DeltaValue;
            }

            var weights = new List<float>(_scrollDeltas.Count);
            var weightedValues = new List<float>(_scrollDeltas.Count);
            for (int i = _scrollDeltas.Count - 1; i >= 0; i--)
            {
                if (Time.unscaledTime - _scrollDeltas[i].RecordingTime > _maxGestureRecordTime)
                {
                    continue;
                }

                var weight = Mathf.InverseLerp(0f, _scrollDeltas.Count, i);
                weightedValues.Add(weight * _scrollDeltas[i].DeltaValue);
                weights.Add(weight);
            }

            var weightSum = weights.Sum();
            // If only zero-weight entries remain, the speed is 0.
            if (weightSum <= 0f)
            {
                return 0f;
            }

            return weightedValues.Sum() / weightSum;
        }

        /// <summary>
        /// Immutable pair of an unscaled recording time and a canvas-unit delta.
        /// </summary>
        private class ScrollDelta
        {
            public ScrollDelta(float recordingTime, float deltaValue)
            {
                RecordingTime = recordingTime;
                DeltaValue = deltaValue;
            }

            public float DeltaValue { get; private set; }

            public float RecordingTime { get; private set; }
        }
        #endregion

    }

}
