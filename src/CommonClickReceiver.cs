/*
 * Routes a button click on the study and book screens by the string in targetName, with
 * targetValue as an optional argument. OnClick plays the click sound, then tests one branch after
 * another. A branch either loads a scene through SceneManager, writes study and chapter keys into
 * ValueManager's hashValue before handing off to CommonFunction, or sends a message to a panel
 * found by tag. Some branches test names in the parent hierarchy instead of targetName, so the
 * order of the branches decides which one handles a click.
 */
using System;
using UnityEngine;

public class CommonClickReceiver : MonoBehaviour
{
		public string targetName;	// 메시지를 받는 메서드 명
		/// <summary>
		/// Argument for some branches: btn_edu_kind reads its first underscore segment as a study
		/// kind, and also forwards the whole value to BookSelectStudyStart.
		/// </summary>
		public string targetValue;	
		
		string chapter_code;
		void OnClick ()	// 클릭시 실행
		{
				SoundManager.PlaySound (Sound.EFF_BTN_CLK);
		
				// Branches are tried top to bottom. The btn_education test below ignores
				// targetName, so any button whose grandparent has that name is handled there
				// before later names are checked.
				if ("btn_addfriend".Equals (targetName)) {
						AddFriend ();
						return;
				} else if ("btn_more".Equals (targetName)) {
						GameObject obj = GameObject.FindGameObjectWithTag ("content_panel");
						if (obj != null)
								obj.SendMessage ("getDataStart");
						return;
				} else if (transform.parent.parent.name.ToString () == "btn_education") {
						// 레벨진도 전체클리어 했을 때 분류클릭
						GameObject obj = GameObject.FindGameObjectWithTag ("RootEducationClear");
						if (obj != null) {
								obj.SendMessage ("EducationClick", transform.parent.name);
						}
						return;
				} else if ("btn_close_screen".Equals (targetName)) {
						// 닫기
						if (SceneManager.getInstance () != null) {
								// When SceneManager has no instance, this branch does nothing
								// beyond the click sound.
								SceneManager.getInstance ().LoadScene (Scene.SC_MAIN.Attribute(), true);
								return;
						}
				} else if ("btn_edu_kind".Equals (targetName)) {
			// A visible education_clear sprite marks a finished kind. The first underscore segment
			// of targetValue becomes study_kind, e.g. "voca_3" gives "voca", and the sentence code
			// is cleared before the chapter list opens.
			if (transform.Find ("education_clear").GetComponent<UISprite> ().enabled) {
				string study_kind = targetValue.Split ('_') [0].ToString ();
				ValueManager.getInstance.hashValue ["study_kind"] = study_kind;
				ValueManager.getInstance.hashValue ["sentence_code"] = "";
				CommonFunction cFunc = new CommonFunction ();
				cFunc.ChapterListGo ();
				return;
			} else {
				// A disabled btn_education sibling blocks the click entirely.
				if (!transform.parent.Find("btn_education").GetComponent<UIButton> ().enabled)
					return;

				// Without a UIRootDetail, the message goes to RootChapterClear, or else to
				// RootEducationClear, and the channel state is left as is. Only a found
				// UIRootDetail reaches the block below, which first sets the battle channel to
				// SVSTATE_FREE.
				GameObject obj = GameObject.FindGameObjectWithTag ("UIRootDetail");
				if (obj == null) {
					obj = GameObject.FindGameObjectWithTag ("RootChapterClear");
					if (obj != null) {
						obj.SendMessage ("BookSelectStudyStart", targetValue);
						return;
					} else {
						if (obj == null) {
							obj = GameObject.FindGameObjectWithTag ("RootEducationClear");
							if (obj != null) {
								obj.SendMessage ("BookSelectStudyStart", targetValue);
								return;
							}
						}
					}
				}

				if (obj != null) {
					BattleSocketManager.ChangeChannelState (com.timecontents.tp.client.SessionStateType.SVSTATE_FREE);
					obj.SendMessage ("BookSelectStudyStart", targetValue);
					return;
				}
			}
				} else if ("btn_book_movie".Equals (targetName)) {
						if (ValueManager.getInstance != null) {
							// The movie list opens only when mov_yn is "Y"; any other value, or no
							// entry, leaves the click with no effect.
							if (ValueManager.getInstance.hashValue.getObject("mov_yn", "").ToString () == "Y") {
									ValueManager.getInstance.hashValue ["study_kind"] = "mov";
									ValueManager.getInstance.hashValue ["sentence_code"] = "";
									CommonFunction cFunc = new CommonFunction ();
									cFunc.ChapterListGo ();
									return;
							}
						}
				} else if ("btn_book_ebook".Equals (targetName)) {
						if (ValueManager.getInstance != null) {
							// An empty or missing ebook_url does nothing; otherwise the URL is
							// opened through Application.OpenURL.
							if(!string.IsNullOrEmpty(ValueManager.getInstance.hashValue.getObject("ebook_url", "").ToString()))
							{
								Application.OpenURL(ValueManager.getInstance.hashValue.getObject("ebook_url", "").ToString());
								return;
							}
						}
				} else if ("btn_sentence".Equals (targetName)) {
						if (ValueManager.getInstance != null) {
								// Expects the grid holding the chapter code three levels up and
								// the row holding the sentence code as the direct parent.
								ValueManager.getInstance.hashValue ["chapter_code"] = transform.parent.parent.parent.GetComponent<TP406_SentenceMainGrid_New> ().Chapter_code;
								ValueManager.getInstance.hashValue ["sentence_code"] = transform.parent.GetComponent<TP406_ChapterSubDataSetting> ().Chap_sent_cd;
						}
						CommonFunction.SentenceSelectClick ();
						return;
				} else if ("btn_chapter".Equals (targetName)) {
						// The chapter code is the grandparent's name. When that object has a
						// single child, the study screen opens at once; otherwise the click only
						// records the code.
						ValueManager.getInstance.hashValue ["chapter_code"] = transform.parent.parent.name;
						ValueManager.getInstance.hashValue ["sentence_code"] = "";
						if (transform.parent.parent.childCount == 1) {
								// 문장이 하나일 때 바로 학습화면 넘어감
								CommonFunction.SentenceSelectClick ();
						}
				} else if (transform.parent.name.ToString () == "TP406_EducationTabButtons") {
						// The tab key is the last underscore segment of targetName, e.g.
						// "tab_btn_speak" sends "speak" to the chapter list.
						string[] tmp_value = targetName.Split ('_');
						string tmp_value2 = tmp_value [tmp_value.Length - 1];
						TabButtonClick (tmp_value2);
						return;
				} else if ("btn_ProgramGo".Equals (targetName)) {
						ValueManager.getInstance.MainSelectMenuData = "btn_program";
						SceneManager.getInstance ().LoadScene (Scene.SC_LIB_MAIN.Attribute(), false);
						return;
				} else if ("btn_close".Equals (targetName)) {
						SentenceClose ();
				}else if ("btn_close_mission_chapter".Equals (targetName)) {
						CommonFunction.MissionChapterListGo ();
				}
		}

