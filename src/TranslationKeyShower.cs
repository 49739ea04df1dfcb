/*
 * Holds a translation key for the inspector and a static ShowKeys switch.
 */
using UnityEngine;

public class TranslationKeyShower : MonoBehaviour
{
  #region Variables
  
  [Header("Key to show")]
  [SerializeField] protected string _translationKey;
  
  // display translation keys toggle
  public static bool ShowKeys
  {
    // Both branches return false, so ShowKeys is false on every platform.
    get
    {
      if (!Platform.IsEditor) 
      {
        return false;
      }
      
      return false;
    }
  }
  
  #endregion
}
