/*
 * Marks a scene element that can hold focus and links it to neighbours in four directions.
 * MoveFocusTo picks the neighbour list for a direction and focuses the first usable entry in it.
 * SetFocused moves the shared CustomPointer onto the element's screen position, sets isFocused on
 * this element and clears it on every other one in the scene. Awake destroys the component when it
 * loads.
 */
using System.Collections;
using UnityEngine;

public class FocusableElement_OLD : MonoBehaviour
{

    [Header("Setup")]
    public bool isFirstFocusOnScene;

    [Header("Neighbours")]
    public FocusableElement_OLD[] myUpNeighbours;
    public FocusableElement_OLD[] myDownNeighbours;
    public FocusableElement_OLD[] myLeftNeighbours;
    public FocusableElement_OLD[] myRightNeighbours;

    public bool isFocused = false;

    private void Awake()
    {
        Destroy(this);
    }

    // Use this for initialization
    void Start () {
        if (isFirstFocusOnScene == true)
            StartCoroutine(BounceFocus());

    }

    public void SetFocused(bool withBounce = false)
    {
        if (withBounce == true)
        {
            StartCoroutine(BounceFocus());
        }
        else
        {
            // The main camera's screen point; converting it to a Vector2 drops the depth, so the
            // pointer keeps its own z.
            Vector2 sc = MyScreenPos();

            CustomPointer.Instance.MovePointerTo(new Vector3(sc.x, sc.y, CustomPointer.Instance.screenPos.z));

            FocusableElement_OLD[] allFocElems = FindObjectsOfType<FocusableElement_OLD>();


            foreach (FocusableElement_OLD elem in allFocElems)
            {
                if (elem != this) elem.isFocused = false;
                else if (elem == this) elem.isFocused = true;
            }
        }
    }

    public void MoveFocusTo(GestureDirection gestureDirection)
    {
        FocusableElement_OLD[] neighbours;

        if (gestureDirection == GestureDirection.Up)
        {
            neighbours = myUpNeighbours;
        }
        else if (gestureDirection == GestureDirection.Down)
        {
            neighbours = myDownNeighbours;
        }
        else if (gestureDirection == GestureDirection.Left)
        {
            neighbours = myLeftNeighbours;
        }
        else if (gestureDirection == GestureDirection.Right)
        {
            neighbours = myRightNeighbours;
        }
        else
        {
            // Any other direction falls back to the up neighbours.
            neighbours = myUpNeighbours;
        }

        if (neighbours != null && neighbours.Length > 0)
        {
            for (int i = 0; i < neighbours.Length; i++)
            {
                // Skips entries that are null, inactive, disabled or not on layer 10, so the array
                // order sets priority.
                if (neighbours[i] != null && neighbours[i].isActiveAndEnabled == true && neighbours[i].gameObject.layer == 10)
                {
                    neighbours[i].SetFocused();
                    break;
                }
            }
        }
    }

    Vector2 MyScreenPos()
    {
        return Camera.main.WorldToScreenPoint(transform.position);

    }

    IEnumerator BounceFocus()
    {
        // Jumps the pointer to the corner first, then 0.3 seconds later onto this element through
        // SetFocused.
        CustomPointer.Instance.MovePointerTo(new Vector3(0, 0, CustomPointer.Instance.screenPos.z));
        yield return new WaitForSeconds(0.3f);
        SetFocused(false);
    }
}
