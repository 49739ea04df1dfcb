// Stand-in for TextMesh Pro (namespace TMPro); not the real library.
// Text components hold their text and style values (serialized, so Instantiate copies them); nothing is measured or
// drawn, so ForceMeshUpdate does nothing.
// TMPro.FastAction* are declared in src/TMPro/FastAction.cs.
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public enum TextAlignmentOptions
    {
        Left,
        Center,
        Right
    }

    public enum FontStyles
    {
        Normal = 0,
        Bold = 1,
        Italic = 2
    }

    public static class ShaderUtilities
    {
        public static readonly int ID_FaceDilate = 1;
        public static readonly int ID_OutlineSoftness = 2;
    }

    public abstract class TMP_Text : MaskableGraphic
    {
        private Material _fontMaterial;

        public string text = string.Empty;
        public float fontSize;
        public float fontSizeMax;
        public bool enableAutoSizing;
        public TextAlignmentOptions alignment;
        public float characterSpacing;
        public float wordSpacing;
        public float lineSpacing;
        public float paragraphSpacing;
        public Vector4 margin;
        public FontStyles fontStyle;
        public int maxVisibleCharacters;

        // This text's own material; its shared materials are that one material.
        public Material fontMaterial
        {
            get
            {
                if (_fontMaterial == null) _fontMaterial = new Material();
                return _fontMaterial;
            }
        }

        public Material[] fontSharedMaterials
        {
            get { return new Material[] { fontMaterial }; }
        }

        public void ForceMeshUpdate()
        {
        }
    }

    public class TextMeshProUGUI : TMP_Text
    {
    }

    public class TextMeshPro : TMP_Text
    {
    }
}
