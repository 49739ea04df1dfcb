/*
 * Base for 2D UI elements that react to clicks: it finds the Collider2D used for raycast hits and
 * raises E_ActionTriggered when a subclass decides an action happened.
 */
using FenteTor.GameInput;
using UnityEngine;


namespace FenteTor.UI
{
    [ExecuteInEditMode]
    public class S2D_Clickable : S2D_Component
    {

        #region Variables

        [SerializeField] protected Collider2D _collider;

        FocusableElement _myfocusableRef;

        #endregion




        #region Action Blocker Delegate

        public delegate void ClickableEvent(S2D_Clickable clicked);

        public event ClickableEvent E_ActionTriggered;

        #endregion



        #region Protected methods

        protected virtual void ActionTriggered()
        {
            if (E_ActionTriggered != null) E_ActionTriggered.Invoke(this);
        }

        protected override void Init()
        {
            // Falls back to a Collider2D on the same object; if none exists only a warning is
            // logged.
            if (_collider == null) _collider = GetComponent<Collider2D>();

            if (_collider == null) Debug.LogWarning("[FenteTor] No collider added on this button. Be sure to add one.", gameObject);




            base.Init();
        }

        public FocusableElement MyFocusableElement
        {
            get
            {
                // Looked up once and cached; GetComponent runs again only while none has been
                // found.
                if (_myfocusableRef == null)
                {
                    _myfocusableRef = GetComponent<FocusableElement>();
                }

                return _myfocusableRef;
            }
        }

        #endregion
    }
}
