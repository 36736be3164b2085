using UnityEngine;
using System.Collections;

public class FriendSettingText : MonoBehaviour {
	public string key_name;
	//auth 형식의 email확인부분
	public string key_name02;
	
	/// <summary>
	/// hashtable메세지 오면 실행되는 함수
	/// </summary>
	/// <param name='hashtable'>
	/// key_name에서 원하는 키값을 집어넣어 출력가능
	/// </param>
	private void LoadText(Hashtable hashtable){
		
		
		string temp = "";
		// Only updates the label when the main key is present; otherwise the existing text stays.
		if(hashtable[key_name] != null){


			UILabel label = GetComponent<UILabel>();
			string email = ExtensionMethods.getObject(hashtable,key_name02,"").ToString();
			int num = email.IndexOf("@");
			if (num != -1)
			{
				// Prefixes the part of the email before the @, e.g. "(abc) - " for abc@x.
				temp = "(" + email.Substring(0, num) + ") - ";
			}
			
			label.text = temp + ExtensionMethods.getObject(hashtable,key_name,"").ToString();
		}
	}
}
