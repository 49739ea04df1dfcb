using UnityEngine;

public class Type8AnswerPlates : MonoBehaviour
{
    public void AnswerInput()
    {
    }
}