		void AddFriend ()	// 친구추가
		{
				if (SceneManager.getInstance () != null) {
						SceneManager.getInstance ().LoadScene (Scene.SC_FRIEND.Attribute(), true);
				}
		}
	
		void TabButtonClick (string btn)	// 탭별로 닫기 했을 때..
		{
				// Only the object tagged RootChapterList receives the tab key; with none present
				// the click is ignored.
				GameObject obj = GameObject.FindGameObjectWithTag ("RootChapterList");
				if (obj != null) {
						obj.SendMessage ("getSentenceList", btn);
				}
		}
	
		void SentenceClose ()	// 학습완료 스크린에서 취소,닫기버튼 눌렀을 때
		{
				// 비디오에서 왔으면 비디오 화면으로 이동
				if (GameObject.Find("TP_Common_btn_close_screen/txt_video_yn") != null && GameObject.Find ("TP_Common_btn_close_screen/txt_video_yn").GetComponent<UILabel> ().text.Equals ("Y")) {
						// The close-screen label reading "Y" sends the user back to the library
						// main screen with the btn_my menu and no category selected.
						ValueManager.getInstance.MainSelectMenuData = "btn_my";
						TP300_CategoryWindow.SelectCategory = "";
						SceneManager.getInstance ().LoadScene (Scene.SC_LIB_MAIN.Attribute(), false);
						return;
				} else {
						// 학습화면에서 선택하고 책으로 들어감
						GameObject obj = GameObject.FindGameObjectWithTag ("RootChapterClear");
						if (obj != null) {
								Destroy (obj);
						}

						obj = GameObject.FindGameObjectWithTag ("RootEducationClear");
						if (obj != null) {
								Destroy (obj);
						}

						obj = GameObject.FindGameObjectWithTag ("RootChapterList");
						if (obj != null) {
								Destroy (obj);
						}

						// Before this point the chapter-clear, education-clear and chapter-list
						// roots have been destroyed. The flag is set before the detail prefab is
						// created, and goods_code from hashValue selects the book to show.
						ValueManager.getInstance.isMissionToBookDetail = true;
						GameObject book_detail = Instantiate (Resources.Load ("Prefabs/TP300_UIRootDetail")) as GameObject;
						book_detail.SendMessage ("ShowDetailWindowInit", ValueManager.getInstance.hashValue ["goods_code"].ToString ());
				}
		}
}
