// Stand-in for TMPro.TMP_Text: the text, its color, size, style, alignment, wrapping and margins. The mesh is the
// text's layout with fixed metrics instead of a font's glyphs: each character advances half the font size (a
// <sprite> tag one font size), a line is 1.2 font sizes high, other rich-text tags take no room, and Normal
// wrapping breaks lines at spaces to fit the rect's width less the margins. renderedWidth and renderedHeight are
// the size of the last built layout (ForceMeshUpdate builds it now; a change rebuilds it on the frame loop);
// preferredWidth and preferredHeight measure on demand.
using System.Collections.Generic;
using System.Text;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.UI;

namespace TMPro
{
    public abstract class TMP_Text : MaskableGraphic
    {
        const float k_Advance = 0.5f;
        const float k_LineHeight = 1.2f;
        static readonly Regex s_Tag = new Regex("<[^<>]*>");

        [SerializeField] protected string m_text = "";
        [SerializeField] protected TMP_FontAsset m_fontAsset;
        [SerializeField] protected float m_fontSize = 36f;
        [SerializeField] protected FontStyles m_fontStyle = FontStyles.Normal;
        [SerializeField] protected HorizontalAlignmentOptions m_HorizontalAlignment = HorizontalAlignmentOptions.Left;
        [SerializeField] protected VerticalAlignmentOptions m_VerticalAlignment = VerticalAlignmentOptions.Top;
        [SerializeField] protected TextWrappingModes m_TextWrappingMode = TextWrappingModes.Normal;
        [SerializeField] protected Vector4 m_margin = Vector4.zero;
        [SerializeField] protected bool m_isRichText = true;

        [System.NonSerialized] Vector2 m_RenderedSize;

        public virtual string text
        {
            get { return m_text; }
            set
            {
                if (m_text == value) return;
                m_text = value;
                havePropertiesChanged = true;
                SetVerticesDirty();
                SetLayoutDirty();
            }
        }

        public void SetText(string sourceText) { text = sourceText; }
        public void SetText(string sourceText, bool syncTextInputBox) { text = sourceText; }

        public TMP_FontAsset font { get { return m_fontAsset; } set { m_fontAsset = value; SetAllDirty(); } }
        public float fontSize { get { return m_fontSize; } set { if (m_fontSize != value) { m_fontSize = value; SetVerticesDirty(); } } }
        public FontStyles fontStyle { get { return m_fontStyle; } set { if (m_fontStyle != value) { m_fontStyle = value; SetVerticesDirty(); } } }
        public bool richText { get { return m_isRichText; } set { m_isRichText = value; SetVerticesDirty(); } }
        public float alpha { get { return color.a; } set { Color c = color; c.a = value; color = c; } }

        public HorizontalAlignmentOptions horizontalAlignment { get { return m_HorizontalAlignment; } set { m_HorizontalAlignment = value; SetVerticesDirty(); } }
        public VerticalAlignmentOptions verticalAlignment { get { return m_VerticalAlignment; } set { m_VerticalAlignment = value; SetVerticesDirty(); } }
        public TextAlignmentOptions alignment
        {
            get { return (TextAlignmentOptions)((int)m_HorizontalAlignment | (int)m_VerticalAlignment); }
            set
            {
                m_HorizontalAlignment = (HorizontalAlignmentOptions)((int)value & 0xFF);
                m_VerticalAlignment = (VerticalAlignmentOptions)((int)value & 0xFF00);
                SetVerticesDirty();
            }
        }

        public TextWrappingModes textWrappingMode { get { return m_TextWrappingMode; } set { m_TextWrappingMode = value; SetVerticesDirty(); } }
        public bool enableWordWrapping
        {
            get { return m_TextWrappingMode == TextWrappingModes.Normal || m_TextWrappingMode == TextWrappingModes.PreserveWhitespace; }
            set { textWrappingMode = value ? TextWrappingModes.Normal : TextWrappingModes.NoWrap; }
        }
        /// <summary>Insets from the rect: x left, y top, z right, w bottom.</summary>
        public Vector4 margin { get { return m_margin; } set { m_margin = value; SetVerticesDirty(); } }

        public bool havePropertiesChanged { get; set; }

        /// <summary>Width and height of the text as last built.</summary>
        public float renderedWidth { get { return m_RenderedSize.x; } }
        public float renderedHeight { get { return m_RenderedSize.y; } }

        /// <summary>The width the text needs on one line per paragraph, margins included.</summary>
        public float preferredWidth { get { return Measure(float.PositiveInfinity).x + m_margin.x + m_margin.z; } }
        /// <summary>The height the text needs when wrapped to the rect's width, margins included.</summary>
        public float preferredHeight { get { return Measure(WrapWidth()).y + m_margin.y + m_margin.w; } }
        public Vector2 GetPreferredValues() { return new Vector2(preferredWidth, preferredHeight); }

