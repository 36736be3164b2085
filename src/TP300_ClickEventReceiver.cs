/*
 * Routes NGUI click and submit events to the screens that own them. Each receiver is set up with a
 * targetName, and OnClick compares it against fixed button names. On a match it either acts
 * directly or uses SendMessage to reach an object found by tag (UIRoot, UIRootDetail, PopupWindow,
 * menuWindow, UIRootCategory) or by name (BookListPanel). Private helpers wrap the multi-step
 * popup actions, such as creating the popup prefab when none exists before showing a window in it.
 * Two pieces of static state are shared by every instance: a search filter table and a select-all
 * toggle for edit mode.
 */
using System;
using System.Collections;
using UnityEngine;

public class TP300_ClickEventReceiver : MonoBehaviour
{
	/// <summary>
	/// Button name this receiver acts as; OnClick and OnSubmit compare it by exact, case-sensitive
	/// match, and a name that matches no branch only plays the click sound.
	/// </summary>
	public string targetName;
	private static string searchItem;
	/// <summary>
	/// Shared by all instances; Awake creates it only when it is null, seeding goods_level with all
	/// and sort with recomm, so any later change to the table survives new receivers waking up.
	/// </summary>
	public static Hashtable htSearchItem;
	/// <summary>
	/// Select-all state for edit mode, shared by all receivers; every Awake resets it to false, so
	/// a newly loaded receiver clears it for everyone.
	/// </summary>
	private static bool selectFlag;

	private void Awake()
	{
		if (htSearchItem == null)
		{
			htSearchItem = new Hashtable();
			htSearchItem.Add("goods_level", "all");
			htSearchItem.Add("sort", "recomm");
		}
		TP300_ClickEventReceiver.selectFlag = false;
	}

