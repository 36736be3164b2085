/*
 * Holds battle state as static fields shared everywhere, plus a lobby flag on one persistent
 * instance reached through getInstance. The first Awake wins, and later duplicates remove only
 * their own component.
 */
using UnityEngine;
using System.Collections;

/**
 * 전역변수 클래스
 */
public class ValueManagerBattle : MonoBehaviour
{
	static ValueManagerBattle instance;

	public static string Battle_Goods_Code;
	public static string Battle_Goods_Code_Rematch;
	public static Hashtable Battle_MyInfo;
	public static Hashtable Battle_RivalInfo;
	public static Hashtable Battle_Sentence_Code;
	public static string Battle_Service_Type;
	private bool Is_Battle_Lobby;
	public static bool isNeedShowFinalRoundPopup;

	void Awake(){
		if( instance != null && instance != this ) {
			Destroy(this);
			return;
		} else {
			instance = this;
		}
		
		// The lobby flag is reset to false only when the kept instance wakes, never by a
		// duplicate.
		Is_Battle_Lobby = false;

		
		DontDestroyOnLoad (this);
	}
	
	public static ValueManagerBattle getInstance {
		get{ return instance; }
	}

	public bool IsBattleLobby {
		set{ this.Is_Battle_Lobby = value; }
		get{ return this.Is_Battle_Lobby; }
	}
}
