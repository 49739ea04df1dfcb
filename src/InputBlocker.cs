/*
 * Sizes the object's 2D box collider to match its RectTransform rectangle on start, then moves the
 * object to layer 10.
 */
using UnityEngine;

public class InputBlocker : MonoBehaviour
{
    private void Start()
    {
        AdjustBoxCollider();
        gameObject.layer = 10;
    }

    private void AdjustBoxCollider()
    {
        BoxCollider2D col = GetComponent<BoxCollider2D>();
        RectTransform rT = GetComponent<RectTransform>();

        col.size = new Vector2(rT.rect.width, rT.rect.height);
    }
}
