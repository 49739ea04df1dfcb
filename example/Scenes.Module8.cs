using System;
using System.Linq;
using FenteTor.GameInput;
using StandIn;
using UnityEngine;

// The electric locks (module 8): three locks in a row, each a northern and a southern contact plate
// that touch at rest, the isolator slot between them and the shade their gap opens; below, the double
// plate whose two pads, held together, answer. Which locks must be broken is the prefab's own setup
// on Type8AnswerPlates (the module's setup script is not in src): the outer two.
public static partial class GameScenes
{
    static partial void RegisterModule8()
    {
        // A touchable part, wired here rather than filled with blank references.
        GameObject Part(GameObject parent, string name, Vector3 at, Vector2 size)
        {
            GameObject go = Host.Child(parent, name);
            foreach (Type t in new[] { typeof(SpriteRenderer), typeof(BoxCollider2D), typeof(FocusableBombElement), typeof(ClickableElement) }) go.AddComponent(t);
            go.transform.localPosition = at;
            go.GetComponent<BoxCollider2D>().size = size;
            return go;
        }

        GameObject prefab = ModulePrefab("_Prefabs/ModuleType8", typeof(Type8AnswerPlates));
        GameObject spark = Host.Prefab("Type8Spark", typeof(Type8Spark));
        Type8ContactPlate Plate(GameObject lockSet, bool northern)
        {
            GameObject go = Part(lockSet, northern ? "North" : "South", new Vector3(0f, 0f, -0.1f), new Vector2(0.8f, 0.4f));
            go.GetComponent<BoxCollider2D>().offset = new Vector2(0f, northern ? 0.2f : -0.2f);
            go.AddComponent<S2D_MovementTriggerer>();
            Type8ContactPlate plate = go.AddComponent<Type8ContactPlate>();
            plate.IsNorthern = northern;
            plate.SparkPrefab = spark;
            return plate;
        }

        Type8ContactPlate[] plates = new Type8ContactPlate[6];
        for (int i = 0; i < 3; i++)
        {
            GameObject lockSet = Host.Child(prefab, "Lock" + i);
            lockSet.transform.localPosition = new Vector3(-1.5f + 1.5f * i, 0.8f, 0f);
            Type8ContactPlate north = plates[2 * i] = Plate(lockSet, true), south = plates[2 * i + 1] = Plate(lockSet, false);
            north.MyTwin = south;
            south.MyTwin = north;
            Type8IsolatorPlaceholder slot = Part(lockSet, "Isolator", new Vector3(0f, 0f, 0.1f), new Vector2(0.8f, 0.6f)).AddComponent<Type8IsolatorPlaceholder>();
            slot.myNorthContactPlate = north;
            slot.mySouthContactPlate = south;
            Type8Hider shade = Host.Child(lockSet, "Hider", typeof(SpriteRenderer)).AddComponent<Type8Hider>();
            shade.myNorthContact = north;
            shade.mySouthContact = south;
            shade.animationFrames = Enumerable.Range(0, 4).Select(f => Resources.Load<Sprite>("T08/Shade" + f)).ToArray();
        }
        prefab.GetComponent<Type8AnswerPlates>().requiredBrokenPlates = new[] { plates[0], plates[1], plates[4], plates[5] };

        GameObject answer = Host.Child(prefab, "DoublePlate");
        answer.AddComponent<Type8DoublePlateController>().myContactPlates = new[] { -1f, 1f }
            .Select(x => Part(answer, "Pad", new Vector3(x, -1.2f, 0f), new Vector2(0.8f, 0.8f)).AddComponent<Type8DoublePlate>()).ToArray();
    }
}
