// Stand-in for NGUI's NGUIText: measures printed text with the settings the last UILabel.UpdateNGUIText gave it.
using UnityEngine;

public static class NGUIText
{
    public static int fontSize = 16;

    // A plain measure: narrow (Latin) characters take half the font size, others the full size; a line is fontSize high.
    public static Vector2 CalculatePrintedSize(string text)
    {
        if (string.IsNullOrEmpty(text)) return Vector2.zero;
        float widest = 0f, line = 0f;
        int lines = 1;
        foreach (char c in text)
        {
            if (c == '\n') { widest = Mathf.Max(widest, line); line = 0f; lines++; continue; }
            line += c < 0x0370 ? fontSize * 0.5f : fontSize;
        }
        return new Vector2(Mathf.Max(widest, line), lines * fontSize);
    }
}
