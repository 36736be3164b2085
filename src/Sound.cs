/*
 * Maps each sound the game can play to a slash-separated path string held in a
 * DescriptionAttribute, which is why System.ComponentModel is imported. Member prefixes group
 * them: BGM for music, EFF for effects, TUT for tutorial voice. No member sets a value, so each
 * one's integer is its place in declaration order, from 0 for BGM_BATTLE_GAME to 94 for
 * EFF_SVO_15. The path names the file, not the member name. Getting the path from a value means
 * reading the attribute by reflection, because the enum value itself carries only that integer.
 */
using System.ComponentModel;

/// <summary>
/// A member added anywhere but the end moves every later integer up by one. For example, inserting
/// one before EFF_BTN_CLK moves it from 8 to 9, so any stored integer would then name a different
/// sound.
/// </summary>
public enum Sound
{
  [Description("Sounds/BGM/Battle/Battle_Game")]
  BGM_BATTLE_GAME,
  [Description("Sounds/BGM/Battle/Battle_Lobby")]
  BGM_BATTLE_LOBBY,
  [Description("Sounds/BGM/Common/LightHearted")]
  BGM_COM_LH,
  [Description("Sounds/BGM/Common/TheBigCity")]
  BGM_COM_BC,
  [Description("Sounds/BGM/Study/DT_Puzzle")]
  BGM_STU_DT,
  [Description("Sounds/BGM/Study/SM_Puzzle")]
  BGM_STU_SM,
  [Description("Sounds/BGM/Study/TT_EasySlide")]
  BGM_STU_TT,
  [Description("Sounds/BGM/Study/VC_Puzzle")]
  BGM_STU_VC,

  /// <summary>
  /// Effect paths sit under numbered subfolders, from 01_ButtonNError through 10_Study_SVO. The
  /// number prefix is part of each path string.
  /// </summary>
  [Description("Sounds/Effect/01_ButtonNError/ButtonClick")]
  EFF_BTN_CLK,
  [Description("Sounds/Effect/01_ButtonNError/ButtonToggle")]
  EFF_BTN_TOG,
  [Description("Sounds/Effect/01_ButtonNError/TurnPages")]
  EFF_TUN_PAG,
  [Description("Sounds/Effect/01_ButtonNError/Error")]
  EFF_ERR,
  
  [Description("Sounds/Effect/02_Shop/CashRegister")]
  EFF_SHP_CASH,
  [Description("Sounds/Effect/02_Shop/LevelUp")]
  EFF_SHP_LEL_UP,
  
  /// <summary>
  /// CB1 to CB5 take the consecutive values 14 to 18. CB6 is 19 and points to OverCombo5, not to a
  /// Combo6 file.
  /// </summary>
  [Description("Sounds/Effect/03_StudyNBattle/Combo1")]
  EFF_STU_BT_CB1,
  [Description("Sounds/Effect/03_StudyNBattle/Combo2")]
  EFF_STU_BT_CB2,
  [Description("Sounds/Effect/03_StudyNBattle/Combo3")]
  EFF_STU_BT_CB3,
  [Description("Sounds/Effect/03_StudyNBattle/Combo4")]
  EFF_STU_BT_CB4,
  [Description("Sounds/Effect/03_StudyNBattle/Combo5")]
  EFF_STU_BT_CB5,
  [Description("Sounds/Effect/03_StudyNBattle/OverCombo5")]
  EFF_STU_BT_CB6,
  [Description("Sounds/Effect/03_StudyNBattle/FeverTime")]
  EFF_STU_BT_FEV,
  [Description("Sounds/Effect/03_StudyNBattle/10Count")]
  EFF_STU_BT_TP,
  [Description("Sounds/Effect/03_StudyNBattle/TryAgain")]
  EFF_STU_BT_TRY,
  [Description("Sounds/Effect/03_StudyNBattle/WrongAnswer")]
  EFF_STU_BT_WRN,
  [Description("Sounds/Effect/03_StudyNBattle/Correct")]
  EFF_STU_BT_COR,
  [Description("Sounds/Effect/03_StudyNBattle/Ready")]
  EFF_STU_RDY,
  [Description("Sounds/Effect/03_StudyNBattle/Go")]
  EFF_STU_GO,

  [Description("Sounds/Effect/04_Study_DT/CorrectAnswer")]
  EFF_STU_DT_COR,
  [Description("Sounds/Effect/04_Study_DT/listening_eff_01")]
  EFF_STU_DT_EFF_01,

