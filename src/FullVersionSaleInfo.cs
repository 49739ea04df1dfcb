/*
 * Shows a discount badge to players without the full unlock. It appears only when IAP is
 * initialized and ServerGameConfig enables a promotion with a percentage key. In that case the
 * percentage is written into the label and the animator's show trigger fires after 1.2 seconds;
 * otherwise nothing is shown.
 */
using UnityEngine;
using System.Collections;
using TMPro;

public class FullVersionSaleInfo : MonoBehaviour
{
    [SerializeField] Animator _animator;
    [SerializeField] TextMeshProUGUI _label;

    const string promotionEnabledRemoteKey = "PROMO_IS_ENABLED";
    const string promotionPercentageRemoteKey = "PROMO_PERCENTAGE_OFF_VALUE";


    void Start ()
    {
        if (Debug.isDebugBuild)
        {
            ServerGameConfig.ForceUpdate();
        }
        if(AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
        {
            return;
        }


        if (!IAP_Relay.IsIAP_Initialized)
        {
            return;
        }
        if (ServerGameConfig.HasKey(promotionEnabledRemoteKey) && ServerGameConfig.GetBool(promotionEnabledRemoteKey, false) && ServerGameConfig.HasKey(promotionPercentageRemoteKey))
        {
            int discountInt = ServerGameConfig.GetInt(promotionPercentageRemoteKey, 40);

            // Uses the same 1–99 rule and fallback of 40 as the full price panel.
            if (discountInt <= 0 || discountInt >= 100)
            {
                Debug.LogException(new System.Exception("Discount value cannot be set to: " + discountInt + ". Setting to 40"));
                discountInt = 40;
            }

            // A value of 40 yields "-40%", with the number enlarged and the percent sign shrunk by
            // TextMeshPro size tags.
            _label.text = string.Format("-<size=120%>{0}</size><size=80%>%</size>", discountInt.ToString("##"));
            StartCoroutine(CoR_Show());
        }
    }

    IEnumerator CoR_Show()
    {
        yield return new WaitForSeconds(1.2f);
        _animator.SetTrigger("show");
    }
}
