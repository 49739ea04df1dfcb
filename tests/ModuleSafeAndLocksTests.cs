using System;
using System.Linq;
using StandIn;
using UnityEngine;
using Xunit;
using static PlayerSteps;
using Object = UnityEngine.Object;

// J13 (the triple safe, ModuleType9) and J14 (the electric locks, module 8), each played from its
// prefab in a beginner bomb: zoomed to it, touched as a player would (a tablet: several fingers).
public class ModuleSafeAndLocksTests
{
    public ModuleSafeAndLocksTests()
    {
        Host.Reset();
        GameScenes.Register();
    }

    // A beginner game with the locks and, in the next slot, the safe, the story closed, the cover off and
    // the camera zoomed to the module.
    static T Zoomed<T>() where T : Component
    {
        AppState state = AppState.Instance;
        state.currentTimeDifficulty = TimeDifficulty.Beginner;
        state.distractionEnabled = false;
        state.useCustomModules = true;
        state.customModulesList = new[] { 8, 9, 12 }.Select(i => ModuleDefinitions.ModuleListForVersionState(true).First(d => d.LoadPath == "_Prefabs/ModuleType" + i)).ToList();
        AfterIntro("02a_MainBeginner");
        CloseStory();
        RemoveCover();
        return ZoomTo<T>(Find<ModulesManager>().moduleSlots.First(slot => slot.GetComponentInChildren<T>() != null));
    }

    static Vector2 At(Component part, float dy = 0f) { return Camera.main.WorldToScreenPoint(part.transform.position + new Vector3(0f, dy, 0f)); }

    static Animator Indicator(Component module) { return module.transform.parent.Find("ArmIndicator").GetComponent<Animator>(); }

    // ---- J13: the triple safe

    // The colour of a button, as its sprite shows it (yellow, green, red: normal then pressed).
    static int Colour(Type9ColorButton button) { return Array.IndexOf(button.transform.parent.GetComponent<Type9ColorButtonsController>().sprites, button.GetComponent<SpriteRenderer>().sprite) / 2; }

    static int Shown(SpriteRenderer shown, Sprite[] options) { return Array.IndexOf(options, shown.sprite); }

    // Holds the counts of yellow, green and red buttons (fingers from 1), as the name and symbol ask.
    static string[] HoldColours(ModuleType9 safe, bool right = true)
    {
        string[] entry = safe.nameColorsCombinations.Select(e => e.Split('|')).First(e => e[0] == safe.famousName.text);
        int[] counts = entry[Shown(safe.mainGreekLetter, safe.mainGreekLetterOptions) + 2].Split(',').Select(int.Parse).ToArray();
        int finger = 1;
        for (int colour = 0; colour < 3; colour++)
        {
            foreach (Type9ColorButton button in safe.colorController.buttons.Where(b => Colour(b) == colour).Take(right ? counts[colour] : 4)) Host.TouchBegin(At(button), finger++);
        }
        Host.Run(1.5f);
        return entry;
    }

    // The Greek letters in the order of the controller's sprites (no final sigma).
    static int Letter(char letter) { return letter - 'α' - (letter > 'ς' ? 1 : 0); }

    // The letter buttons showing the door colour's combination whose letters are all on the buttons.
    static Type9LetterButton[] RightLetters(ModuleType9 safe)
    {
        Type9LetterButtonsController letters = safe.letterController;
        int[] shown = letters.letterButtons.Select(b => Shown(b.transform.GetChild(0).GetComponent<SpriteRenderer>(), letters.greekLeters)).ToArray();
        string[] combination = safe.colorToGreekLetersCombinations.Select(c => c.Split('|')).First(c => c[0] == Shown(letters.secondDoorSpriteRenderers[0], letters.secondDoorParts).ToString());
        int[] right = combination.Skip(1).Select(option => option.Select(Letter).ToArray()).First(option => option.All(shown.Contains));
        return letters.letterButtons.Where((b, i) => right.Contains(shown[i])).ToArray();
    }

    // Taps a date digit's up arrow until it shows the digit.
    static void SetDigit(T09_DatePicker picker, int digit)
    {
        for (int taps = (digit - Shown(picker.myDigitSprite, picker.digits) + 10) % 10; taps > 0; taps--) Host.Tap(picker.transform.Find("Up").gameObject);
    }