  [Description("Sounds/Effect/05_Study_SM/DiceRoll")]
  EFF_STU_SM_DIC_ROL,

  /// <summary>
  /// This path and the next differ only by a space ("RecordingBeep" and "Recording Beep"), so they
  /// are distinct strings naming distinct files.
  /// </summary>
  [Description("Sounds/Effect/06_Study_SP/RecordingBeep")]
  EFF_STU_SP_BEE,
  [Description("Sounds/Effect/06_Study_SP/Recording Beep")]
  EFF_STU_SP_NEW_BEE,
  [Description("Sounds/Effect/06_Study_SP/Three,Two,One")]
  EFF_STU_SP_STRT_BEE,
  [Description("Sounds/Effect/06_Study_SP/321")]
  EFF_STU_SP_3_2_1,

  /// <summary>
  /// Speaking50 to Speaking90 hold the consecutive values 34 to 38, and each name suffix matches
  /// its path.
  /// </summary>
  [Description("Sounds/Effect/06_Study_SP/Speaking50")]
  EFF_STU_SP_50,
  [Description("Sounds/Effect/06_Study_SP/Speaking60")]
  EFF_STU_SP_60,
  [Description("Sounds/Effect/06_Study_SP/Speaking70")]
  EFF_STU_SP_70,
  [Description("Sounds/Effect/06_Study_SP/Speaking80")]
  EFF_STU_SP_80,
  [Description("Sounds/Effect/06_Study_SP/Speaking90")]
  EFF_STU_SP_90,

  [Description("Sounds/Effect/07_Mission/GetItemNCard")]
  EFF_MIS_ITEM,
  [Description("Sounds/Effect/07_Mission/GetPoint")]
  EFF_MIS_POT,
  [Description("Sounds/Effect/07_Mission/RankingChange")]
  EFF_MIS_RKC,

  [Description("Sounds/Effect/07_Mission/CorrectAnswer")]
  EFF_MIS_VO_COR,

  /// <summary>
  /// This member's path lies under the Effect folder despite BGM in its name, so a name does not
  /// decide the folder.
  /// </summary>
  [Description("Sounds/Effect/07_Mission/mission_ranking_bgm")]
  EFF_MIS_RANKING_BGM,
  
  [Description("Sounds/Effect/07_Mission/mission_ranking_daylimedal")]
  EFF_MIS_RANKING_DAYLY_MEDAL,
  
  [Description("Sounds/Effect/07_Mission/mission_ranking_sum")]
  EFF_MIS_RANKING_SUM,
  
  [Description("Sounds/Effect/07_Mission/mission_ranking_weeklymedal")]
  EFF_MIS_RANKING_WEEKLY_MEDAL,

  [Description("Sounds/Effect/08_StudyNClear/ChapterClear")]
  EFF_STU_CLR_CHP,
  [Description("Sounds/Effect/08_StudyNClear/CourseClear")]
  EFF_STU_CLR_COR,
  [Description("Sounds/Effect/08_StudyNClear/GetStar")]
  EFF_STU_CLR_STR,
  [Description("Sounds/Effect/08_StudyNClear/Score")]
  EFF_STU_CLR_SCO,
  [Description("Sounds/Effect/08_StudyNClear/Stomp")]
  EFF_STU_CLR_STO,

  [Description("Sounds/Effect/09_Battle/YouLose")]
  EFF_BT_LOSE,
  [Description("Sounds/Effect/09_Battle/YouWin")]
  EFF_BT_WIN,
  [Description("Sounds/Effect/09_Battle/YouWinScript")]
  EFF_BT_WIN_SCRIPT,
  [Description("Sounds/Effect/09_Battle/YouLoseScript")]
  EFF_BT_LOSE_SCRIPT,
  /// <summary>
  /// Several battle names differ from their file names; for example, EFF_BT_INVITATION points to
  /// MetalRollingGate and EFF_INK_ATTACK to Bubbling. To trace a file, search by path, not by name.
  /// </summary>
  [Description("Sounds/Effect/09_Battle/MetalRollingGate")]
  EFF_BT_INVITATION,
  [Description("Sounds/Effect/09_Battle/Voca_bingo")]
  EFF_BT_VO_BINGO,
  [Description("Sounds/Effect/09_Battle/Voca_game_over")]
  EFF_BT_VO_GAMEOVER,
  [Description("Sounds/Effect/09_Battle/Voca_time_over")]
  EFF_BT_VO_TIMEOVER,
  [Description("Sounds/Effect/09_Battle/Voca_now_playing_start")]
  EFF_BT_VO_PLAYING,
  [Description("Sounds/Effect/09_Battle/Voca_plate_down")]
  EFF_BT_VO_ADDFLOOR,
  [Description("Sounds/Effect/09_Battle/Bubbling")]
  EFF_INK_ATTACK,
  [Description("Sounds/Effect/09_Battle/dice_boom")]
  EFF_OTHER_CORRECT_DICE_REMOVE,
  [Description("Sounds/Effect/09_Battle/Earthquake")]
  EFF_EARTHQUAKE,
  [Description("Sounds/Effect/09_Battle/Sentence_Victory")]
  EFF_BATTLE_CHECK_ROUND_WIN,
  [Description("Sounds/Effect/09_Battle/Shake_And_Roll_Dice")]
  EFF_DICE_ROLLING,
  [Description("Sounds/Effect/09_Battle/Tiny_Button_Push")]
  EFF_BATTLE_USE_ITEM,

