using System.Collections;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sets the LayoutElement's preferred height so the image keeps its texture's aspect ratio at the
/// current width.
/// </summary>
[ExecuteInEditMode]
public class ManualContent_ImageHeightAdjuster : MonoBehaviour
{
  #region Variables

  [SerializeField] private RectTransform _rect;
  [SerializeField] private Image _image;
  [SerializeField] private LayoutElement _layoutElement;
  [SerializeField] private TMProAutoSizeElement[] _autosizers;

  #endregion

  #region Unity Lifecyce

  /// <summary>
  /// Fallback lookups run only in the editor. In builds, the serialized references must be assigned
  /// or OnEnable returns early.
  /// </summary>
  private void Start()
  {
    // only reference in the editor
    if (!Platform.IsEditor) 
    {
      return;
    }
    
    if (_rect == null)
    {
      _rect = GetComponent<RectTransform>();
    }
    
    if (_image == null)
    {
      _image = GetComponent<Image>();
    }

    if (_layoutElement == null)
    {
      _layoutElement = GetComponent<LayoutElement>();
    }

    // Refills only when null. An assigned empty array is kept as is.
    if (_autosizers == null)
    {
      _autosizers = GetComponentsInChildren<TMProAutoSizeElement>();
    }
  }
  
  // update on becoming active
  private void OnEnable()
  {
    // OnEnable runs before Start, so on first enable the editor fallbacks may not have run yet.
    if (_layoutElement == null || _rect == null || _image == null)
    {
      return;
    }
    
    // play mode
    if (Application.isPlaying)
    {
      StartCoroutine(CoR_AdjustHeight());
    }
    // stubborn build errors in editor mode with ExecuteInEditMode
    else if (gameObject.activeInHierarchy)
    {
      AdjustHeight();
    }
  }
  
  
  private IEnumerator CoR_AdjustHeight()
  {
    // wait one frame for the Layout Group to apply its calculations
    yield return new WaitForEndOfFrame();

    // disabled in the editor? can happen due to build functions
    if (gameObject.activeInHierarchy)
    {
      AdjustHeight();
    }
  }

  // changes the layout element to the correct height
  private void AdjustHeight()
  {
    // avoid weird errors
    if (_rect.sizeDelta.x <= 0)
    {
      return;
    }

    // Example: width 300 and a 512×256 texture give 300 × 256 / 512 = 150.
    _layoutElement.preferredHeight = _rect.sizeDelta.x * _image.sprite.texture.height /
                                     _image.sprite.texture.width;
    
    // recalculate autosize
    if (Application.isPlaying && _autosizers != null && _autosizers.Length > 0)
    {
      StartCoroutine(CoR_AdjustFonts());
    }
  }
  
  private IEnumerator CoR_AdjustFonts()
  {
    // wait one frame for the Layout Group to apply its calculations
    yield return new WaitForEndOfFrame();

    // Recalculates only the first autosizer's group. All autosizers here are assumed to share it.
    TMProAutoSizeManager.Instance.RecalculateFontSizeValues(_autosizers[0].fontAutoSizeGroup);
  }
  #endregion
}
