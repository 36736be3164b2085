/// <summary>
/// Tracks progress through a target word one character at a time. Matching uses the word with
/// spaces removed, while a second cursor walks the original spaced text for display. Callers
/// compare or take the current character, advance, and check CanNext or IsCompleted; Reset rewinds
/// both cursors.
/// </summary>
public class VocaWordInfo
{

    public string _correctWord;
    public string _correctWordForDp;
    private int _idx = 0;
    private int _idxForDp = 0;

    public VocaWordInfo(string word)
    {
        _correctWord = word.Replace(" ", "");
        _correctWordForDp = word;
    }

    public bool EqualsChar(string wordChar)
    {
        return _correctWord[_idx].ToString() == wordChar;
    }

    public string GetCurrentWordChar()
    {
        return _correctWord[_idx].ToString();
    }

    public int GetCurrentIndex()
    {
        return _idx;
    }

    public string NextChar()
    {
        return _correctWord[_idx++].ToString();
    }

    public string NextDp()
    {
        string spacingStr = "";

        // Spaces before the next letter are gathered into the result. For example, with "ice
        // cream" the fourth call returns " c".
        while(_correctWordForDp[_idxForDp].ToString() == " ")
        {
            _idxForDp++;
            spacingStr += " ";
        }

        return spacingStr + _correctWordForDp[_idxForDp++].ToString();
    }

    public void Reset()
    {
        _idx = 0;
        _idxForDp = 0;
    }

    public bool CanNext()
    {
        return (_correctWord.Length >= (_idx + 1));
    }

    public bool IsCompleted()
    {
        return !CanNext();
    }
    
    public int GetCount()
    {
        return _correctWord.Length;
    }
}
