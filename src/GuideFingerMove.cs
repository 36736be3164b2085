/*
 * Places a guide finger beside a book, a study item or the nation choice and bobs its FingerSprite
 * child with iTween. SetFingerPosition picks the anchor and starts Move, which only loops.
 * Otherwise it starts FingerMove, which loops and after three seconds asks the nationPopup object
 * to remove the guide.
 */
using UnityEngine;
using System.Collections;
using System;

public class GuideFingerMove : MonoBehaviour
{

    private void SetFingerPosition(string target)
    {
        Transform selectedBook = transform.parent.Find("SelectedBook");
        Transform bookEduList = transform.parent.Find("BookEduList");
        Transform nation = transform.parent.transform;

        print("transform.parent = " + transform.parent + "::::::::" + nation);


       
        // A target other than "book", "service" or "language" only gets this half scale and is not
        // moved.
        transform.localScale = new Vector3(0.5f, 0.5f, 0.5f);
        //localPostion 위치 음수값 = 위, 왼쪽  양수값 = 아래, 오른쪽 // position  위치 음수값 = 아래, 오른쪽  양수값 = 위, 왼쪽
        if (target.Equals("book"))
        {
            //교재선택사항 손가락
            transform.localPosition = new Vector3(selectedBook.localPosition.x + 105, -120f, -10f);
            StartCoroutine("Move");
        }
        else if (target.Equals("service"))
        {
            //학습 항목 손가락 구현
            transform.localPosition = new Vector3(bookEduList.localPosition.x + 215, -120f, -10f);
            StartCoroutine("Move");
        }
        else if (target.Equals("language")){
            //국가 선택사항 손가락
            transform.localPosition = new Vector3(nation.localPosition.x - 150, -50f, -10f);
            StartCoroutine("FingerMove");
            
        } 
    }

    //손가락 움직이기
    IEnumerator Move()
    {
        // MoveFrom animates from local (-40, 40) to the sprite's current local position, and
        // pingPong repeats this back and forth every 0.4 seconds.
        iTween.MoveFrom(transform.Find("FingerSprite").gameObject, iTween.Hash(
            "x", -40,
            "y", 40,
            "islocal", true,
            "easeType", iTween.EaseType.easeInOutCubic,
            "loopType", iTween.LoopType.pingPong,
            "delay", 0,
            "time", 0.4f
            ));
        yield return null;
    }

    IEnumerator FingerMove()
    {
        iTween.MoveFrom(transform.Find("FingerSprite").gameObject, iTween.Hash(
            "x", -40,
            "y", 40,
            "islocal", true,
            "easeType", iTween.EaseType.easeInOutCubic,
            "loopType", iTween.LoopType.pingPong,
            "delay", 0,
            "time", 0.4f
            ));

        yield return new WaitForSeconds(3f);
        // Throws if no object carries the nationPopup tag at that moment.
        GameObject.FindGameObjectWithTag("nationPopup").SendMessage("DestroyGuideFigner");
    }
}
