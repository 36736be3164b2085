/*
 * Fills the UILabel on the same object from one key of a data table when LoadText is broadcast to
 * it, as MessageUIGridInitialization does for each new row. The value under key_name is formatted
 * according to the key: date keys go through ConvertDate, email keys are wrapped in parentheses,
 * member_type goes through ConverMembType, and any other key is shown as is. A missing or null
 * value leaves the label unchanged.
 */
using System.Collections;
using UnityEngine;

public class MessageSettingText : MonoBehaviour {
	
	public string key_name;
	
	string text;


    private void LoadText(Hashtable hashtable)
    {
        UILabel label = this.GetComponent<UILabel>();

        if (hashtable[key_name] != null)
        {
            if (key_name == "reg_date" || key_name == "notice_start_dtime")
            {
                text = ConvertDate(hashtable[key_name].ToString());
            }
            else if (key_name == "reg_member_email" || key_name == "member_email")
            {
                text = "(" + hashtable[key_name].ToString() + ")";
            }
            else if(key_name == "member_type"){
                text = ConverMembType(hashtable[key_name].ToString());
            }
            else
            {
                text = hashtable[key_name].ToString();
            }
            label.text = text;
        }
    }

    /// <summary>
    /// 타입을 변경
    /// </summary>
    /// <param name="type"></param>
    /// <returns></returns>
    private string ConverMembType(string type)
    {
        // Any type other than the four listed returns "", which empties the label.
        string result = "";

        switch (type)
        {
            case "memb_type01":
                result = "S.";
                break;
            case "memb_type02":
                result = "P.";
                break;
            case "memb_type03":
                result = "A.";
                break;
            case "memb_type04":
                result = "T.";
                break;
        }

        return result;
    }

    private string ConvertDate(string date)
    {
        // The existing label text is read here because it becomes a prefix of the date.
        int count = date.Length;
        string result = "";
        UILabel label = this.GetComponent<UILabel>();

        // Keeps at most the first eight characters and adds a dot before index 4 and index 6, so
        // "yyyyMMddhhmm" becomes "yyyy.MM.dd". If the label already has text, it is put in front
        // with a space: a label "Date" gives "Date yyyy.MM.dd". Shorter input just stops early, so
        // "yyyyM" gives "yyyy.M".
        for (int i = 0; i < count; i++)
        {
            if (!string.IsNullOrEmpty(label.text) && i == 0)
            {
                result += label.text + " " + date[i];
            }
            else if (i == 4 || i == 6)
            {
                result += "." + date[i];
            }
            else if (i == 8)
            {
                break;
            }
            else
            {
                result += date[i];
            }
        }
        return result;
    }
}
