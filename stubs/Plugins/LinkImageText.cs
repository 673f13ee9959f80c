// Stand-in for the LinkImageText UI plug-in: a Text whose <a href=NAME>...</a> runs raise
// onHrefClick(NAME) when clicked. Nothing is drawn: the visible characters lie on one line, 10 px
// each from x = 0, and a click at x hits the link under that character.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class LinkImageText : Text, IPointerClickHandler
{
    private const float CHARACTER_WIDTH = 10f;
    private static readonly Regex Tag = new Regex("<(/?)(a href=([^>\\s]+)|[^>]*)>");

    [Serializable]
    public class HrefClickEvent : UnityEvent<string> { }

    public HrefClickEvent onHrefClick = new HrefClickEvent();

    public void OnPointerClick(PointerEventData eventData)
    {
        int index = (int)Math.Floor(eventData.position.x / CHARACTER_WIDTH);
        int visible = 0, last = 0;
        Stack<string> links = new Stack<string>();
        foreach (Match m in Tag.Matches(text))
        {
            if (index >= visible && index < visible + m.Index - last && links.Count > 0) { onHrefClick.Invoke(links.Peek()); return; }
            visible += m.Index - last;
            last = m.Index + m.Length;
            if (m.Groups[3].Success) links.Push(m.Groups[3].Value.Trim('"'));
            else if (m.Groups[1].Value == "/" && m.Groups[2].Value == "a" && links.Count > 0) links.Pop();
        }
    }
}
