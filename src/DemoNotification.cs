/*
 * Keeps this object visible at start unless the game reports full unlock, in which case it hides
 * itself.
 */
using UnityEngine;

public class DemoNotification : MonoBehaviour
{
    void Start()
    {
        if (AppModel.Instance.GameUnlockState() == GameUnlockType.FullUnlocked)
        {
            this.gameObject.SetActive(false);
        }
        else
        {
            this.gameObject.SetActive(true);
        }

    }
}
