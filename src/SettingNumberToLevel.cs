using UnityEngine;
using System;
using System.Collections;

/*
스크립트 기능 - 숫자를 각 레벨별로 스프라이트 이미지명과 연결 - 스프라이트용
- QuestionWindowController
- 보낸 쪽지함 - 버튼 숫자
- 받은 쪽지함 - 버튼 숫자
- 전체 회원 - 레벨 카운트
- 선택된 회원 - 레벨, 정답률
- 친구 목록 - 레벨
- 주간 랭킹 - 레벨, 콤보
- 누적 랭킹 - 레벨, 콤보
- 카드 구매 - 카드 비용
- 이전 대결 기록 - 승률, 레벨, 콤보
- 학습기록 - 백분율
*/
public class SettingNumberToLevel : MonoBehaviour
{
	public string key_name;
	public string sprite_name;
	public GameObject pref;

	/// <summary>
	/// Lays digit sprites out from right to left, 14 units apart. For example, 305 puts 5 at x 0, 0
	/// at -14 and 3 at -28.
	/// </summary>
	void LoadNumber(Hashtable hashtable)
	{
		if(hashtable[key_name]  !=  null)
		{
			// int.Parse throws on a value that is not an integer. A negative number adds a sprite
			// name with "-" in it.
			int n = int.Parse(hashtable[key_name].ToString());
			string temp = n.ToString();

			float x=0;

			// The string form of an int is never empty, so this block never runs.
			if(temp.Equals(""))
			{
				UISprite sprite = NGUITools.AddChild(this.gameObject, pref).GetComponentInChildren<UISprite>();
				sprite.spriteName = "img_join_num0";
				sprite.MakePixelPerfect();
				sprite.transform.localPosition = new Vector3(x, 0, 0);
			}

			for(int i=temp.Length-1; i>=0 ;i--)
			{
				UISprite sprite = NGUITools.AddChild(this.gameObject, pref).GetComponentInChildren<UISprite>();

				sprite.spriteName = sprite_name + temp[i];
				sprite.MakePixelPerfect();
				sprite.transform.localPosition = new Vector3(x, 0, 0);
				x = x - 14;
			}
		}
	}
}