	/// <summary>
	/// Plays the click sound, then tests targetName against each button name in turn, and the first
	/// match runs its action. In several branches the return sits inside a null check, so when the
	/// target object is missing, control falls out of the chain without doing anything else.
	/// </summary>
	private void OnClick()
	{
		SoundManager.PlaySound(Sound.EFF_BTN_CLK);
		if ("btn_my".Equals(targetName))
		{
			// The chosen menu is recorded and any open detail is closed before the UIRoot lookup,
			// so both happen even when no UIRoot exists and no MenuButtonControl message is sent.
			ValueManager.getInstance.MainSelectMenuData = "btn_my";
			BookDetailClose();
			if (GameObject.FindGameObjectWithTag("UIRoot"))
			{
				GameObject.FindGameObjectWithTag("UIRoot").SendMessage("MenuButtonControl", "btn_my");
				return;
			}
		}
		else if ("btn_program".Equals(targetName))
		{
			ValueManager.getInstance.MainSelectMenuData = "btn_program";
			BookDetailClose();
			if (GameObject.FindGameObjectWithTag("UIRoot"))
			{
				GameObject.FindGameObjectWithTag("UIRoot").SendMessage("MenuButtonControl", "btn_program");
				return;
			}
		}
		else if ("btn_category".Equals(targetName))
		{
			ValueManager.getInstance.MainSelectMenuData = "btn_category";
			BookDetailClose();
			if (GameObject.FindGameObjectWithTag("UIRoot"))
			{
				GameObject.FindGameObjectWithTag("UIRoot").SendMessage("MenuButtonControl", "btn_category");
				return;
			}
		}
		else
		{
			if ("btn_search".Equals(targetName))
			{
				// A false result from the guest check ends the click before any popup is touched;
				// the same check guards edit, filter popups and PDF download.
				if (!CommonFunction.GuestLoginCheck("1"))
				{
					return;
				}
				this.ButtonSearch();
				return;
			}
			else if ("btn_edit".Equals(targetName))
			{
				if (!CommonFunction.GuestLoginCheck("1"))
				{
					return;
				}
				GameObject.FindGameObjectWithTag("UIRoot").SendMessage("MyBookListEdit");
				return;
			}
			else
			{
				if ("btn_screen_close".Equals(targetName))
				{
					this.CategoryPopupClose();
					// Cleared after CategoryPopupClose so the detail flag ends up false whichever
					// of that method's paths ran.
					Consts.bDetailView = false;
					return;
				}
				if ("btn_battle_close".Equals(targetName))
				{
					SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
					return;
				}
				// Both filter buttons share SortSearchPopup, which picks the item list from the
				// name passed in.
				if ("goods_level".Equals(targetName))
				{
					this.SortSearchPopup(targetName);
					return;
				}
				if ("sort".Equals(targetName))
				{
					this.SortSearchPopup(targetName);
					return;
				}
				if ("btn_prev_page".Equals(targetName))
				{
					GameObject.Find("BookListPanel").SendMessage("setPageNextPrev", "prev");
					return;
				}
				if ("btn_next_page".Equals(targetName))
				{
					GameObject.Find("BookListPanel").SendMessage("setPageNextPrev", "next");
					return;
				}
				if ("btn_book_delete".Equals(targetName))
				{
					GameObject gameObject = GameObject.Find("BookListPanel");
					if (gameObject != null)
					{
						gameObject.SendMessage("MyBookListEditSelect", "del");
						return;
					}
				}
				else if ("btn_book_download".Equals(targetName))
				{
					GameObject gameObject2 = GameObject.Find("BookListPanel");
					if (gameObject2 != null)
					{
						gameObject2.SendMessage("MyBookListEditSelect", "down");
						return;
					}
				}
				else if ("btn_book_all".Equals(targetName))
				{
					GameObject gameObject3 = GameObject.Find("BookListPanel");
					if (gameObject3 != null)
					{
						// Flips the shared flag and sends the new value, so successive clicks send
						// true, false, true, starting from the false set in Awake.
						if (TP300_ClickEventReceiver.selectFlag)
						{
							TP300_ClickEventReceiver.selectFlag = false;
						}
						else
						{
							TP300_ClickEventReceiver.selectFlag = true;
						}
						gameObject3.SendMessage("MyBookListEditSelectReject", TP300_ClickEventReceiver.selectFlag);
						return;
					}
				}
				else
				{
					if ("btn_book_finish".Equals(targetName))
					{
						GameObject.FindGameObjectWithTag("UIRoot").SendMessage("MyBookListEditFinish");
						return;
					}
					if ("btn_menuwindow_close".Equals(targetName))
					{
						GameObject gameObject4 = GameObject.FindGameObjectWithTag("menuWindow");
						if (gameObject4 != null)
						{
							gameObject4.SendMessage("DestroyMenuWindowWindow");
							return;
						}
					}
					else
					{
						if ("search_btn_close".Equals(targetName))
						{
							this.SearchPopupClose();
							return;
						}
						if ("search_btn_search".Equals(targetName))
						{
							this.SearchPopupSearch();
							return;
						}
						if ("btn_detail_close".Equals(targetName))
						{
							this.BookDetailClose();
							return;
						}
						if ("btn_download".Equals(targetName))
						{
							this.BookDownLoad();
							return;
						}
						if ("btn_book_detail".Equals(targetName))
						{
							this.BookDetailPopupWindow();
							return;
						}
						if ("btn_book_detail_close".Equals(targetName))
						{
							this.BookDetailPopupWindowClose();
							return;
						}
						if ("btn_book_list".Equals(targetName))
						{
							// study_kind is emptied in the shared value table before the chapter
							// list opens.
							ValueManager.getInstance.hashValue["study_kind"] = "";
							new CommonFunction().ChapterListGo();
							return;
						}
						if ("btn_book_pdf".Equals(targetName))
						{
							this.BookPDFDown();
							return;
						}
						if ("btn_back".Equals(targetName))
						{
							this.BookDetailClose();
							return;
						}
						if ("btn_review_write".Equals(targetName))
						{
							this.BookDetailReviewWrite();
							return;
						}
						if ("btn_reviewwrite".Equals(targetName))
						{
							this.BookDetailReviewWriteOK();
							return;
						}
						if ("btn_reviewwrite_close".Equals(targetName))
						{
							GameObject gameObject5 = GameObject.FindGameObjectWithTag("PopupWindow");
							if (gameObject5 != null)
							{
								gameObject5.SendMessage("DestroyReviewWriteWindow");
								return;
							}
						}
						else
						{
							if ("menuGrayClose".Equals(targetName))
							{
								GameObject.FindGameObjectWithTag("menuWindow").SendMessage("DestroyMenuWindowWindow");
								return;
							}
							if ("btn_tip_next".Equals(targetName))
							{
								GameObject gameObject6 = GameObject.FindGameObjectWithTag("UIRootDetail");
								if (gameObject6 == null)
								{
									// Falls back to BookListPanel when no detail root is open, so
									// the tip advances on whichever screen is showing.
									gameObject6 = GameObject.Find("BookListPanel");
								}
								gameObject6.SendMessage("setTipContents");
								return;
							}
							if ("Category_Item".Equals(targetName))
							{
								GameObject gameObject7 = GameObject.FindGameObjectWithTag("UIRootCategory");
								if (gameObject7)
								{
									gameObject7.SendMessage("setCategoryItemList", true);
									return;
								}
							}
							else if ("category_btn_close".Equals(targetName))
							{
								GameObject gameObject8 = GameObject.FindGameObjectWithTag("PopupWindow");
								if (gameObject8 != null)
								{
									gameObject8.SendMessage("CategoryWindowClose");
									return;
								}
							}
							else if ("category_select_menu".Equals(targetName))
							{
								GameObject gameObject9 = GameObject.FindGameObjectWithTag("UIRootCategory");
								if (gameObject9)
								{
									// Sends this object's own name rather than targetName, so many
									// buttons sharing the category_select_menu target each pass
									// their own category.
									gameObject9.SendMessage("setCategoryData", base.gameObject.name);
								}
							}
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// Opens the search popup. An existing popup root first gets CategoryWindowCloseSearch; the
	/// popup prefab is instantiated only when nothing is tagged PopupWindow; then ShowSearchWindow
	/// is sent.
	/// </summary>
	private void ButtonSearch()
	{
		if (GameObject.FindGameObjectWithTag("PopupWindow"))
		{
			GameObject.FindGameObjectWithTag("PopupWindow").SendMessage("CategoryWindowCloseSearch");
		}
		if (GameObject.FindGameObjectWithTag("PopupWindow") == null)
		{
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/TP300_UIRootPopup") as GameObject);
		}
		// Looked up again because the instance created above is not kept in a variable.
		GameObject gameObject = GameObject.FindGameObjectWithTag("PopupWindow");
		if (gameObject != null)
		{
			gameObject.SendMessage("ShowSearchWindow");
		}
	}

	private void SearchPopupClose()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("PopupWindow");
		if (gameObject != null)
		{
			gameObject.SendMessage("DestroySearchWindow");
		}
	}

	/// <summary>
	/// Builds a search from the popup's inputs. The search type is the name of the first toggle
	/// under TP300_RadioButtons whose Checkmark sprite is enabled, or empty if none is. The word is
	/// the txt_search label text.
	/// </summary>
	private void SearchPopupSearch()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("UIRoot");
		UIToggle[] componentsInChildren = GameObject.Find("TP300_RadioButtons").GetComponentsInChildren<UIToggle>();
		string text = "";
		int i = 0;
		while (i < componentsInChildren.Length)
		{
			if (componentsInChildren[i].transform.Find("Checkmark").GetComponent<UISprite>().enabled)
			{
				text = componentsInChildren[i].name;
				break;
			}
			else
			{
				i++;
			}
		}
		string text2 = GameObject.Find("txt_search").GetComponentInChildren<UILabel>().text;
		string text3 = GameObject.Find("txt_search_tmp").GetComponentInChildren<UILabel>().text;
		// An empty word, or one identical to the txt_search_tmp label, counts as no input and
		// shows a message instead of searching.
		if (text2 == "" || text2 == text3)
		{
			CommonFunction.MessageBox("LIB_POPUP_MSG_SEARCH");
			return;
		}
		object obj = new Hashtable
		{
			{
				"search_type",
				text
			},
			{
				"search_word",
				text2
			}
		};
		// Any open detail root is destroyed and the detail flag cleared before results are shown.
		GameObject gameObject2 = GameObject.FindGameObjectWithTag("UIRootDetail");
		if (gameObject2 != null)
		{
			UnityEngine.Object.Destroy(gameObject2);
		}
		Consts.bDetailView = false;
		// With no UIRoot present, the library scene is loaded first by coroutine; otherwise the
		// existing root searches at once and the popup closes.
		if (gameObject == null)
		{
			base.StartCoroutine("addLibraryScene", obj);
		}
		else
		{
			gameObject.SendMessage("BookListSearch", obj);
			this.SearchPopupClose();
		}
	}

	/// <summary>
	/// Adds the library main scene without unloading the current one and waits a fixed 0.3 seconds
	/// before looking up its UIRoot, then sends the search table and closes the search popup.
	/// </summary>
	private IEnumerator addLibraryScene(Hashtable ht)
	{
		Application.LoadLevelAdditive(Scene.SC_LIB_MAIN.Attribute());
		yield return new WaitForSeconds(0.3f);
		GameObject.FindGameObjectWithTag("UIRoot").SendMessage("BookListSearch", ht);
		this.SearchPopupClose();
		yield break;
	}

	/// <summary>
	/// Submitting the txt_search input runs the same search as the search button.
	/// </summary>
	private void OnSubmit()
	{
		if ("txt_search".Equals(targetName))
		{
			this.SearchPopupSearch();
		}
	}

	/// <summary>
	/// Resets the main menu to btn_my, then picks how to leave. If a missionListDetail object
	/// exists, the main scene is reloaded. Otherwise an existing UIRoot handles
	/// ScreenCloseButtonClick, and if there is no UIRoot the main scene is loaded.
	/// </summary>
	private void CategoryPopupClose()
	{
		ValueManager.getInstance.MainSelectMenuData = "btn_my";
		if (GameObject.FindGameObjectWithTag("missionListDetail") != null)
		{
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
		}
		else if (GameObject.FindGameObjectWithTag("UIRoot") != null)
		{
			GameObject.FindGameObjectWithTag("UIRoot").SendMessage("ScreenCloseButtonClick");
		}
		else
		{
			SceneManager.getInstance().LoadScene(Scene.SC_MAIN.Attribute(), true);
		}
	}

	/// <summary>
	/// Asks the detail root, when present, to destroy its window, and clears the detail view flag
	/// either way.
	/// </summary>
	private void BookDetailClose()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("UIRootDetail");
		if (gameObject != null)
		{
			gameObject.SendMessage("DestroyDetailWindow");
		}
		Consts.bDetailView = false;
	}

	/// <summary>
	/// Does nothing when no detail root is open; the download itself is started by the detail root.
	/// </summary>
	private void BookDownLoad()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("UIRootDetail");
		if (gameObject != null)
		{
			gameObject.SendMessage("BookDownLoadStart");
		}
	}

	private void BookDetailPopupWindow()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("UIRootDetail");
		if (gameObject != null)
		{
			gameObject.SendMessage("setBookDetail");
		}
	}

	private void BookDetailPopupWindowClose()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("PopupWindow");
		if (gameObject != null)
		{
			gameObject.SendMessage("DestroyBookDetailWindow");
		}
	}

