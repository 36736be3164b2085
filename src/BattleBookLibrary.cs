/*
 * Lays out the battle lobby's book shelf to fit the screen width and shows the list of books in a
 * reused pool of grid items. SetBgScalePosition runs once at Start and derives the panel widths
 * and the grid's columns from the screen. BattleLobbyClickEventReceiver sends CreateBooks with the
 * lobby's goods_list, and BattleLobby sends InitBooks to clear the shelf after a book is chosen.
 * Each pooled item gets its book's goods_code as its click target.
 */
using System.Collections;
using System;
using UnityEngine;

public class BattleBookLibrary : MonoBehaviour
{
    private string state;
    private ArrayList rankDataHolder;

    public Camera orthCamera;
    public UISprite leftBg;
    public UISprite rightBg;
    public GameObject bookGrid;
    public GameObject bookShelf;
    public GameObject libraryBg;
    public GameObject gridPanel;
    ArrayList arrItemList = new ArrayList();
    Hashtable htSearch = new Hashtable();
    ArrayList arrBackItemList;
    float bookWidth = 200f;

    GameObject item;

    // Use this for initialization
    void Start()
    {
        SetBgScalePosition();
    }

    private void SetBgScalePosition()
    {
        Vector3 libraryBgScale = rightBg.transform.localScale;
        float rightPadding = -4f;
        float cellWidth = bookGrid.GetComponent<UIGrid>().cellWidth;

        // The right panel takes the screen width scaled by the camera size, minus the left panel;
        // the negative padding adds 4 units rather than taking them away.
        rightBg.GetComponent<UISprite>().width = (int)(Screen.width * orthCamera.orthographicSize - leftBg.GetComponent<UISprite>().width - rightPadding);

        // The clip region and the shelf are both kept a little narrower than the right panel (40
        // and 42 units), so book items stay inside its edges.
        gridPanel.GetComponent<UIPanel>().baseClipRegion = new Vector4(0, 0, rightBg.GetComponent<UISprite>().width - 40, 500);
        gridPanel.transform.localPosition = new Vector3(-rightBg.GetComponent<UISprite>().width*0.5f + 1, gridPanel.transform.localPosition.y, gridPanel.transform.localPosition.z);

        bookShelf.GetComponent<UISprite>().width = rightBg.GetComponent<UISprite>().width - 42;
        // This shift is relative to the current position, so it moves the shelf again each time
        // the method runs.
        bookShelf.transform.localPosition = new Vector3(bookShelf.transform.localPosition.x + 3, bookShelf.transform.localPosition.y, bookShelf.transform.localPosition.z);

        // Columns are the whole cells that fit on the shelf: a 1000-wide shelf with 200-wide cells
        // gives 5, and the grid is then moved to -200*5*0.5 + 100 = -400 so the row is centred.
        int maxPerLine = (int)(System.Math.Floor(bookShelf.GetComponent<UISprite>().width/cellWidth));
        bookGrid.GetComponent<UIGrid>().maxPerLine = maxPerLine;
        bookGrid.transform.localPosition = new Vector3(-cellWidth*maxPerLine*0.5f + cellWidth*0.5f, bookGrid.transform.localPosition.y, bookGrid.transform.localPosition.z);
    }

    void CreateBooks(IList list)
    {
        // Six items are built only on the first call and reused afterwards; each list entry j
        // fills pooled item j, and items past the list's length keep whatever state they had.
        if (arrItemList.Count == 0)
        {
            GameObject item = null;
            for (int i = 0; i < 6; i++)
            {
                item = UnityEngine.Object.Instantiate(Resources.Load("Prefabs/BattleBook") as GameObject) as GameObject;
                item.transform.parent = bookGrid.transform;
                item.transform.localScale = Vector3.one;
                item.transform.localPosition = new Vector3(0, 0, -1);
                arrItemList.Add(item);
            }
            bookGrid.GetComponent<UIGrid>().repositionNow = true;
        }
        for (int j = 0; j < list.Count; j++)
        {
            (arrItemList[j] as GameObject).SetActive(true);
            (arrItemList[j] as GameObject).BroadcastMessage("LoadText", list[j] as Hashtable);
            (arrItemList[j] as GameObject).BroadcastMessage("LoadTextureFromFileOrWWW", list[j] as Hashtable);
            (arrItemList[j] as GameObject).GetComponent<BattleLobbyClickEventReceiver>().targetId = ((list[j] as Hashtable)["goods_code"]).ToString();
        }
        Resources.UnloadUnusedAssets();
    }

    void InitBooks()
    {
        if (arrItemList.Count > 0)
        {
            foreach (GameObject bookItem in arrItemList)
            {
                // Only shown items are cleared: the cover texture and title are dropped before
                // hiding, so a later CreateBooks with a shorter list leaves no stale book visible.
                if (bookItem.activeSelf == true)
                {
                    bookItem.transform.Find("BookCover").GetComponent<UITexture>().mainTexture = null;
                    bookItem.transform.Find("BookTitle").GetComponent<UILabel>().text = "";
                    bookItem.SetActive(false);
                }
            }
        }
    }

}
