using System.Linq;
using StandIn;
using UnityEngine;

// Module 1 (blinking buttons): the letter above three light buttons in a row. A button's sprites are
// named after the colour they show ("grey", "B", "R", "Y", then the stopped ones); the manual's colour
// table per stage and letter is the module's serialized data.
public static partial class GameScenes
{
    static partial void RegisterModule1()
    {
        // Holding a button (five inputs) needs its Update, which drops the hold, to run before the
        // raycaster's, which sends OnTouchStay while the touch stays: the project's script order.
        Host.ScriptOrder(typeof(Type1Button), -1);
        ModuleType1 module = ModulePrefab("_Prefabs/ModuleType1", typeof(ModuleType1)).GetComponent<ModuleType1>();
        module.stage1CorrectCollors = "Y|B|R:B|B|Y:R|Y|Y:Y|R|B:B|R|R:R|B|Y:Y|Y|B";
        module.stage2CorrectCollors = "R|R|B:Y|B|B:B|Y|R:R|Y|Y:Y|R|Y:B|B|R:R|B|B";
        module.stage3CorrectCollors = "B|Y|Y:R|R|Y:Y|B|B:B|R|Y:R|Y|B:Y|Y|R:B|R|B";
        module.stage4CorrectCollors = "Y|Y|Y:B|Y|R:R|R|R:Y|B|R:B|B|B:R|Y|B:Y|R|R";
        module.sequenceOptions = new[] { "0/1/2/3", "3/0/2/1", "1/3/0/2", "2/0/1/3" };
        string[] colours = { "grey", "B", "R", "Y" };
        Sprite[] states = colours.Concat(colours.Select(c => c + " stopped")).Select(c => Resources.Load<Sprite>("Module1/" + c)).ToArray();
        module.lightButtons = Enumerable.Range(0, 3).Select(i =>
        {
            Type1Button button = Host.Child(module.gameObject, "LightButton" + i, typeof(SpriteRenderer), typeof(Type1Button)).GetComponent<Type1Button>();
            button.myBody = button.GetComponent<SpriteRenderer>();
            button.buttonStates = states;
            button.transform.localPosition = new Vector3(-1.5f + 1.5f * i, -0.5f, 0f);
            Clickable(button.gameObject, 1f);
            return button;
        }).ToArray();
        module.myLetter.gameObject.AddComponent<Animator>();
        module.myLetter.transform.localPosition = new Vector3(0f, 1f, 0f);
        module.myLetter.possibleLettersSprites = "ABCDEFG".Select(c => Resources.Load<Sprite>("Module1/Letters/" + c)).ToArray();
    }
}
