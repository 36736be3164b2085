/*
 * Lists scenes, each paired by a DescriptionAttribute with a name string that can be read through
 * reflection. Values follow declaration order from SC_LOGIN at 0, so inserting a member shifts
 * every later value.
 */
using System.ComponentModel;

public enum Scene
{
    [Description("Login")]
    SC_LOGIN,
    [Description("TodoCheck")]
    SC_TODO_CHK,

    [Description("Main")]
    SC_MAIN,
    [Description("StudyManager")]
    SC_STU_MAN,
    [Description("SentenceMakingBasic")]
    SC_SM_BAS,
    [Description("SentenceMakingBasicTutorial")]
    SC_SM_BAS_TUT,
    [Description("SentenceMakingExpert")]
    SC_SM_EXP,
    [Description("SentenceMakingBattle")]
    SC_SM_BAT,
    /// <summary>
    /// SC_SM_EXP_TUT pairs with SentenceMakingTutorial, so the member name and its string do not
    /// match word for word.
    /// </summary>
    [Description("SentenceMakingTutorial")]
    SC_SM_EXP_TUT,
    [Description("Vocabulary")]
    SC_VC,
    [Description("VocabularyTutorial")]
    SC_VC_TUT,
    [Description("VocaMission")]
    SC_VC_MISSION,
    [Description("Speaking")]
    SC_SP,

    [Description("Message")]
    SC_MSG,
    [Description("MyFriendList")]
    SC_FRIEND,

    [Description("Ranking")]
    SC_RANKING,
    [Description("ShopGateway")]
    SC_SHOP_GATE,

    [Description("ShopDetail")]
    SC_SHOP_MAIN,
    [Description("Mission")]
    SC_MISSION,

    [Description("MissionList")]
    SC_MISSION_LIST,

    /// <summary>
    /// This member name is mixed case, unlike the upper-case names around it.
    /// </summary>
    [Description("MissionChapterList")]
    SC_MissionChapterList,

    [Description("MyOptionSetting")]
    SC_MY_OPT,

    [Description("Library")]
    SC_LIB_MAIN,
    [Description("ChapterList")]
    SC_CHPTER_LIST,

    [Description("ChapterClear")]
    SC_CHPTER_CLEAR,
    /// <summary>
    /// SC_SENTENCE_CLEAR pairs with ServiceClear, so string lookups must go through the
    /// Description, not the member name.
    /// </summary>
    [Description("ServiceClear")]
    SC_SENTENCE_CLEAR,

    [Description("BattleLobby")]
    SC_BT_LOBBY,
    [Description("VocaBattle")]
    SC_VC_BAT,

    [Description("Listening")]
    SC_LISTENING,
    [Description("ListeningTutorial")]
    SC_LISTENING_TUT,
    [Description("Dictation")]
    SC_DT,
    /// <summary>
    /// This string has an underscore and a lower-case t, unlike the other tutorial strings, so
    /// comparisons must match it exactly.
    /// </summary>
    [Description("Dictation_tutorial")]
    SC_DT_TUT,
    [Description("SpeedVoca")]
    SC_SVO,
    [Description("SpeedVocaTutorial")]
    SC_SVO_TUT
}
