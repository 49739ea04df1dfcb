using System;
using FenteTor.UI;
using StandIn;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

// The full-version scene: about-full, buying and restoring.
public static partial class GameScenes
{
    static partial void RegisterPurchase()
    {
        Scene("01i_AboutFull", new[] { typeof(AboutFullScene) }, () =>
        {
            Touchable();
            AboutFullScene about = Object.FindObjectOfType<AboutFullScene>();
            Host.Set(about, "_screenAnimators", Children<Animator>(about, "Screen", 4));
            Host.Set(about, "_bombIcons", Children<FaderUIImage>(about, "BombIcon", 4, typeof(Image)));
            Host.Set(about, "_featureTexts", Children<TextMeshProUGUI>(about, "Feature", 4));
            Host.Set(about, "_initialDelay", 0.5f);
            Host.Set(about, "_delays", new[] { 0.3f, 0.3f, 0.3f, 0.3f, 0.4f, 0.4f, 0.4f, 0.5f });
            // The buy button sits on the animated price block; its status terms come from the scene file.
            GameObject buy = Host.Child(about.gameObject, "BuyButton", typeof(Animator), typeof(S2D_Button), typeof(BuyFullVersion));
            Host.Set(about, "_buyButtonAnimator", buy.GetComponent<Animator>());
            BuyFullVersion buyFull = buy.GetComponent<BuyFullVersion>();
            buyFull._normalTerm = "AboutFull/Buy";
            buyFull._workingTerm = "AboutFull/Working";
            buyFull._errorTerm = "AboutFull/Error";
            buyFull._successTerm = "AboutFull/Success";
            Place(buy.GetComponent<S2D_Button>());
            Place(Host.Get<S2D_Button>(about, "_backButton"));
        });
    }

    // A scene file's list of like children: count objects under parent, each with T (and the extra types).
    static T[] Children<T>(Component parent, string name, int count, params Type[] extra) where T : Component
    {
        T[] children = new T[count];
        for (int i = 0; i < count; i++)
        {
            Type[] types = new Type[extra.Length + 1];
            extra.CopyTo(types, 1);
            types[0] = typeof(T);
            children[i] = Host.Child(parent.gameObject, name + i, types).GetComponent<T>();
        }
        return children;
    }
}
