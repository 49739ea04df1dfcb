using System.Linq;
using StandIn;
using UnityEngine;

// Module 7 (wires): six wire slots in a column; each wire prefab holds the wire (cut by a touch)
// between its plus plate (left) and its minus plate (right), each plate with its LED as first child.
public static partial class GameScenes
{
    static partial void RegisterModule7()
    {
        ModuleType7 wires = ModulePrefab("_Prefabs/ModuleType7", typeof(ModuleType7)).GetComponent<ModuleType7>();
        wires.wireSlots = Enumerable.Range(0, 6).Select(i => Host.Child(wires.gameObject, "WireSlot" + i).transform).ToArray();
        for (int i = 0; i < 6; i++) wires.wireSlots[i].localPosition = new Vector3(0f, 1.5f - 0.6f * i, 0f);
        wires.possibleWireColors = new[] { Color.red, new Color(0f, 0f, 1f), new Color(1f, 1f, 0f), Color.green, Color.white, Color.black };
        wires.wirePrefabs = Enumerable.Range(0, 6).Select(i => WirePrefab("Wire" + i)).ToArray();
    }

    static GameObject WirePrefab(string name)
    {
        GameObject wire = Host.Prefab(name, typeof(T07Wire));
        T07Wire script = wire.GetComponent<T07Wire>();
        script.myPlusConnector.isPlus = true;
        foreach (T07ConnectorPlate plate in new[] { script.myPlusConnector, script.myMinusConnector })
        {
            plate.gameObject.AddComponent<SpriteRenderer>();
            plate.transform.localPosition = new Vector3(plate.isPlus ? -1.5f : 1.5f, 0f, 0f);
            Clickable(plate.gameObject, 0.5f);
            Host.Child(plate.gameObject, "LED", typeof(SpriteRenderer));
        }
        Clickable(wire, 1.5f);
        return wire;
    }

    // A touchable part of a module: a box collider of the given width (0.4 high) and the focus scripts
    // that Module turns on when the camera zooms to the module.
    static void Clickable(GameObject part, float width)
    {
        part.AddComponent<BoxCollider2D>().size = new Vector2(width, 0.4f);
        part.AddComponent<FocusableBombElement>();
        Host.Set(part.AddComponent<ClickableElement>(), "_myFocusableScript", part.GetComponent<FocusableBombElement>());
    }
}
