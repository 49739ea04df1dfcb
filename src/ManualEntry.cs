/*
 * One page of the manual, shown and hidden while keeping its scroll position. Show runs every
 * ManualVersionAdjust below it, sets the title from the localized term, activates the page and
 * restores the saved scroll value. Hide saves the scroll position only while the page is active in
 * the hierarchy, so hiding a page that is already hidden keeps the saved value.
 */
using UnityEngine;
using TMPro; //TMP Related
using FenteTor.UI; //S2D UI

public class ManualEntry : MonoBehaviour
{
    
    [SerializeField] private string _entryID;
    public I2.Loc.LocalizedString _titleTerm;
    [SerializeField] protected TextMeshProUGUI _contentTitleLabel;
    
    [SerializeField] S2D_ContentScroll _contentScroller;

    [SerializeField, ReadOnly] private float _scrollValue;

    public string EntryId
    {
        get
        {
            return _entryID;
        }
    }

    private ManualVersionAdjust[] _adjusters;

    public virtual void Show()
    {

        if (_adjusters == null)
        {
            // Searched once and cached, with inactive children included, so adjusters on hidden
            // objects are found too.
            _adjusters = GetComponentsInChildren<ManualVersionAdjust>(true);
        }

        if (_adjusters.Length > 0)
        {
            foreach (var adjust in _adjusters)
            {
                adjust.AdjustNow();
            }
        }

        _contentTitleLabel.text = _titleTerm;
        gameObject.SetActive(true);
        // Runs after activation, restoring the scroll value saved by the last Hide; the value is 0
        // before the first Hide.
        _contentScroller.RecalculateContentSizes(_scrollValue);
    }

    public void Hide()
    {
        if (gameObject.activeInHierarchy)
        {
            _scrollValue = _contentScroller.CurrentScrollValue;
        }
        gameObject.SetActive(false);
    }
}
