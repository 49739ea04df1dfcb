/*
 * A grid button for one module, filled from a ManualModuleDefinition with its content id, image
 * and name. The name's alignment follows the button's column in a three-column layout, and module
 * "M01" gets a higher focus priority.
 */
using FenteTor.UI;
using TMPro; //TMP Related
using UnityEngine;
using UnityEngine.UI; //Image

public class ManualModuleButton : S2D_Button
{
    [Space(20f)]
    [SerializeField] [ReadOnly] private string _contentID;

    [SerializeField] private Image _moduleImage;
    [SerializeField] private TextMeshProUGUI _moduleNameLabel;
    
    public string ContentId {
        get
        {
            return _contentID;
        }
    }

    public void SetUpModuleButton(ManualModuleDefinition moduleDefinition)
    {
        _contentID = moduleDefinition.ContentID;
        _moduleImage.sprite = moduleDefinition.ModuleImage;
        _moduleNameLabel.text = moduleDefinition._moduleNameTerm;

        // The column comes from the sibling index, for example index 4 gives 4 % 3 = 1, which
        // centres the name; this assumes three buttons per row.
        var column = transform.GetSiblingIndex()%3;
        if (column == 0)
        {
            _moduleNameLabel.alignment = TextAlignmentOptions.Left;
        }
        else if (column == 1)
        {
            _moduleNameLabel.alignment = TextAlignmentOptions.Center;
        }
        else if(column == 2)
        {
            _moduleNameLabel.alignment = TextAlignmentOptions.Right;
        }

        if (_contentID == "M01")
        {
            GetComponent<FocusableElement>().FocusPriority = 2;
        }
    }
}