	/// <summary>
	/// Guest check first, then the detail root, if any, handles the PDF request.
	/// </summary>
	private void BookPDFDown()
	{
		if (!CommonFunction.GuestLoginCheck("1"))
		{
			return;
		}
		GameObject gameObject = GameObject.FindGameObjectWithTag("UIRootDetail");
		if (gameObject != null)
		{
			gameObject.SendMessage("getBookPDFDown");
		}
	}

	/// <summary>
	/// Shows a single-choice menu for a filter button. Labels and data are parallel comma-separated
	/// lists, and MaxCount is 1. The current choice comes from this button's LabelData child; when
	/// it is empty, it falls back to all for goods_level or new for sort. Nothing happens without a
	/// menuWindow-tagged object.
	/// </summary>
	private void SortSearchPopup(string tName)
	{
		if (!CommonFunction.GuestLoginCheck("1"))
		{
			return;
		}
		GameObject gameObject = GameObject.FindGameObjectWithTag("menuWindow");
		if (gameObject != null)
		{
			if (tName.Equals("goods_level"))
			{
				string itemLabel = "LIB_SEARCH_LEVEL_ALL, LIB_SEARCH_LEVEL_LEVEL1, LIB_SEARCH_LEVEL_LEVEL2, LIB_SEARCH_LEVEL_LEVEL3, LIB_SEARCH_LEVEL_LEVEL4, LIB_SEARCH_LEVEL_LEVEL5";
				string itemData = "all,intro,elem,inter_m,upper_m,adv";
				string text = base.gameObject.transform.Find("LabelData").GetComponent<UILabel>().text;
				if (text.Equals(""))
				{
					text = "all";
				}
				object obj = new Hashtable
				{
					{
						"ItemLabel",
						itemLabel
					},
					{
						"ItemData",
						itemData
					},
					{
						"MaxCount",
						"1"
					},
					{
						"SelectData",
						text
					}
				};
				// SelectMenuList is set before the message is sent, naming which of the two lists
				// is shown.
				ValueManager.SelectMenuList = "Lib_Goods_Level";
				gameObject.SendMessage("ShowMenuWindowWindow", obj);
				return;
			}
			if (tName.Equals("sort"))
			{
				string itemLabel2 = "LIB_SEARCH_SORT_NEW, LIB_SEARCH_SORT_BEST, LIB_SEARCH_SORT_RECOMM";
				string itemData2 = "new, popul, recomm";
				string text2 = base.gameObject.transform.Find("LabelData").GetComponent<UILabel>().text;
				if (text2.Equals(""))
				{
					text2 = "new";
				}
				object obj2 = new Hashtable
				{
					{
						"ItemLabel",
						itemLabel2
					},
					{
						"ItemData",
						itemData2
					},
					{
						"MaxCount",
						"1"
					},
					{
						"SelectData",
						text2
					}
				};
				ValueManager.SelectMenuList = "Lib_Sort";
				gameObject.SendMessage("ShowMenuWindowWindow", obj2);
			}
		}
	}

	/// <summary>
	/// Same create-if-missing pattern as ButtonSearch, without closing the category window, ending
	/// with ShowReviewWriteWindow.
	/// </summary>
	private void BookDetailReviewWrite()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("PopupWindow");
		if (gameObject == null)
		{
			UnityEngine.Object.Instantiate(Resources.Load("Prefabs/TP300_UIRootPopup") as GameObject);
		}
		gameObject = GameObject.FindGameObjectWithTag("PopupWindow");
		if (gameObject != null)
		{
			gameObject.SendMessage("ShowReviewWriteWindow");
		}
	}

	/// <summary>
	/// Forwards confirmation to the popup root, whose ReviewWriteOK passes the rating on to the
	/// detail root.
	/// </summary>
	private void BookDetailReviewWriteOK()
	{
		GameObject gameObject = GameObject.FindGameObjectWithTag("PopupWindow");
		if (gameObject != null)
		{
			gameObject.SendMessage("ReviewWriteOK");
		}
	}
}
