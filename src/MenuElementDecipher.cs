/*
 * Reveals a localized label with a decipher animation. It builds frames where frame 0 is the final
 * text and each later frame scrambles one more visible character, then plays them backward so
 * letters settle into place. Meanwhile two coroutines ease the font material's outline softness
 * and face dilate to zero over softnessTweenTime. When done it sends OnDecypherFinished and, for
 * the "ru" and "el" languages, zeroes those values on the shared materials.
 */
using System.Collections;
using System.Collections.Generic;
using System.Text;
using I2.Loc;
using TMPro;
using UnityEngine;

public class MenuElementDecipher : LabelTranslator
{
    [Header("Decypher animation setup")]
    public int noOfFrames = 40;  // the more the smoother the animation
    public float softnessTweenTime = 1.2f;
    public float startingSoftness = 0.6f;
    public float startingDilate = -0.15f;

    private static string _availableChars = "qwertyuiopasdfghjklzxcvbnmQWERTYUIOPASDFGHJKLZXCVBNM";
    private List<string> seqence;

    public override void ApplyTextFromTerm()
    {
        Reveal((string)_I2Term);
    }

    public override void ApplyCustomText(string customText)
    {
        Reveal(customText);
    }
    
    void Reveal(string textToReveal)
    {
        if (textToReveal == string.Empty)
        {
            if (Debug.isDebugBuild)
                Debug.Log("Cannot create seqence for empty string. Perhaps there is some translation missing");
            return;
        }

        // A reveal still running for an earlier text stops here, so only one reveal drives the label.
        StopAllCoroutines();

        // Starting values are written before the tweens start, because each tween reads its start
        // from the material.
        _label.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineSoftness, startingSoftness);
        _label.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, startingDilate);

        // The cached sequence is reused when its first frame equals the requested text, and
        // rebuilt otherwise.
        if (seqence == null)
        {
            CreateStringSequence(textToReveal);
        }            
        else if(seqence[0] != textToReveal)
        {
            CreateStringSequence(textToReveal);
        }            
        

        // The label first shows the most scrambled frame. The mesh is rebuilt for that frame
        // before any TMProAutoSizeElement on the object is told the text changed.
        _label.text = seqence[noOfFrames - 1];

        _label.ForceMeshUpdate();
        TMProAutoSizeElement autoSizeElement = GetComponent<TMProAutoSizeElement>();

        if (autoSizeElement != null)
        {
            autoSizeElement.OnTextTranslated();
        }
           

        StartCoroutine(Decypher());
        StartCoroutine(TweenDilate());
        StartCoroutine(TweenSoftness());        
    }

    private void CreateStringSequence(string finalValue)
    {
        if (string.IsNullOrEmpty(finalValue))
        {
            Debug.LogWarning("Final value for seuqence not supplied on " + gameObject.name, gameObject);
            finalValue = _label.text;
        }

        seqence = new List<string>(noOfFrames);

        StringBuilder outputBuilder = new StringBuilder(finalValue);

        // With addDashesToButton the final frame is wrapped in dashes, and dashes are never
        // scrambled.
        if (addDashesToButton)
        {
            outputBuilder.Insert(0, '-');
            outputBuilder.Append('-');
        }
        
        seqence.Add(outputBuilder.ToString());

        char[] charsArr = _availableChars.ToCharArray();

        List<int> cachedAvailableIndexes = VisibleCharsIndexes(seqence[0]);

        List<int> flippedIndexes = new List<int>(finalValue.Length);

        // Frame k scrambles min(k, visible count) positions, each re-randomised every frame. For
        // "Play", frame 1 has one scrambled letter, and frame 4 and later have all four.
        int randomStartIndex = cachedAvailableIndexes[Random.Range(0, cachedAvailableIndexes.Count)];
        flippedIndexes.Add(randomStartIndex);
        cachedAvailableIndexes.Remove(randomStartIndex);

        while (seqence.Count < noOfFrames)
        {
            for (int i = 0; i < flippedIndexes.Count; i++)
            {
                outputBuilder[flippedIndexes[i]] = charsArr[Random.Range(0, charsArr.Length)];
            }

            seqence.Add(outputBuilder.ToString());

            if (cachedAvailableIndexes.Count > 0)
            {
                int newIndex = cachedAvailableIndexes[Random.Range(0, cachedAvailableIndexes.Count)];
                flippedIndexes.Add(newIndex);
                cachedAvailableIndexes.Remove(newIndex);
                
            }
        }
    }

    private List<int> VisibleCharsIndexes(string textValue)
    {
        if (string.IsNullOrEmpty(textValue))
        {
            Debug.LogError("Text lenght cannot be 0", gameObject);
            return null;
        }

        // A text that is a single tag, such as "<b>", falls back to the label's current text.
        if (textValue[0] == '<' && textValue.IndexOf('>') == textValue.Length - 1)
        {
            Debug.LogWarning("Tag provided as input: " + textValue + " | reverting to placeholder");
            textValue = _label.text;
        }

        List<int> indexes = new List<int>(textValue.Length);
        
        bool isChecking = false;

        // Everything from '<' to the next '>' is skipped, as are whitespace and '-'; "<b>Go</b>"
        // yields indexes 3 and 4.
        for (int i = 0; i < textValue.Length; i++)
        {
            if (textValue[i] == '<')
            {
                isChecking = true;
            }                

            if (!isChecking && !char.IsWhiteSpace(textValue[i]) && textValue[i] != '-')
                indexes.Add(i);

            if (textValue[i] == '>')
            {
                isChecking = false;
            }
        }

        if (indexes.Count == 0)
        {
            Debug.LogError("No visible chars for text: " + textValue, gameObject);
        }

        return indexes;
    }

    IEnumerator Decypher()
    {
        float totalDT = 0;

        int counter = noOfFrames - 1;

        _label.text = seqence[counter];

        while (true)
        {
            totalDT += Time.deltaTime;
            
            // At most one step advances per rendered frame, about every 1/30 s, so low frame rates
            // stretch the animation.
            if (totalDT > 0.033333f)
            {
                _label.text = seqence[counter];
                counter--;
                totalDT -= 0.033333f;
            }

            if (counter < 0)
                break;
                   
            yield return null;
        }

        _label.text = seqence[0];
        
        // OnDecypherFinished goes to every component on this object, and having no receiver is not
        // an error.
        gameObject.SendMessage("OnDecypherFinished", SendMessageOptions.DontRequireReceiver);

        if (LocalizationManager.CurrentLanguageCode == "ru" ||
            LocalizationManager.CurrentLanguageCode == "el")
        {
            StartCoroutine(CoR_AdjustMaterials());
        } 
    }

    IEnumerator TweenSoftness()
    {
        float softness = _label.fontMaterial.GetFloat(ShaderUtilities.ID_OutlineSoftness);
        // Dividing by softnessTweenTime makes the value reach 0 in that many seconds. For example,
        // 0.6 falls at 0.5 per second and ends after 1.2 s, and the last write sets exactly 0 past
        // any overshoot.
        float tempo = softness / softnessTweenTime;

        while (softness > 0)
        {
            softness -= tempo * Time.deltaTime;
            _label.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineSoftness, softness);

            yield return null;
        }

        _label.fontMaterial.SetFloat(ShaderUtilities.ID_OutlineSoftness, 0);
    }

    IEnumerator TweenDilate()
    {
        float dilate = _label.fontMaterial.GetFloat(ShaderUtilities.ID_FaceDilate);
        // dilate and tempo are both negative, so subtracting tempo raises dilate toward 0; -0.15
        // climbs 0.125 per second over 1.2 s.
        float tempo = dilate / softnessTweenTime;

        while (dilate < 0)
        {
            dilate -= tempo * Time.deltaTime;
            _label.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, dilate);

            yield return null;
        }

        _label.fontMaterial.SetFloat(ShaderUtilities.ID_FaceDilate, 0);
    }

    IEnumerator CoR_AdjustMaterials()
    {
        yield return new WaitForEndOfFrame();
        
        foreach (var material in _label.fontSharedMaterials)
        {
            material.SetFloat(ShaderUtilities.ID_OutlineSoftness, 0);
            material.SetFloat(ShaderUtilities.ID_FaceDilate, 0);
        }
    }
}
