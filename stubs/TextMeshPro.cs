// Stand-in for TextMesh Pro (TMPro): text components holding text, colour, font and size, and the font asset. Not TextMesh Pro's code; written from this game's callers.
using UnityEngine;

namespace TMPro
{
    // A font asset loaded by Resources from JSON; only its name matters here.
    public class TMP_FontAsset : ScriptableObject { }

    public abstract class TMP_Text : MonoBehaviour
    {
        // Inspector fields: the host sets them; Instantiate copies them.
        [SerializeField] private string _text = "";
        [SerializeField] private Color _color = new Color(1f, 1f, 1f, 1f);
        [SerializeField] private TMP_FontAsset _font;
        [SerializeField] private float _fontSize = 36f;
        [SerializeField] private bool _isRightToLeftText;

        public string text
        {
            get { return _text; }
            set { _text = value; }
        }

        public Color color
        {
            get { return _color; }
            set { _color = value; }
        }

        public float alpha
        {
            get { return _color.a; }
            set { var c = _color; c.a = value; _color = c; }
        }

        public TMP_FontAsset font
        {
            get { return _font; }
            set { _font = value; }
        }

        public float fontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        public bool isRightToLeftText
        {
            get { return _isRightToLeftText; }
            set { _isRightToLeftText = value; }
        }

        // No glyph layout here: a plain estimate of lines × fontSize × 0.1 world units (no wrapping;
        // lines are split by '\n').
        public float renderedHeight
        {
            get
            {
                if (string.IsNullOrEmpty(_text)) return 0f;
                return _text.Split('\n').Length * _fontSize * 0.1f;
            }
        }
    }

    public class TextMeshPro : TMP_Text { }
}
