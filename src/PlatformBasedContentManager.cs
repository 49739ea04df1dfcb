/*
 * On start, shows one group of objects only on Apple TV and another group everywhere except Apple
 * TV, by toggling their active state.
 */
using UnityEngine;

public class PlatformBasedContentManager : MonoBehaviour
{
    public GameObject[] switchOffOnAppleTV;
    public GameObject[] switchOnOnAppleTV;

    // Start is called before the first frame update
    void Start()
    {
        foreach (var toSwitch in switchOffOnAppleTV)
        {
            toSwitch.SetActive(Platform.Current != PlatformType.AppleTV);
        }
        foreach (var toSwitch in switchOnOnAppleTV)
        {
            toSwitch.SetActive(Platform.Current == PlatformType.AppleTV);
        }
    }    
}