        /// <summary>Builds the text's mesh now, so the rendered sizes reflect this frame's text and settings.</summary>
        public void ForceMeshUpdate() { ForceMeshUpdate(false, false); }
        public void ForceMeshUpdate(bool ignoreActiveState, bool forceTextReparsing)
        {
            if (!ignoreActiveState && !isActiveAndEnabled) return;
            UpdateGeometry();
            havePropertiesChanged = false;
        }

        float WrapWidth()
        {
            if (m_TextWrappingMode == TextWrappingModes.NoWrap || m_TextWrappingMode == TextWrappingModes.PreserveWhitespaceNoWrap)
                return float.PositiveInfinity;
            return Mathf.Max(0f, rectTransform.rect.width - m_margin.x - m_margin.z);
        }

        /// <summary>Lays the text out in lines no wider than maxWidth; each line's width.</summary>
        List<float> Layout(float maxWidth)
        {
            List<float> lines = new List<float>();
            if (string.IsNullOrEmpty(m_text)) return lines;
            string plain = m_text.Replace("<br>", "\n");
            float em = m_fontSize;
            foreach (string paragraph in plain.Split('\n'))
            {
                float line = 0f;
                bool any = false;
                foreach (string word in paragraph.Split(' '))
                {
                    float w = WordWidth(word, em);
                    float spaceW = any ? em * k_Advance : 0f;
                    if (any && line + spaceW + w > maxWidth)
                    {
                        lines.Add(line);
                        line = 0f;
                        spaceW = 0f;
                    }
                    // A word wider than the line is broken across lines.
                    while (w > maxWidth && maxWidth >= em * k_Advance && line == 0f)
                    {
                        float fit = Mathf.Floor(maxWidth / (em * k_Advance)) * em * k_Advance;
                        lines.Add(fit);
                        w -= fit;
                    }
                    line += spaceW + w;
                    any = true;
                }
                lines.Add(line);
            }
            return lines;
        }

        float WordWidth(string word, float em)
        {
            if (!m_isRichText) return word.Length * em * k_Advance;
            float w = 0f;
            int last = 0;
            foreach (Match m in s_Tag.Matches(word))
            {
                w += (m.Index - last) * em * k_Advance;
                if (m.Value.StartsWith("<sprite")) w += em;
                last = m.Index + m.Length;
            }
            return w + (word.Length - last) * em * k_Advance;
        }

        Vector2 Measure(float maxWidth)
        {
            List<float> lines = Layout(maxWidth);
            float width = 0f;
            foreach (float l in lines) width = Mathf.Max(width, l);
            return new Vector2(width, lines.Count * m_fontSize * k_LineHeight);
        }

        /// <summary>The laid-out text: one quad per line, placed by the alignment inside the rect less the margins.</summary>
        protected override void OnPopulateMesh(VertexHelper vh)
        {
            vh.Clear();
            Rect r = rectTransform.rect;
            Rect area = new Rect(r.xMin + m_margin.x, r.yMin + m_margin.w, r.width - m_margin.x - m_margin.z, r.height - m_margin.y - m_margin.w);
            List<float> lines = Layout(WrapWidth());
            float lineHeight = m_fontSize * k_LineHeight;
            float width = 0f;
            foreach (float l in lines) width = Mathf.Max(width, l);
            float height = lines.Count * lineHeight;
            m_RenderedSize = new Vector2(width, height);

            float top;
            if (m_VerticalAlignment == VerticalAlignmentOptions.Bottom) top = area.yMin + height;
            else if (m_VerticalAlignment == VerticalAlignmentOptions.Top) top = area.yMax;
            else top = area.center.y + height * 0.5f;
            Color32 c = color;
            for (int i = 0; i < lines.Count; i++)
            {
                float w = lines[i];
                float x = m_HorizontalAlignment == HorizontalAlignmentOptions.Right ? area.xMax - w
                        : m_HorizontalAlignment == HorizontalAlignmentOptions.Center ? area.center.x - w * 0.5f
                        : area.xMin;
                float y1 = top - i * lineHeight, y0 = y1 - lineHeight;
                int start = vh.currentVertCount;
                vh.AddVert(new Vector3(x, y0), c, new Vector2(0f, 0f));
                vh.AddVert(new Vector3(x, y1), c, new Vector2(0f, 1f));
                vh.AddVert(new Vector3(x + w, y1), c, new Vector2(1f, 1f));
                vh.AddVert(new Vector3(x + w, y0), c, new Vector2(1f, 0f));
                vh.AddTriangle(start, start + 1, start + 2);
                vh.AddTriangle(start + 2, start + 3, start);
            }
        }
    }
}
