// Stand-in for Unity's UI package (UnityEngine.UI, UnityEngine.EventSystems); not the real library.
// Plain holders of colour, sprite, text and value (serialized, so Instantiate copies them); InputField raises its
// events. Nothing is drawn or laid out.
using System.Collections.Generic;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
    }
}

namespace UnityEngine.UI
{
    public abstract class Graphic : UIBehaviour
    {
        public Color color = Color.white;
    }

    public abstract class MaskableGraphic : Graphic
    {
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
    }

    public class Text : MaskableGraphic
    {
        public string text = string.Empty;
    }

    public class RawImage : MaskableGraphic
    {
        public Texture texture;
    }

    public class Selectable : UIBehaviour
    {
    }

    public class Dropdown : Selectable
    {
        [SerializeField] private List<string> _options = new List<string>();
        [SerializeField] private int _value;

        // Clamped to the options, as a picked entry always is.
        public int value
        {
            get { return _value; }
            set { _value = Mathf.Clamp(value, 0, Mathf.Max(0, _options.Count - 1)); }
        }

        public void AddOptions(List<string> options)
        {
            _options.AddRange(options);
        }

        public void ClearOptions()
        {
            _options.Clear();
            _value = 0;
        }
    }

    public class InputField : Selectable
    {
        public class SubmitEvent : UnityEvent<string>
        {
        }

        public class OnChangeEvent : UnityEvent<string>
        {
        }

        [SerializeField] private string _text = string.Empty;

        public SubmitEvent onEndEdit { get; set; } = new SubmitEvent();
        public OnChangeEvent onValueChanged { get; set; } = new OnChangeEvent();

        public string text
        {
            get { return _text; }
            set
            {
                string newText = value ?? string.Empty;
                if (newText == _text) return;
                _text = newText;
                onValueChanged.Invoke(_text);
            }
        }

        // There is no on-screen keyboard here: the edit ends as soon as it starts, with the text as it is.
        public void ActivateInputField()
        {
            onEndEdit.Invoke(_text);
        }
    }

    public class Slider : Selectable
    {
        public float value;
    }

    public class CanvasScaler : UIBehaviour
    {
        public Vector2 referenceResolution;
    }

    public class LayoutElement : UIBehaviour
    {
        public float preferredHeight;
    }

    public abstract class LayoutGroup : UIBehaviour
    {
        public TextAnchor childAlignment;
    }

    public class VerticalLayoutGroup : LayoutGroup
    {
    }

    public class RectMask2D : UIBehaviour
    {
    }
}
