/*
 * Gives UI components an initialize-once step and a set of named disable reasons. The component
 * counts as disabled while any reason remains, and E_DisableStateChanged fires only when that
 * state turns on or off, not for extra reasons.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace FenteTor.UI
{
    public abstract class S2D_Component : MonoBehaviour
    {
        #region Variables

        /// <summary>
        /// Mirror of !IsDisabled for the Inspector; the reasons list decides the real state.
        /// </summary>
        [SerializeField, ReadOnly] bool _isEnabled = true;

        protected bool _wasInitialized;

        List<string> _disabledReasons = new List<string>();

        #endregion



        #region Properties

        public bool IsDisabled { get { return _disabledReasons.Count > 0; } }

        #endregion




        #region Delegates

        public delegate void D_DisableStateChanged(bool isDisabled);

        public event D_DisableStateChanged E_DisableStateChanged;

        #endregion



        #region Protected methods

        protected virtual void Init()
        {
            _wasInitialized = true;

            _isEnabled = !IsDisabled;
        }

        protected void CheckInitialized()
        {
            // Called at the start of handlers so Init runs on first use if OnEnable has not done
            // it yet.
            if (_wasInitialized == false) Init();
        }




        /// <summary>
        /// Disables this component. Reenable with ReEnable() method.
        /// </summary>
        /// <param name="disableReson"></param>
        /// <exception cref="ArgumentOutOfRangeException"></exception>
        public virtual void Disable(string disableReson)
        {
            var prevState = IsDisabled;

            // A null or empty reason throws; a reason already present is ignored, so each reason
            // is stored once.
            if( string.IsNullOrEmpty(disableReson) ) throw new ArgumentOutOfRangeException("disableReson", "DisableReason cannot be en empty string");

            if( _disabledReasons.Contains(disableReson) == false )
            {
                _disabledReasons.Add(disableReson);

                _isEnabled = !IsDisabled;
            }

            // Example: Disable("a") fires true, then Disable("b") fires nothing; ReEnable("a")
            // fires nothing, then ReEnable("b") fires false.
            if (IsDisabled && prevState == false) if (E_DisableStateChanged != null) E_DisableStateChanged.Invoke(true);
        }

        /// <summary>
        /// Reenables this component.
        /// </summary>
        public virtual void ReEnable(string disableReson, bool forceReenable = false)
        {
            var wasDisabled = IsDisabled;

            // forceReenable clears every reason at once, whatever disableReson holds.
            if (forceReenable)
            {
                _disabledReasons.Clear();

                _isEnabled = true;
            }
            else if (_disabledReasons.Contains(disableReson) == true)
            {
                _disabledReasons.Remove(disableReson);

                _isEnabled = !IsDisabled;
            }

            

            if (IsDisabled == false && wasDisabled) if (E_DisableStateChanged != null) E_DisableStateChanged.Invoke(false);
        }





        protected virtual void OnEnable()
        {
            // Subclasses such as S2D_Clickable also run in edit mode; initialization is skipped
            // there.
            if (Application.isPlaying == false)
                return;

            CheckInitialized();
        }
        

        #endregion
    }
}