  [Description("Sounds/Tutorial/LsAndDict")]
  TUT_LS_DICT,
  [Description("Sounds/Tutorial/WRTutorial")]
  TUT_WR,
  [Description("Sounds/Tutorial/Listening_tutorial")]
  TUT_LISTENING,

  /// <summary>
  /// These four room cues use the 09_Battle folder even though they are declared after the tutorial
  /// entries, and they hold values 71 to 74.
  /// </summary>
  [Description("Sounds/Effect/09_Battle/one")]
  EFF_BT_ROOM_ONE,
  [Description("Sounds/Effect/09_Battle/two")]
  EFF_BT_ROOM_TWO,
  [Description("Sounds/Effect/09_Battle/three")]
  EFF_BT_ROOM_THREE,
  [Description("Sounds/Effect/09_Battle/battle_match")]
  EFF_BT_ROOM_MATCH,

  /// <summary>
  /// Each svo_a_b path maps to TUT_SVO_ab, and these eight entries hold values 75 to 82.
  /// </summary>
  [Description("Sounds/Tutorial/svo_0_0")]
  TUT_SVO_00,
  [Description("Sounds/Tutorial/svo_0_1")]
  TUT_SVO_01,
  [Description("Sounds/Tutorial/svo_0_2")]
  TUT_SVO_02,
  [Description("Sounds/Tutorial/svo_0_3")]
  TUT_SVO_03,
  [Description("Sounds/Tutorial/svo_1_0")]
  TUT_SVO_10,
  [Description("Sounds/Tutorial/svo_1_1")]
  TUT_SVO_11,
  [Description("Sounds/Tutorial/svo_1_2")]
  TUT_SVO_12,
  [Description("Sounds/Tutorial/svo_1_3")]
  TUT_SVO_13,

  /// <summary>
  /// These two BGM entries follow the tutorial members and hold 83 and 84, so the BGM members do
  /// not form one contiguous range.
  /// </summary>
  [Description("Sounds/BGM/Study/englider_listening_bgm")]
  BGM_STU_LI,
  [Description("Sounds/BGM/Study/englider_speedvoca_bgm_n")]
  BGM_STU_SVO_01,

  /// <summary>
  /// Name suffixes here skip numbers while the integers stay consecutive. EFF_SVO_05 is 89 and
  /// EFF_SVO_08 (explosion4) is 90, so a suffix is not an index.
  /// </summary>
  [Description("Sounds/Effect/10_Study_SVO/bomb1")]
  EFF_SVO_01,
  [Description("Sounds/Effect/10_Study_SVO/bomb2")]
  EFF_SVO_02,
  [Description("Sounds/Effect/10_Study_SVO/bomb3")]
  EFF_SVO_03,
  [Description("Sounds/Effect/10_Study_SVO/bomb4")]
  EFF_SVO_04,
  [Description("Sounds/Effect/10_Study_SVO/explosion1")]
  EFF_SVO_05,
  [Description("Sounds/Effect/10_Study_SVO/explosion4")]
  EFF_SVO_08,
  [Description("Sounds/Effect/10_Study_SVO/round_1")]
  EFF_SVO_09,
  [Description("Sounds/Effect/10_Study_SVO/round_2")]
  EFF_SVO_10,
  [Description("Sounds/Effect/10_Study_SVO/round_3")]
  EFF_SVO_11,
  [Description("Sounds/Effect/10_Study_SVO/wick")]
  EFF_SVO_15,
}
