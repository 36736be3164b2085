/*
 * Handles clicks on the battle lobby's buttons and list items, each instance acting on the action
 * named in targetName. Most actions find the lobby root by its "UIRoot" tag and either call
 * BattleLobby's public methods or send messages to its private ones. Book and service choices
 * become server requests through BattleLobby.StartSendData, with the request fields taken from
 * targetId and the lobby's current battle_option. Match starts are allowed only once a book code
 * is present and a service is marked; otherwise a guide finger points at whichever of the two is
 * missing, book first.
 */
using System.Collections;
using UnityEngine;

public class BattleLobbyClickEventReceiver : MonoBehaviour
{
    /// <summary>
    /// Holds the item's key for the action: the service type for btn_edu_kind, and the goods_code
    /// set by BattleBookLibrary.CreateBooks for BOOK_SELECT_AFTER.
    /// </summary>
    public string targetId;
    public string targetName;
    /// <summary>
    /// Label whose text is the friend's member number sent with FriendSelectStart.
    /// </summary>
    public UILabel targetNo;

    /// <summary>
    /// Static, so the item tray's up/down state is shared by every receiver and lasts across scene
    /// loads.
    /// </summary>
    public static bool isitemOnOff;
    public static GameObject ItemCarrier;

    string[] servType;

    void OnClick()
    {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);

        if("SHOP_BTN".Equals(targetName))
        {
            if (SceneManager.getInstance() != null)
            {
                SceneManager.getInstance().LoadScene(Scene.SC_SHOP_MAIN.Attribute(), true);
            }
        }
        else if("QUICK_MATCH_BTN".Equals(targetName))
        {
            GameObject go = GameObject.FindGameObjectWithTag("UIRoot");
            bool flag = go.GetComponent<BattleLobby>().IsSelectedService();

            if(go != null)
            {
                Hashtable bookTable = (go.GetComponent<BattleLobby>().GetDetailData()["battle_option"] as Hashtable);
                // A quick match starts only with both a chosen book and a marked service; when
                // both are missing the finger points at the book first.
                if (!string.IsNullOrEmpty(bookTable["battle_goods_code"].ToString()) && flag)
                {
                    go.SendMessage("QuickMatchStart");
                }
                else
                {
                    if(string.IsNullOrEmpty(bookTable["battle_goods_code"].ToString()))
                    {
                        go.SendMessage("CreateGuideFinger", "book");
                    }
                    else if(!flag)
                    {
                        go.SendMessage("CreateGuideFinger", "service");
                    }
                }
            }
        }
        else if("btn_edu_kind".Equals(targetName))
        {
            GameObject go = GameObject.FindGameObjectWithTag("UIRoot");
            if (go != null)
            {
                Hashtable ht_input = new Hashtable();

                // The service from targetId is sent together with the book already chosen, so
                // changing service keeps the current book.
                ht_input["battle_chap_serv_type"] = targetId;
                ht_input["battle_goods_code"] = (go.GetComponent<BattleLobby>().GetDetailData()["battle_option"] as Hashtable)["battle_goods_code"].ToString();
                
                go.SendMessage("DisableAllRoundSprites");
                go.SendMessage("DestroyGuideFigner");
                // The mark is shown at once, before the server answers; the "service" path of
                // SendData does not rebuild the buttons.
                this.transform.Find("SelectedRound").gameObject.SetActive(true);

                go.GetComponent<BattleLobby>().StartSendData(ht_input, "service");
            }
        }
        else if ("VS_BTN".Equals(targetName))
        {
            GameObject go = null;
            go = GameObject.FindGameObjectWithTag("UIRoot");
            // Falls back to the chapter-clear and education-clear roots, so the same button can
            // also start a friend match from those screens.
            if(go == null)
                go = GameObject.FindGameObjectWithTag("RootChapterClear");
            if(go == null)
                go = GameObject.FindGameObjectWithTag("RootEducationClear");

            if (go != null)
            {
                if(go.CompareTag("UIRoot"))
                {
                    bool flag = go.GetComponent<BattleLobby>().IsSelectedService();

                    Hashtable bookTable = (go.GetComponent<BattleLobby>().GetDetailData()["battle_option"] as Hashtable);
                    if (!string.IsNullOrEmpty(bookTable["battle_goods_code"].ToString()) && flag)
                    {
                        go.SendMessage("FriendSelectStart", targetNo.text);
                    }
                    else
                    {
                        if(string.IsNullOrEmpty(bookTable["battle_goods_code"].ToString()))
                        {
                            go.SendMessage("CreateGuideFinger", "book");
                        }
                        else if(!flag)
                        {
                            go.SendMessage("CreateGuideFinger", "service");
                        }
                    }
                }
                else
                {
                    // Outside the lobby the match starts without the book and service checks.
                    go.SendMessage("FriendSelectStart", targetNo.text);
                }
            }
        }
        else if ("btn_prev_page".Equals(targetName))
        {
            GameObject go = GameObject.FindGameObjectWithTag("RankingList");
            if (go != null)
            {
                go.SendMessage("SetBattleRankPrevPage");
            }
        }
        else if ("btn_next_page".Equals(targetName))
        {
            GameObject go = GameObject.FindGameObjectWithTag("RankingList");
            if (go != null)
            {
                go.SendMessage("SetBattleRankNextPage");
            }
        }
        else if("btn_Item".Equals(targetName))
        {
            ItemCarrier = GameObject.FindGameObjectWithTag("GameItemCarrier");
            if(ItemCarrier != null)
            {
                // The static flag is flipped before sending, so each click alternates between
                // moving the tray up and down.
                if(isitemOnOff == true)
                {
                    isitemOnOff = false;
                    ItemCarrier.SendMessage("MoveDownEvent");
                }
                else
                {
                    isitemOnOff = true;
                    ItemCarrier.SendMessage("MoveUpEvent");
                }
            }
        }
        else if("BOOK_SELECT_BEFORE".Equals(targetName))
        {
            GameObject go = GameObject.FindGameObjectWithTag("UIRoot");
            if (go != null)
            {
                go.SendMessage("DestroyGuideFigner");
                go.GetComponent<BattleLobby>().quickMatch.SetActive(false);
                go.GetComponent<BattleLobby>().btnQuickMatch.SetActive(false);
                go.GetComponent<BattleLobby>().fire.SetActive(false);

                // The library is activated before CreateBooks is sent, since SendMessage does not
                // reach components on an inactive object.
                go.GetComponent<BattleLobby>().library.SetActive(true);
                go.GetComponent<BattleLobby>().library.SendMessage("CreateBooks", go.GetComponent<BattleLobby>().GetDetailData()["goods_list"] as IList);
            }
            Resources.UnloadUnusedAssets();
        }
        else if("BOOK_SELECT_AFTER".Equals(targetName))
        {
            GameObject go = GameObject.FindGameObjectWithTag("UIRoot");
            if (go != null)
            {
                Hashtable reqTable = new Hashtable();
                Hashtable bookTable = (go.GetComponent<BattleLobby>().GetDetailData()["battle_option"] as Hashtable);

                go.SendMessage("DisableAllRoundSprites");
                reqTable["battle_goods_code"] = targetId;
                // The current service type is resent with the new book, so picking a book keeps
                // the chosen service.
                reqTable["battle_chap_serv_type"] = ((Hashtable)bookTable).getObject("battle_chap_serv_type", "").ToString();

                go.GetComponent<BattleLobby>().StartSendData(reqTable, "book");
            }
        }
    }
}
