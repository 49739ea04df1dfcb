/*
 * Each time a pad is pressed, calls AnswerInput on the parent Type8AnswerPlates, but only when
 * every pad in the group is held at that moment.
 */
using UnityEngine;

public class Type8DoublePlateController : MonoBehaviour
{
    public Type8DoublePlate[] myContactPlates;
    private Type8AnswerPlates myController;

    // Start is called before the first frame update
    void Start()
    {
        myController = transform.parent.GetComponent<Type8AnswerPlates>();
    }

    public void PlatePressed()
    {
        if (AllPlatesPressed())
        {
            myController.AnswerInput();
        }
    }

    private bool AllPlatesPressed()
    {
        // An empty array counts as all pressed.
        foreach (Type8DoublePlate plate in myContactPlates)
        {
            if (!plate.isPressed)
            {
                return false;
            }
        }
        return true;
    }
}
