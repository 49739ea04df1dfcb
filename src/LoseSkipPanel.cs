/*
 * Lets a touch skip the lose animations. On touch-up it calls SkipAnimations and hides itself, and
 * at start its box collider is sized to its rect.
 */
using UnityEngine;

public class LoseSkipPanel : MonoBehaviour
{
    public LoseEffects loseEffects;
        
    void OnTouchUp()
    {
        loseEffects.SkipAnimations();
        gameObject.SetActive(false);
    }

    void Start()
    {
        AdjustBoxCollider();
    }

    void AdjustBoxCollider()
    {
        BoxCollider2D boxColl = GetComponent<BoxCollider2D>();
        RectTransform rectTr = GetComponent<RectTransform>();
        boxColl.size = new Vector2(rectTr.rect.width, rectTr.rect.height);
    }
}