    [Fact]
    public void TheRightColoursLettersAndHeldDateOpenTheSafeAndDisarmIt()
    {
        ModuleType9 safe = Zoomed<ModuleType9>();
        Module module = safe.GetComponent<Module>();

        string[] entry = HoldColours(safe);
        Assert.True(Host.Get<bool>(safe.colorController.mainDoor, "isOpen"));
        Assert.False(safe.colorController.mainDoor.GetComponent<BoxCollider2D>().enabled);

        foreach (Type9LetterButton letter in RightLetters(safe)) Host.Tap(letter.gameObject);
        Host.Run(1.2f);
        Assert.True(safe.letterController.secondDoor.IsOpen);

        int[] date = entry[1].Split(',').Select(int.Parse).ToArray();
        for (int i = 0; i < 4; i++) SetDigit(safe.dateController.datePickers[i], date[i]);
        Assert.True(module.isArmed);
        Host.Run(2f);

        Assert.False(module.isArmed);
        Assert.Contains("armOff", Host.AnimatorHistory(Indicator(module)));
        Assert.Equal(0, module.noOfDisarmFails);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void WrongColoursKeepTheMainDoorShutAndWrongLettersTheSecondSoNothingOpens()
    {
        ModuleType9 safe = Zoomed<ModuleType9>();
        Type9MainDoor door = safe.colorController.mainDoor;

        HoldColours(safe, right: false);
        Assert.False(Host.Get<bool>(door, "isOpen"));
        Host.Tap(safe.letterController.letterButtons[0].gameObject);
        Assert.False(safe.letterController.letterButtons[0].isPressed); // the shut door takes the touch

        for (int finger = 1; finger <= 12; finger++) Host.TouchEnd(finger);
        Host.Step();
        HoldColours(safe);
        Assert.True(Host.Get<bool>(door, "isOpen"));
        Type9LetterButton decoy = safe.letterController.letterButtons.Except(RightLetters(safe)).First();
        foreach (Type9LetterButton letter in RightLetters(safe).Skip(1).Append(decoy)) Host.Tap(letter.gameObject);
        Host.Run(1.2f);
        Assert.False(safe.letterController.secondDoor.IsOpen);
        T09_DatePicker picker = safe.dateController.datePickers[0];
        int digit = picker.currentDigitIndex;
        Host.Tap(picker.transform.Find("Up").gameObject);
        Assert.Equal(digit, picker.currentDigitIndex); // the shut second door takes the touch

        // The safe has no failing input: a wrong one only leaves it shut.
        Host.Run(3f);
        Assert.True(safe.GetComponent<Module>().isArmed);
        Assert.Equal(0, safe.GetComponent<Module>().noOfDisarmFails);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void TheDateDisarmsOnlyWhenItIsStillSetASecondLater()
    {
        ModuleType9 safe = Zoomed<ModuleType9>();
        string[] entry = HoldColours(safe);
        foreach (Type9LetterButton letter in RightLetters(safe)) Host.Tap(letter.gameObject);
        Host.Run(1.2f);
        int[] date = entry[1].Split(',').Select(int.Parse).ToArray();
        T09_DatePicker[] pickers = safe.dateController.datePickers;
        for (int i = 1; i < 4; i++) SetDigit(pickers[i], date[i]);
        SetDigit(pickers[0], (date[0] + 9) % 10);

        // Scrolling through the right first digit on to the next does not disarm.
        Host.Tap(pickers[0].transform.Find("Up").gameObject);
        Host.Tap(pickers[0].transform.Find("Up").gameObject);
        Host.Run(2f);
        Assert.True(safe.GetComponent<Module>().isArmed);

        Host.Tap(pickers[0].transform.Find("Down").gameObject);
        Host.Run(2f);
        Assert.False(safe.GetComponent<Module>().isArmed);
    }

    // ---- J14: the electric locks

    static Type8ContactPlate[] Locks(Type8AnswerPlates answer) { return answer.GetComponentsInChildren<Type8ContactPlate>().Where(p => p.IsNorthern).ToArray(); }

    // Drags a lock's northern plate up with finger 1, 0.1 a frame, as the plate follows the finger.
    static void PullApart(Type8ContactPlate north, int steps)
    {
        Host.TouchBegin(At(north, 0.2f), 1);
        Host.Step();
        for (int i = 0; i < steps; i++)
        {
            Host.TouchMove(At(north, 0.3f), 1);
            Host.Step();
        }
    }

    // Holds both pads of the double plate together (fingers 2 and 3), then lets go.
    static void Answer(Type8AnswerPlates answer)
    {
        Type8DoublePlate[] pads = answer.GetComponentInChildren<Type8DoublePlateController>().myContactPlates;
        Host.TouchBegin(At(pads[0]), 2);
        Host.TouchBegin(At(pads[1]), 3);
        Host.Step();
        Host.TouchEnd(2);
        Host.TouchEnd(3);
        Host.Step();
    }

    [Fact]
    public void IsolatingTheRequiredLocksAndHoldingTheDoublePlateDisarmsTheLocks()
    {
        Type8AnswerPlates answer = Zoomed<Type8AnswerPlates>();
        Module module = answer.GetComponent<Module>();

        foreach (Type8ContactPlate north in Locks(answer).Where(p => answer.requiredBrokenPlates.Contains(p)))
        {
            PullApart(north, 4);
            Assert.True(north.LockBroken);
            Host.Tap(At(north.transform.parent.Find("Isolator"), 0.2f)); // into the gap
            Host.TouchEnd(1);
            Host.Run(2f);
            Assert.Equal(0.09f, north.transform.localPosition.y, 2);
            Assert.Equal(-0.09f, north.MyTwin.transform.localPosition.y, 2);
        }
        Answer(answer);
        Host.Run(1f);

        Assert.False(module.isArmed);
        Assert.Contains("armOff", Host.AnimatorHistory(Indicator(module)));
        Assert.Empty(Object.FindObjectsOfType<Type8Spark>());

        // Once disarmed (and zoomed out), a wrong lock set held apart and answered is no strike.
        Host.Run(3f);
        ZoomTo<Type8AnswerPlates>(module.transform.parent);
        PullApart(Locks(answer).First(p => !answer.requiredBrokenPlates.Contains(p)), 4);
        Answer(answer);
        Host.Run(1f);
        Assert.Equal(0, module.noOfDisarmFails);
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnsweringWithAWrongLockSetSparksTheWrongPlatesAndFails()
    {
        Type8AnswerPlates answer = Zoomed<Type8AnswerPlates>();
        Module module = answer.GetComponent<Module>();
        int left = Object.FindObjectOfType<CountDownTimer>().currentTimeLeft;

        Answer(answer);
        Host.Run(0.6f);

        Assert.Equal(answer.requiredBrokenPlates.Length, Object.FindObjectsOfType<Type8Spark>().Length);
        Assert.True(module.isArmed);
        Assert.Contains("disarmFail", Host.AnimatorHistory(Indicator(module)));
        Assert.Equal(1, module.noOfDisarmFails);
        Host.Run(3f);
        Assert.InRange(Object.FindObjectOfType<CountDownTimer>().currentTimeLeft, left - 15, left - 10);
        Assert.Empty(Object.FindObjectsOfType<Type8Spark>());
        Assert.Empty(Host.Errors);
    }

    [Fact]
    public void AnIsolatorGoesInOnlyWhereThePlatesAreFarEnoughApartAndAReleasedLockReconnects()
    {
        Type8AnswerPlates answer = Zoomed<Type8AnswerPlates>();
        Type8ContactPlate north = Locks(answer)[0];
        Transform slot = north.transform.parent.Find("Isolator");

        PullApart(north, 1);
        Host.Tap(At(slot, 0.05f));
        Host.TouchEnd(1);
        Host.Run(2f);
        Assert.Equal(0f, north.transform.localPosition.y, 3);
        Assert.False(north.LockBroken);

        // Only the double plate's two pads held together answer.
        Type8DoublePlate[] pads = answer.GetComponentInChildren<Type8DoublePlateController>().myContactPlates;
        Host.Tap(pads[0].gameObject);
        Host.Tap(pads[1].gameObject);
        Host.Run(1f);
        Assert.Equal(0, answer.GetComponent<Module>().noOfDisarmFails);
    }
}
