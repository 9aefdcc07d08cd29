/*
 * Wraps a TextMesh's text to a width by adding line breaks, measuring the rendered bounds after
 * each addition. Each Set overload changes the text, anchor, width or wrap mode and marks the
 * component dirty. Update reflows once per dirty state, and ExecuteInEditMode makes this run in
 * the editor too. Awake reads the first text and anchor from the TextMesh but keeps any text
 * already given through Set.
 */
using UnityEngine;

[ExecuteInEditMode]
public class TextWrapper : MonoBehaviour {
    private TextMesh m_textMesh;
    private Renderer m_renderer;
    private TextAnchor m_anchor;
    Transform m_transform;
    private string m_text;
    /// <summary>
    /// Starts true so the first Update lays out the text read in Awake.
    /// </summary>
    private bool m_isDirty = true;

    public float appliedWrapWidth = 10;
    private bool m_wordWrap = true;
    private float TextMeshWidth
    {
        get { return m_renderer.bounds.size.x; }
    }
    public void Set(TextAnchor newAnchor)
    {
        m_isDirty = true;
        m_anchor = newAnchor;
    }

    public void Set(string newText, Transform transform)
    {
        m_isDirty = true;
        m_text = newText;
        m_transform = transform;
    }

    public void Set(string newText)
    {
        m_isDirty = true;
        m_text = newText;
    }

    public void Set(float wrapWidth)
    {
        m_isDirty = true;
        appliedWrapWidth = wrapWidth;
    }

    public void Set(bool wordWrap)
    {
        m_isDirty = true;
        m_wordWrap = wordWrap;
    }

    void Awake()
    {
        m_textMesh = GetComponent<TextMesh>();
        m_renderer = m_textMesh.GetComponent<Renderer>();
        if (string.IsNullOrEmpty(m_text))
        {
            m_text = m_textMesh.text;
        }
        m_anchor = m_textMesh.anchor;

        _awakeDebug();
    }

    void Update()
    {
        if (m_isDirty)
        {
            fitToWidth(appliedWrapWidth);
            m_isDirty = false;
        }
    }

    private void fitToWidth(float _targetWidth)
    {
        _debugWidth(_targetWidth);
        // Centre anchors use the full width and all others half; e.g. appliedWrapWidth 10 with
        // UpperLeft gives 5.
        float targetWidth = (
            m_anchor == TextAnchor.LowerCenter || m_anchor == TextAnchor.MiddleCenter || m_anchor == TextAnchor.UpperCenter ?
                _targetWidth : _targetWidth * 0.5f);
        m_textMesh.text = m_text;
        if (m_wordWrap)
        {
            // Words are added one at a time. If the renderer then exceeds the target width, the
            // space before that word becomes a newline plus a space. Bounds cover all lines, so
            // each check measures the widest line so far.
            string[] words = m_text.Split(' ');
            if (words.Length > 1)
            {
                m_textMesh.text = words[0];
                for (int i = 1; i < words.Length; i++)
                {
                    string textBeforeAddingNextWord = m_textMesh.text;
                    m_textMesh.text += " " + words[i];
                    if (TextMeshWidth > targetWidth)
                    {
                        m_textMesh.text = textBeforeAddingNextWord + "\n " + words[i];
                    }
                }
            }
        }
        else
        {
            // Without word wrap the same check runs per character, breaking before the character
            // that overflows; text of one character or none is left as it is.
            char[] chars = m_text.ToCharArray();
            if (chars.Length > 1)
            {
                m_textMesh.text = chars[0] + string.Empty;
                for (int i = 1; i < chars.Length; i++)
                {
                    string textBeforeAddingNextWord = m_textMesh.text;
                    m_textMesh.text += chars[i];
                    if (TextMeshWidth > targetWidth)
                    {
                        m_textMesh.text = textBeforeAddingNextWord + "\n" + chars[i];
                    }
                }
            }
        }
    }

    private void _awakeDebug()
    {
    }

    private void _debugWidth(float targetWidth)
    {
    }
}
