/*
 * Reports a checkbox change to "MessageWindowController" as AddArray, with the parent object's
 * name and the checked flag. One two-slot array is reused and overwritten on every call.
 */
using UnityEngine;

public class MessageOnActiveReceiver : MonoBehaviour
{
    object[] param = new object[2];
    public void OnActivate(bool isChecked)
    {
        string targetName = this.gameObject.transform.parent.name;

        param[0] = targetName;
        param[1] = isChecked;

        GameObject obj = GameObject.Find("MessageWindowController");
        if (obj != null)
        {
            obj.SendMessage("AddArray", param);
        }
    }
}
