/*
 * Handles a click on one entry of the pop-up menu list. The branch depends on
 * ValueManager.SelectMenuList, which names the menu that is open. The code copies the entry's
 * Label and LabelData text into the matching field of whichever list panel is present, hides
 * MenuWindow, and sends BookListSearchItem with one search parameter to the object tagged UIRoot.
 */
using UnityEngine;
using System.Collections;

public class MenuListClickEvent : MonoBehaviour
{
    /// <summary>
    /// Clicks do anything only when this equals "MenuItem".
    /// </summary>
    public string targetName;
    public UILabel Label;
    public UILabel LabelData;

    void OnClick()
    {
        if (targetName.Equals("MenuItem"))
        {
            GameObject menu_list_manager = GameObject.FindGameObjectWithTag("UIRoot");

            // Goods-level menu: the chosen LabelData text becomes the program_code search
            // parameter.
            if (ValueManager.SelectMenuList.Equals("Lib_Goods_Level"))
            {
                if (GameObject.FindGameObjectWithTag("UIRoot") != null)
                {
                    // The popup-list panel takes priority; the item-list panel is written only
                    // when the popup label is not found.
                    if (GameObject.Find("TP300_PopupList/goods_level/Label") != null)
                    {
                        GameObject.Find("TP300_PopupList/goods_level/Label").GetComponent<UILabel>().text = Label.text;
                        GameObject.Find("TP300_PopupList/goods_level/LabelData").GetComponent<UILabel>().text = LabelData.text;
                    }
                    else
                    {

                        GameObject.Find("TP300_ItemList/goods_level/Label").GetComponent<UILabel>().text = Label.text;
                        GameObject.Find("TP300_ItemList/goods_level/LabelData").GetComponent<UILabel>().text = LabelData.text;
                    }

                    // The labels are written before MenuWindow is hidden.
                    GameObject.Find("MenuWindow").SetActive(false);

                    if (menu_list_manager != null)
                    {
                        string program_code = LabelData.text;
                        Hashtable parameter = new Hashtable();
                        parameter.Add("program_code", program_code);
                        menu_list_manager.SendMessage("BookListSearchItem", parameter);
                    }
                }
            }
            else if (ValueManager.SelectMenuList.Equals("Lib_Sort"))
            {
                // Sort menu: same steps as the goods-level branch, but the parameter key is
                // "sort".
                if (GameObject.FindGameObjectWithTag("UIRoot") != null)
                {
                    if (GameObject.Find("TP300_PopupList/sort/Label") != null)
                    {
                        GameObject.Find("TP300_PopupList/sort/Label").GetComponent<UILabel>().text = Label.text;
                        GameObject.Find("TP300_PopupList/sort/LabelData").GetComponent<UILabel>().text = LabelData.text;
                    }
                    else
                    {

                        GameObject.Find("TP300_ItemList/sort/Label").GetComponent<UILabel>().text = Label.text;
                        GameObject.Find("TP300_ItemList/sort/LabelData").GetComponent<UILabel>().text = LabelData.text;
                    }

                    GameObject.Find("MenuWindow").SetActive(false);

                    if (menu_list_manager != null)
                    {
                        string sort = LabelData.text;

                        Hashtable parameter = new Hashtable();
                        parameter.Add("sort", sort);

                        menu_list_manager.SendMessage("BookListSearchItem", parameter);
                    }
                }
            }
            else if (GameObject.FindGameObjectWithTag("UIRoot") != null)
            {
                // Any other menu counts as a category list, and the shown label is cut at the
                // first "(". For example, "Novels (12)" becomes "Novels " with the trailing space
                // kept.
                GameObject.Find("TP300_ItemList/category_list/Label").GetComponent<UILabel>().text = Label.text.Split("("[0])[0].ToString();
                GameObject.Find("TP300_ItemList/category_list/LabelData").GetComponent<UILabel>().text = LabelData.text;

                GameObject.Find("MenuWindow").SetActive(false);

                if (menu_list_manager != null)
                {
                    Hashtable parameter = new Hashtable();
                    // The menu name itself is sent as category_group, together with the clicked
                    // code as category_code.
                    parameter.Add("category_group", ValueManager.SelectMenuList);
                    parameter.Add("category_code", LabelData.text);

                    menu_list_manager.SendMessage("BookListSearchItem", parameter);
                }
            }
        }
    }
}
