/// <summary>
/// Holds one vocabulary entry: the word, its translation, sound and image paths, bomb state, answer
/// and played flags, a code and two Sound references. The constructor sets the strings to empty and
/// the bomb state to BOMB_1, while sound01 and sound02 stay null.
/// </summary>
public class SpeedVocaWordInfo
{
    public string word;
    public string transWord;
    public string sound_nm_full_path;
    public string hyeryun_sound_full_path;
    public string image_nm;
    public SpeedVocaManager.BombState bombState;
    public bool isRightAnswer;
    public bool isPlayed;
    public string chap_sent_cd;

    public Sound sound01;
    public Sound sound02;

    public SpeedVocaWordInfo()
    {
        word = "";
        transWord = ""; 
        sound_nm_full_path = "";
        hyeryun_sound_full_path = "";
        image_nm = "";
        bombState = SpeedVocaManager.BombState.BOMB_1;
        isRightAnswer = false;
        isPlayed = false;
        chap_sent_cd = "";
    }
}
