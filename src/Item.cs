using System.ComponentModel;

public enum Item
{
	[Description("ITM001")]
	ITEM_LIFE_PLUS_ONE,

	// 타임홀드
	[Description("ITM002")]
	ITEM_TIME_HOLD,
	
	// 블랙잉크
	[Description("ITM004")]
	ITEM_BLACK_INK,
	
	// 지진
	[Description("ITM006")]
	ITEM_EARTHQUAKE,
	
	/// <summary>
	/// These four share an empty Description, so looking items up by that text cannot distinguish
	/// them.
	/// </summary>
	[Description("")]
	ITEM_ITEM_INVALID,
	
	[Description("")]
	ITEM_ITEM_REFLECT,
	
	// 대타
	[Description("")]
	ITEM_ITEM_SUBSTITUTE,
	
	// 재시도
	[Description("")]
	ITEM_PLAY_AGAIN,
	
	[Description("ITM010")]
	ITEM_ONE_ANSWER,

	// Initial and no item (joined from ItemManager.cs's declaration)
	NoItem,
	ITEM_ALPHABET_STERN,
	ITEM_123
}
