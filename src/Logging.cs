/*
 * Reports logging as switched off, because IsEnabled always returns false.
 */
using UnityEngine;

public class Logging : MonoBehaviour
{
    public static bool IsEnabled
    {
        get
        {
            return false;
        }
    }
}
