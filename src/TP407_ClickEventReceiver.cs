/*
 * Handles clicks on the chapter-clear navigation buttons by playing the click sound and sending
 * ChapterNext, ChapterPrev or ChapterList to the object tagged RootChapterClear, chosen by
 * targetName.
 */
using System;
using UnityEngine;


/// <summary>
/// 문장학습완료화면의  버튼 이벤트 스크립트 
/// </summary>
public class TP407_ClickEventReceiver : MonoBehaviour {

    public string targetName;
	
    private void OnClick() {
        SoundManager.PlaySound(Sound.EFF_BTN_CLK);


		// 다음 학습 바로가기
        if( targetName.Equals("btn_chapter_next") )
        {
            // When GuestLoginCheck("2") fails, the click stops here, so the music keeps playing
            // and no chapter change happens.
            if (!CommonFunction.GuestLoginCheck("2")) {
                return;
            }

            CommonFunction.BGMPlayStop();

            GameObject g = GameObject.FindGameObjectWithTag( "RootChapterClear" );
            if( g != null )
                        {
                g.SendMessage( "ChapterNext" );
            }
        }
		// 이전 학습 바로가기
        else if( targetName.Equals("btn_chapter_prev") )
        {
            if (!CommonFunction.GuestLoginCheck("2")) {
                return;
            }

            CommonFunction.BGMPlayStop();

            GameObject g = GameObject.FindGameObjectWithTag( "RootChapterClear" );
            if( g != null )
            {
                g.SendMessage( "ChapterPrev" );
            }
        }
        // 챕터 학습 리스트 이동
        else if (targetName.Equals("btn_chapter_list")) {
            // The list button skips the guest check and keeps the background music playing.
            GameObject g = GameObject.FindGameObjectWithTag("RootChapterClear");
            if (g != null) {
                g.SendMessage("ChapterList");
            }
        }
    }
}
