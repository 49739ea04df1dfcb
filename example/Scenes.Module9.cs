using System;
using System.Linq;
using StandIn;
using UnityEngine;

// The triple safe (ModuleType9), laid out within its slot: twelve colour buttons along the bottom;
// above them the main door, whose collider covers the six Greek letter buttons and, behind the second
// door, the four date digits with their arrows. The second door's collider covers the arrows until it
// slides up.
// The tables are the prefab's: famous names with their year and colour counts per symbol, and the
// door colours with four letter combinations each.
public static partial class GameScenes
{
    static partial void RegisterModule9()
    {
        // A touchable part, wired here rather than filled with blank references.
        T Part<T>(Component parent, string name, float x, float y, float size) where T : Component
        {
            GameObject go = Host.Child(parent.gameObject, name);
            foreach (Type t in new[] { typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(FocusableBombElement), typeof(ClickableElement), typeof(T) }) go.AddComponent(t);
            go.transform.localPosition = new Vector3(x, y, 0.3f);
            go.GetComponent<BoxCollider2D>().size = new Vector2(size, size);
            return go.GetComponent<T>();
        }
        Sprite[] Sprites(string path, int count) { return Enumerable.Range(0, count).Select(i => Resources.Load<Sprite>(path + i)).ToArray(); }

        GameObject prefab = ModulePrefab("_Prefabs/ModuleType9", typeof(ModuleType9));
        Module module = prefab.GetComponent<Module>();
        ModuleType9 safe = prefab.GetComponent<ModuleType9>();
        safe.nameColorsCombinations = new[] { "Albert Einstein|1,8,7,9|1,2,0|0,3,1|2,1,1", "Marie Curie|1,8,6,7|2,0,2|1,1,3|0,2,2", "Isaac Newton|1,6,4,3|3,1,0|1,0,2|2,2,1" };
        safe.colorToGreekLetersCombinations = new[] { "0|αβγ|δεζ|ηθι|κλμ", "1|νξο|πρσ|τυφ|χψω" };
        safe.mainGreekLetterOptions = Sprites("T09/Symbol", 3);

        Type9ColorButtonsController colors = safe.colorController;
        colors.sprites = Sprites("T09/ColorButton", 6); // yellow, green, red: normal then pressed
        colors.colorSoundPitches = new[] { 1f, 1.2f, 0.8f };
        colors.buttons = Enumerable.Range(0, 12).Select(i => Part<Type9ColorButton>(colors, "ColorButton" + i, -2.09f + 0.38f * i, -1.5f, 0.34f)).ToArray();
        foreach (Type9ColorButton button in colors.buttons) button.myModule = module;

        Type9LetterButtonsController letters = safe.letterController;
        letters.greekLeters = Sprites("T09/Letter", 24);
        letters.secondDoorParts = Sprites("T09/SecondDoor", 2);
        letters.letterButtons = Enumerable.Range(0, 6).Select(i => Part<Type9LetterButton>(letters, "LetterButton" + i, -1.875f + 0.75f * i, -0.8f, 0.5f)).ToArray();
        foreach (Type9LetterButton button in letters.letterButtons) Host.Child(button.gameObject, "Letter", typeof(SpriteRenderer));
        Type9SecondDoor second = letters.secondDoor;
        second.transform.localPosition = new Vector3(0f, 0f, 0.2f);
        letters.secondDoorSpriteRenderers = new[] { second.gameObject.AddComponent<SpriteRenderer>() };
        BoxCollider2D secondCover = second.gameObject.AddComponent<BoxCollider2D>();
        secondCover.size = new Vector2(4.5f, 1.4f);
        secondCover.offset = new Vector2(0f, 0.5f);

        Type9DateButtonsController dates = safe.dateController;
        foreach (Component blank in new Component[] { dates.myModule, dates.mainDoor }) blank.transform.SetParent(null);
        dates.myModule = module;
        dates.datePickers = Enumerable.Range(0, 4).Select(i =>
        {
            GameObject go = Host.Child(dates.gameObject, "DatePicker" + i);
            go.transform.localPosition = new Vector3(-1.5f + i, 0.1f, 0f);
            T09_DatePicker picker = go.AddComponent<T09_DatePicker>();
            picker.digits = Sprites("Digits/", 10);
            picker.myDigitSprite = Host.Child(go, "Digit", typeof(SpriteRenderer)).GetComponent<SpriteRenderer>();
            Part<T09_DateArrow>(picker, "Up", 0f, 0.3f, 0.3f);
            Part<T09_DateArrow>(picker, "Down", 0f, -0.3f, 0.3f).myArrowDirection = ArrowDirection.South;
            return picker;
        }).ToArray();
        second.dateController = dates;

        Type9MainDoor door = colors.mainDoor;
        door.transform.localPosition = new Vector3(0f, 0f, 0.1f);
        door.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4.6f, 2.2f);
        door.letterButtons = letters.letterButtons;
        door.dateButtonsController = dates;
        Host.Set(door, "_secondDoor", second);
        Host.Set(door, "_dateController", dates);
        dates.mainDoor = door;
    }
}
