// Stand-in for Unity's UI widgets (UnityEngine.UI): they hold their state and draw nothing; not Unity's code.
using System.Collections.Generic;
using UnityEngine.Events;

namespace UnityEngine.UI
{
    public abstract class Graphic : Behaviour
    {
        static Material _default;

        public Color color = Color.white;

        public Material defaultMaterial { get { return _default ?? (_default = new Material { name = "Default UI Material" }); } }
        public Material material;
    }

    public abstract class MaskableGraphic : Graphic { }

    public class Text : MaskableGraphic
    {
        public string text = "";
        public int fontSize = 14;
        public TextAnchor alignment = TextAnchor.UpperLeft;
    }

    public class Image : MaskableGraphic
    {
        public Sprite sprite;
        public float fillAmount = 1f;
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
            public OptionData(string text) { this.text = text; }
        }

        [SerializeField] Text _caption;

        public List<OptionData> options = new List<OptionData>();
        /// <summary>
        /// A plain field here, so setting it fires no event; Unity's Dropdown.value setter
        /// refreshes the caption and invokes onValueChanged.
        /// </summary>
        public int value;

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
        }
    }

    public class ScrollRect : Behaviour
    {
        public class ScrollRectEvent : UnityEvent<Vector2> { }

        [SerializeField] Vector2 _normalized = new Vector2(0f, 1f);

        public Vector2 velocity;
        public ScrollRectEvent onValueChanged = new ScrollRectEvent();

        /// <summary>Where the view is across (0..1); moving it reports the new position to onValueChanged.</summary>
        public float horizontalNormalizedPosition
        {
            get { return _normalized.x; }
            set { var v = new Vector2(value, _normalized.y); if (_normalized == v) return; _normalized = v; onValueChanged.Invoke(v); }
        }
    }

    public class Shadow : Behaviour
    {
        public Color effectColor = new Color(0f, 0f, 0f, 0.5f);
    }

    public class Mask : Behaviour { }

    public class LayoutElement : Behaviour
    {
        public float preferredWidth = -1, preferredHeight = -1;
    }

    public static class LayoutRebuilder
    {
        /// <summary>
        /// Empty in this stub; Unity recomputes the layout under layoutRoot at once.
        /// </summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot) { }
    }
}
