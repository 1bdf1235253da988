using System.Collections.Generic;
using System.Text.RegularExpressions;
using Race;
using UnityEngine;

/// <summary>
/// Rich text with links, written &lt;a href=name&gt;shown text&lt;/a&gt;. Refresh strips the link tags
/// from what is shown, keeps each link with its place in the shown text, and sets the rect's
/// height to the wrapped lines (each line fontSize × LINE_SPACING high, wrapping at the rect
/// width by the glyph advances of the font). Nothing is drawn here, so no pointer ever lands on
/// a link: the listeners are kept for the (name, position, isDown) clicks a renderer would raise.
/// </summary>
public class InlieText : IText
{
    private const float LINE_SPACING = 1.2f;
    private static readonly Regex HREF = new Regex(@"<a href=([^>\n\s]+)>(.*?)(</a>)", RegexOptions.Singleline);

    /// <summary>
    /// One link: its name and the range of its characters in the shown text.
    /// </summary>
    public class HrefInfo
    {
        public string name;
        public int startIndex;
        public int endIndex;
    }

    public List<HrefInfo> _hrefInfos = new List<HrefInfo>();
    private string _source = "";
    public HrefClickEvent _onHrefClick;

    public override string text
    {
        get { return base.text; }
        set
        {
            _source = value ?? "";
            base.text = parseHref(_source);
            Refresh();
        }
    }

    public override void addListener(HrefClickEvent callback)
    {
        _onHrefClick += callback;
    }

    public override void Refresh()
    {
        RectTransform rect = GetComponent<RectTransform>();
        if (rect == null)
        {
            return;
        }
        int lines = 0;
        foreach (string line in base.text.Split('\n'))
        {
            lines += wrappedLines(line, rect.sizeDelta.x);
        }
        rect.sizeDelta = new Vector2(rect.sizeDelta.x, lines * fontSize * LINE_SPACING);
    }

    private string parseHref(string source)
    {
        _hrefInfos.Clear();
        System.Text.StringBuilder shown = new System.Text.StringBuilder();
        int last = 0;
        foreach (System.Text.RegularExpressions.Match m in HREF.Matches(source))
        {
            shown.Append(source, last, m.Index - last);
            HrefInfo info = new HrefInfo();
            info.name = m.Groups[1].Value;
            info.startIndex = shown.Length;
            shown.Append(m.Groups[2].Value);
            info.endIndex = shown.Length;
            _hrefInfos.Add(info);
            last = m.Index + m.Length;
        }
        shown.Append(source, last, source.Length - last);
        return shown.ToString();
    }

    private int wrappedLines(string line, float width)
    {
        string plain = Regex.Replace(line, "<[^<>]+>", "");
        float lineWidth = UIHelper.getTextWidth(plain, fontSize, font);
        if (width <= 0f || lineWidth <= width)
        {
            return 1;
        }
        return Mathf.CeilToInt(lineWidth / width);
    }
}
