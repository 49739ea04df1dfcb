using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows the build version from the player settings.
/// </summary>
public class AppVersionPrinter : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        this.GetComponent<Text>().text = Application.version;
    }
}
