using System;
using UnityEngine;

/// <summary>
/// Judges the locks, while the module is armed, when a double plate controller below has all its
/// plates held. The answer is right when exactly the required plates have their lock broken (held
/// apart, as an inserted isolator holds them); every plate in the wrong state sparks and lets go of
/// its finger.
/// </summary>
public class Type8AnswerPlates : MonoBehaviour
{
    // Both plates of each lock that must be broken; every other plate must stay connected.
    public Type8ContactPlate[] requiredBrokenPlates;

    private Module myModule;
    private Type8ContactPlate[] allPlates;

    void Start()
    {
        myModule = GetComponentInParent<Module>();
        allPlates = myModule.GetComponentsInChildren<Type8ContactPlate>();
    }

    public void AnswerInput()
    {
        if (!myModule.isArmed)
        {
            return;
        }

        bool isCorrect = true;
        foreach (Type8ContactPlate plate in allPlates)
        {
            if (plate.LockBroken != (Array.IndexOf(requiredBrokenPlates, plate) >= 0))
            {
                isCorrect = false;
                plate.ForceResetToOriginalPos();
            }
        }
        myModule.ResolveDisarm(isCorrect);
    }
}
