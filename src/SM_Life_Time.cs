/*
 * Derives a time-gauge length from the word count and level factor; worngAnswer returns the
 * wrong-answer time cached by the latest TimeGaugeLength call.
 */
using UnityEngine;

public class SM_Life_Time
{
    private static float timeGaugeLength = 0;
    private static float wrongTime = 0;

    public static float TimeGaugeLength(int wordsAmount, char goodsLevel)
    {
        float p_Rule = Rule.GoodsLevel(goodsLevel);
        // For 5 words: (5·4 + 4) / 5 = 4.8, times 0.8 × 1.3 = 1.04 gives about 4.99.
        wrongTime = ((wordsAmount * (wordsAmount * 0.8f) + 4) / (float)wordsAmount)
                    * 0.80f * 1.3f;

        return (wordsAmount * (wordsAmount * 0.8f) + 4) / 3.0f * p_Rule;
    }

    public static float worngAnswer() {
        return wrongTime;
    }
}
