/*
 * Builds and shows the pop-up menu list. ShowMenuWindowWindow sizes the background and grid to the
 * screen, loads the item and divider prefabs, destroys the previous entries and starts
 * initSceneData. initSceneData fills the grid from comma-separated "ItemLabel" and "ItemData"
 * strings in the Hashtable and checks the entry whose data equals "SelectData".
 * DestroyMenuWindowWindow only hides the window and clears ValueManager.SelectMenuList, which the
 * click handler reads.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIRootMenuList : MonoBehaviour
{
  public GameObject menuWindow;
  public Camera OthroSizeCamera;
  private List<GameObject> arrItemList = new List<GameObject>();
  private List<GameObject> arrLineList = new List<GameObject>();
  private string sel_goods_code;
  private string sel_comm_code;
  private Hashtable htSearchItem;
  public UIGrid ItemGrid;
  public UIGrid LineGrid;
  public UISprite MenuBG;
  private string SearchSelectItem;
  private string SearchSelectItemValue;
  private GameObject Menu;
  private GameObject MenuLine;
  private float screenWidth;

    private void DestroyMenuWindowWindow()
  {
    ValueManager.SelectMenuList = "";
    this.menuWindow.SetActive(false);
  }

  private void ShowMenuWindowWindow(Hashtable ht)
  {
    // The width is screen pixels times the orthographic size. With 1280 pixels and size 1 it is
    // 1280, which puts the grid at x = -(1280 - 100) / 2 = -590.
    this.screenWidth = Screen.width * this.OthroSizeCamera.orthographicSize;
    this.MenuBG.transform.localScale = new Vector3(this.screenWidth, this.MenuBG.transform.localScale.y, this.MenuBG.transform.localScale.z);
    this.ItemGrid.transform.localPosition = new Vector3(-((this.screenWidth - 100f) / 2f), this.ItemGrid.transform.localPosition.y, this.ItemGrid.transform.localPosition.z);
    this.Menu = Resources.Load("Prefabs/MenuListRadioPrefab") as GameObject;
    this.MenuLine = Resources.Load("Prefabs/TP300_Img_viewbooktitle_line") as GameObject;
    this.menuWindow.SetActive(true);
    for (int index = 0; index < this.arrItemList.Count; ++index)
    {
      if (this.arrItemList[index].gameObject != null)
        Object.Destroy(this.arrItemList[index].gameObject);
    }
    for (int index = 0; index < this.arrLineList.Count; ++index)
    {
      if (this.arrLineList[index].gameObject != null)
        Object.Destroy(this.arrLineList[index].gameObject);
    }
    this.arrItemList.Clear();
    this.arrLineList.Clear();
    // Started by name so the Hashtable can be passed as the coroutine's argument.
    this.StartCoroutine("initSceneData", ht);
  }

  private IEnumerator initSceneData(Hashtable ht)
  {
    // Destroy takes effect at the end of the frame, so waiting one frame keeps old entries out of
    // the Reposition calls below.
    yield return null;

    int lineCount = 0;
    // A missing "MaxCount" defaults to 1 column.
    float maxCount = float.Parse(ExtensionMethods.getObject(ht, "MaxCount", "1").ToString());
    GameObject item;
    string itemLabel;
    string[] itemLabels = ExtensionMethods.getObject(ht, "ItemLabel", "").ToString().Split(","[0]);
    // Indexed with the label's index below, so ItemData needs at least as many entries as
    // ItemLabel.
    string[] itemDatas = ExtensionMethods.getObject(ht, "ItemData", "").ToString().Split(","[0]);
    float itemCount = itemLabels.Length;
    string selectData = ExtensionMethods.getObject(ht, "SelectData", "").ToString();

    this.ItemGrid.maxPerLine = (int) maxCount;
    this.ItemGrid.cellWidth = this.screenWidth / maxCount;
    // RoundToInt rounds halves to even: 5 items in 2 columns gives 2.5, so 2 lines, while 7 items
    // give 3.5, so 4 lines.
    lineCount = Mathf.RoundToInt(itemCount / maxCount);

    for (int index = 0; index < itemCount; ++index)
    {
      item = Object.Instantiate<GameObject>(this.Menu);
      item.transform.parent = this.ItemGrid.transform;
      item.transform.localScale = Vector3.one;
      item.transform.localPosition = this.Menu.transform.localPosition;
      item.GetComponent<UIToggle>().startsActive = this.ItemGrid.transform != null;

      BoxCollider box = item.GetComponent<BoxCollider>();
      // With width 1280 and 2 columns, the size is (1270 / 2) - 20 = 615 and the center x is 307.5
      // - 150 = 157.5.
      box.size = new Vector3((this.screenWidth - 10f) / maxCount - 20f, box.size.y, box.size.z);
      box.center = new Vector3(box.size.x / 2f - 150f, box.center.y, box.center.z);

      itemLabel = itemLabels[index].Trim();
      UILocalize localize = item.transform.Find("Label").GetComponent<UILocalize>();
      localize.key = itemLabel;
      localize.value = Localization.Get(localize.key, true);

      UILabel labelData = item.transform.Find("LabelData").GetComponent<UILabel>();
      labelData.text = itemDatas[index].Trim();
      // Only entries whose data exactly equals SelectData start checked.
      if (labelData.text.Equals(selectData))
        item.GetComponent<UIToggle>().value = true;
      else
        item.GetComponent<UIToggle>().value = false;

      this.arrItemList.Add(item);
    }
    this.ItemGrid.Reposition();

    for (int index = 0; index < lineCount; ++index)
    {
      item = Object.Instantiate<GameObject>(this.MenuLine);
      item.transform.parent = this.LineGrid.transform;
      item.transform.localScale = new Vector3(this.screenWidth - 20f, this.MenuLine.transform.localScale.y, this.MenuLine.transform.localScale.z);
      item.transform.localPosition = this.MenuLine.transform.localPosition;
      this.arrLineList.Add(item);
    }
    this.LineGrid.Reposition();
  }
}
