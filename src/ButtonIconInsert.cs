/*
 * On start, sets an Image's sprite to the icon that ButtonIcons picks for the configured game
 * button and the current input setup, finding the Image among this object's children unless a
 * custom one is assigned.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class ButtonIconInsert : MonoBehaviour
{
    [SerializeField]
    private GameButton _gameButton;
    
    [Space(10)]
    [Tooltip("By default the Image of the body will be found automatically (GetComponentsInChildren). Set to true if you want to set it manualy.")]
    [SerializeField]
    private bool _useCustomBodyImage;
    [HideWhenFalse("_useCustomBodyImage")]
    [SerializeField]
    private Image _bodyRenderer;

    private void Start()
    {
        UpdateIcon(_gameButton);
    }

    /// <summary>
    /// Runs on every UpdateIcon call, so when _useCustomBodyImage is false the first Image found on
    /// this object or its children replaces any assigned value; with none found it throws.
    /// </summary>
    private void Init()
    {
        if (!_useCustomBodyImage)
        {
            _bodyRenderer = GetComponentInChildren<Image>();
        }

        if (_bodyRenderer == null)
        {
            throw new ArgumentNullException("_bodyRenderer", "No Image component found on this Transform or its children");
        }
    }

    private void UpdateIcon(GameButton button)
    {
        Init();
        _bodyRenderer.sprite = ButtonIcons.I.ButtonIcon(button);
    }
}
