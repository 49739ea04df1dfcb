/*
 * Shows a random lose-screen quote with its author. It picks one of eleven localization key
 * prefixes and shows the translations of the prefix plus "Text" and the prefix plus "Author"
 * through the two labels.
 */
using System.Collections.Generic;
using UnityEngine;
using System;
using I2.Loc;

public class LoseQuote : MonoBehaviour
{
    public LabelTranslator quote;
    public LabelTranslator author;

    private readonly List<string> _quotePrefixes;

    public LoseQuote(){
        _quotePrefixes = new List<string>(){
            "LoseScreen/Quote01",
            "LoseScreen/Quote02",
            "LoseScreen/Quote03",
            "LoseScreen/Quote04",
            "LoseScreen/Quote05",
            "LoseScreen/Quote06",
            "LoseScreen/Quote07",
            "LoseScreen/Quote08",
            "LoseScreen/Quote09",
            "LoseScreen/Quote10",
            "LoseScreen/Quote11"
        };
    }


    void Start()
    {
        // Integer Range excludes the upper bound, so with 11 prefixes the index runs from 0 to 10.
        var whichQuote = UnityEngine.Random.Range(0, _quotePrefixes.Count);
        quote.ApplyCustomText(LocalizationManager.GetTranslation(_quotePrefixes[whichQuote] + "Text"));
        author.ApplyCustomText(LocalizationManager.GetTranslation(_quotePrefixes[whichQuote] + "Author"));
    }
}
