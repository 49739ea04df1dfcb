using UnityEngine;

/// <summary>
/// Full-screen panel of the starting story; a touch skips the animations.
/// </summary>
public class StartingStoryPanel : MonoBehaviour {
    public StartingStory startingStory;

    void OnTouchDown() {
        // Skipped in focus based mode so a key press on the panel doesn't skip the story.
        if (SelfSpawnSingletonGO<FenteTor.UI.MenuNavigation>.I.CurrentMode != FenteTor.UI.NavigationMode.FocusBased) {
            startingStory.SkipAnimations();
        }
    }

    void Start()
    {
        AdjustBoxCollider();
    }

    void AdjustBoxCollider()
    {
        // Sizes the collider to the rect so the whole panel takes touches.
        BoxCollider2D boxCollider = GetComponent<BoxCollider2D>();
        RectTransform rect = GetComponent<RectTransform>();
        boxCollider.size = new Vector2(rect.rect.width, rect.rect.height);
    }
}
