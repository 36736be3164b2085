/*
 * Draws the hashtable value stored under key_name as a row of sprite children, one per character,
 * placed left to right, then shifts this object left so that two- and three-character values sit
 * further to the left.
 */
using UnityEngine;
using System.Collections;

public class RankingOtherLevelSetting : MonoBehaviour
{
    public string key_name;
    public string sprite_name;
    public GameObject pref;

    private void LoadOtherLevel(System.Collections.Hashtable hashtable)
    {
        if (hashtable[key_name] != null)
        {
            string level = hashtable[key_name].ToString();
            float x = 0f;
            for (int i = 0; i < level.Length; i++)
            {
                GameObject grade_go = NGUITools.AddChild(gameObject, pref);
                UISprite grade = grade_go.GetComponentInChildren<UISprite>();
                grade.spriteName = sprite_name + level[i].ToString();
                grade.MakePixelPerfect();
                grade.transform.localPosition = new Vector3(x, 0, -4);
                // A "1" moves the next sprite 19.5 units right and any other character 22.5, so
                // "12" puts its sprites at x 0 and 19.5.
                if (level[i].ToString().Equals("1"))
                    x += 19.5f;
                else
                    x += 22.5f;
            }

            // For lengths other than 2 or 3, the object's current position is kept.
            if (level.Length == 2)
                gameObject.transform.localPosition = new Vector3(-10f, 5, 0);
            else if (level.Length == 3)
                gameObject.transform.localPosition = new Vector3(-22f, 5, 0);
        }
    }
}
