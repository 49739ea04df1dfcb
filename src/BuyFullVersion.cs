/*
 * Drives the purchase button. A click from the S2D_Button sends an analytics event, switches to a
 * working label with the collider off, and asks IAP_Relay to buy the full unlock. The outcome
 * arrives through E_TransactionProcessingEnded, which is subscribed only while the component is
 * enabled. Success or restore shows the success term and loads the start scene after three
 * seconds; any other outcome shows the error message. Both error and success restore the normal
 * state after three seconds via Invoke.
 */
using UnityEngine;
using TMPro;
using I2.Loc;
using FenteTor.UI;
using FenteTor;
using System.Collections;

public class BuyFullVersion : MonoBehaviour {

	[SerializeField] TextMeshProUGUI _myMainLabel;
	[SerializeField] TextMeshProUGUI _mySecondaryLabel;
	[SerializeField] TextMeshProUGUI _errorLabel;
	[SerializeField] Animator _myAnimator;

	public LocalizedString _workingTerm;
	public LocalizedString _errorTerm;
	public LocalizedString _successTerm;
	public LocalizedString _normalTerm;

	void Start () {
		_errorLabel.text = string.Empty;
		gameObject.GetComponent<S2D_Button>().E_ActionTriggered += ActionTriggered;
    }

    void ActionTriggered(S2D_Clickable clicked)
    {
		GameStats.SendCustomEvent("purchaseButtonClicked");

		// On Nintendo the click is only reported; no label changes and no purchase starts.
		if(Platform.Current == PlatformType.Nintendo) {
			return;
		}
		
		ApplyWorkingStatus();
		if(IAP_Relay.IsIAP_Initialized) {
		    IAP_Relay.BuyFullGameUnlock();
        }
        else
        {
            ApplyErrorStatus("Purchasing system is not initialized");
        }

    }

    void OnTransactionStateReceived(PurchaseTransactionState transactionState)
    {
        Debug.Log("Transaction state received with status type: " + transactionState.StateType);
        // A restored purchase is treated the same as a new one.
        if(transactionState.StateType == TransactionStateType.Succesful || transactionState.StateType == TransactionStateType.Restored)
        {
            ApplySuccessStatus();
            StartCoroutine(CoR_GoToStartDelayed());
        }
        else
        {
            ApplyErrorStatus(transactionState.UserFriendlyMessage);
        }
    }

	/// <summary>
	/// Resetting here returns the button to its normal state each time it is enabled.
	/// </summary>
	void OnEnable() {
        IAP_Relay.E_TransactionProcessingEnded += OnTransactionStateReceived;
		ResetStatus();
	}

	void OnDisable() {
        IAP_Relay.E_TransactionProcessingEnded -= OnTransactionStateReceived;
    }

	void OnDestroy() {
        IAP_Relay.E_TransactionProcessingEnded -= OnTransactionStateReceived;
    }

	private void ApplyWorkingStatus() {
		_myMainLabel.text = _workingTerm;
		_mySecondaryLabel.enabled = false;
		GetComponent<BoxCollider2D>().enabled = false;
		if(_myAnimator != null) {
			_myAnimator.SetBool("pop", false);
		}
	}
	public void ApplyErrorStatus(string userFriendlyMessage) {
		_myMainLabel.text = _errorTerm;
		_mySecondaryLabel.enabled = false;
		_errorLabel.text = userFriendlyMessage;
		if(_myAnimator != null) {
			_myAnimator.SetBool("pop", false);
		}
		// Invoke finds the method by its name string, so renaming ResetStatus breaks this call and
		// the one in ApplySuccessStatus.
		Invoke("ResetStatus", 3);
	}
	private void ApplySuccessStatus()
    {
        _myMainLabel.text = _successTerm;
		_mySecondaryLabel.enabled = false;
		_errorLabel.text = string.Empty;
		if(_myAnimator != null) {
			_myAnimator.SetBool("pop", false);
		}
        Invoke("ResetStatus", 3);
    }

    public void ResetStatus() {
        _myMainLabel.text = _normalTerm;
		_mySecondaryLabel.enabled = true;
		GetComponent<BoxCollider2D>().enabled = true;
		_errorLabel.text = string.Empty;
	}

    IEnumerator CoR_GoToStartDelayed()
    {
        yield return new WaitForSeconds(3);
        LevelManager.Instance.LoadLevel("01a_Start");
    }
}
