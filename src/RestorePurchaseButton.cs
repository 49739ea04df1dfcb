/*
 * Runs a restore-purchases flow on iOS and Apple TV only; every handler except Start returns at
 * once on other platforms. A click shows a working label and disables the collider, then restores
 * at once if purchasing is initialized. Otherwise it starts initialization and flags it, so the
 * init result either restores or shows an error. A transaction result shows a success or error
 * label, and either status calls ResetStatus after 3 seconds. ResetStatus reapplies the normal
 * label and re-enables clicks.
 */
using UnityEngine;
using TMPro;
using I2.Loc;
using FenteTor.UI;

public class RestorePurchaseButton : MonoBehaviour
{
    [SerializeField]
    private TextMeshProUGUI _myLabel;
    [SerializeField]
    private TextMeshProUGUI _errorLabel;
    public LocalizedString _buyingStatusWorkingTerm;
    public LocalizedString _buyingStatusErrorTerm;
    public LocalizedString _buyingStatusSuccesTerm;

    /// <summary>
    /// Ensures only init results that follow a click on this button lead to a restore or an error;
    /// success and error both clear it.
    /// </summary>
    private bool initForcedByUser;

    // Start is called before the first frame update
    void Start()
    {
        _errorLabel.text = string.Empty;
        // Subscribes on every platform; ActionTriggered does the platform filtering.
        this.gameObject.GetComponent<S2D_Button>().E_ActionTriggered += ActionTriggered;
    }

    void ActionTriggered(S2D_Clickable clicked)
    {
        if (Platform.Current != PlatformType.iOS && Platform.Current != PlatformType.AppleTV)
        {
            return;
        }

        ApplyWorkingStatus();

        if (IAP_Relay.IsIAP_Initialized)
        {
            IAP_Relay.RestorePurchases();
        }
        else
        {
            IAP_Relay.InitializeIAP();
            initForcedByUser = true;
        }
    }

    void ActionAfterInitialisation(bool initSucces)
    {
        if (Platform.Current != PlatformType.iOS && Platform.Current != PlatformType.AppleTV)
        {
            return;
        }

        Debug.Log("OnInit received with flag: " + initSucces);
        // A failed init that this button did not request is ignored.
        if (initSucces && initForcedByUser)
        {
            IAP_Relay.RestorePurchases();
            initForcedByUser = false;
        }
        else if (initForcedByUser)
        {
            ApplyErrorStatus("Cannot initialize purchasing");
        }
    }

    void OnTransactionStateReceived (PurchaseTransactionState transactionState)
    {
        if (Platform.Current != PlatformType.iOS && Platform.Current != PlatformType.AppleTV)
        {
            return;
        }

        Debug.Log("Transaction state received with status type: " + transactionState.StateType.ToString());
        // Both Succesful and Restored count as success; any other state shows its own
        // user-friendly message.
        if (transactionState.StateType == TransactionStateType.Succesful || transactionState.StateType == TransactionStateType.Restored)
        {
            ApplySuccessStatus();
        }
        else
        {
            ApplyErrorStatus(transactionState.UserFriendlyMessage);
        }
    }
    private void OnEnable()
    {
        if (Platform.Current != PlatformType.iOS && Platform.Current != PlatformType.AppleTV)
        {
            return;
        }

        // These are static events, so the handlers must be removed when the component is disabled
        // or destroyed, or the events keep referencing it.
        IAP_Relay.E_InitResult += ActionAfterInitialisation;
        IAP_Relay.E_TransactionProcessingEnded += OnTransactionStateReceived;
        // Clears any status left from before the button was disabled.
        ResetStatus();
    }
    private void OnDisable()
    {
        if (Platform.Current != PlatformType.iOS && Platform.Current != PlatformType.AppleTV)
        {
            return;
        }

        IAP_Relay.E_InitResult -= ActionAfterInitialisation;
        IAP_Relay.E_TransactionProcessingEnded -= OnTransactionStateReceived;
    }

    private void OnDestroy()
    {
        if (Platform.Current != PlatformType.iOS && Platform.Current != PlatformType.AppleTV)
        {
            return;
        }

        // Removing a handler that is already gone has no effect, so running this after OnDisable
        // is harmless.
        IAP_Relay.E_InitResult -= ActionAfterInitialisation;
        IAP_Relay.E_TransactionProcessingEnded -= OnTransactionStateReceived;
    }

    void ApplyWorkingStatus()
    {
        _myLabel.text = _buyingStatusWorkingTerm;
        // Blocks further clicks until ResetStatus re-enables the collider.
        this.GetComponent<BoxCollider2D>().enabled = false;
    }

    public void ApplyErrorStatus(string userFriendlyMessage)
    {
        _myLabel.text = _buyingStatusErrorTerm;
        initForcedByUser = false;
        _errorLabel.text = userFriendlyMessage;
        // Invoke finds ResetStatus by its name string, so renaming that method stops the reset
        // without a compile error.
        this.Invoke("ResetStatus", 3f);
    }

    void ApplySuccessStatus()
    {
        _myLabel.text = _buyingStatusSuccesTerm;
        initForcedByUser = false;
        _errorLabel.text = string.Empty;
        this.Invoke("ResetStatus", 3f);
    }

    public void ResetStatus()
    {
        // The normal label comes from the child MenuElementDecipher's term; without one, the
        // status text stays on the label.
        MenuElementDecipher me = this.GetComponentInChildren<MenuElementDecipher>();
        if (me != null)
        {
            me.ApplyTextFromTerm();
        }
        this.GetComponent<BoxCollider2D>().enabled = true;
        _errorLabel.text = string.Empty;
    }
}
