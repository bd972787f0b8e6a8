// Stand-in for Unity's UI widgets (UnityEngine.UI): they hold their state and draw nothing; not Unity's code.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        static Material _default;
        [SerializeField] Material _material;

        public Color color = Color.white;
        public bool raycastTarget = true;

        public Material defaultMaterial { get { return _default ?? (_default = new Material { name = "Default UI Material" }); } }
        public Material material { get { return _material ?? defaultMaterial; } set { _material = value; } }
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;
        public float lineSpacing = 1f;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
        public bool preserveAspect;
    }

    public class Selectable : Behaviour
    {
        public bool interactable = true;
    }

    public class Button : Selectable
    {
        public class ButtonClickedEvent : UnityEvent { }
        public ButtonClickedEvent onClick = new ButtonClickedEvent();
    }

    public class Dropdown : Selectable
    {
        public class OptionData
        {
            public string text;
            public Sprite image;
            public OptionData() { }
            public OptionData(string text) { this.text = text; }
        }

        public class DropdownEvent : UnityEvent<int> { }

        [SerializeField] Text _caption;
        [SerializeField] int _value;

        public List<OptionData> options = new List<OptionData>();
        public DropdownEvent onValueChanged = new DropdownEvent();

        /// <summary>The label showing the chosen option (a child "Label" made when first asked for).</summary>
        public Text captionText
        {
            get
            {
                if (_caption == null)
                {
                    var go = new GameObject("Label");
                    go.transform.SetParent(transform, false);
                    _caption = go.AddComponent<Text>();
                }
                return _caption;
            }
            set { _caption = value; }
        }

        public int value
        {
            get { return _value; }
            set
            {
                value = Mathf.Clamp(value, 0, Mathf.Max(0, options.Count - 1));
                if (_value == value) return;
                _value = value;
                RefreshShownValue();
                onValueChanged.Invoke(value);
            }
        }

        public void RefreshShownValue() { if (_value < options.Count) captionText.text = options[_value].text; }
        public void ClearOptions() { options.Clear(); _value = 0; }
        public void AddOptions(List<string> items) { foreach (var s in items) options.Add(new OptionData(s)); }
    }

    public class ScrollRect : Behaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] Vector2 _normalized = new Vector2(0f, 1f);

        public RectTransform content;
        public bool horizontal = true, vertical = true;
        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        /// <summary>Where the view is (0..1 each way); moving it reports the new position to onValueChanged.</summary>
        public Vector2 normalizedPosition
        {
            get { return _normalized; }
            set { if (_normalized == value) return; _normalized = value; onValueChanged.Invoke(value); }
        }

        public float horizontalNormalizedPosition { get { return _normalized.x; } set { normalizedPosition = new Vector2(value, _normalized.y); } }
        public float verticalNormalizedPosition { get { return _normalized.y; } set { normalizedPosition = new Vector2(_normalized.x, value); } }
        public void StopMovement() { velocity = Vector2.zero; }
    }

    public class Shadow : Behaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
        public Vector2 effectDistance = new Vector2(1f, -1f);
    }

    public class Mask : Behaviour
    {
        public bool showMaskGraphic = true;
    }

    public class LayoutElement : Behaviour
    {
        public float minWidth = -1, minHeight = -1, preferredWidth = -1, preferredHeight = -1;
    }

    public static class LayoutRebuilder
    {
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
