// Part of the game's own battle library com.timecontents.tp: the play types, session states and offer results it exchanges.
namespace com.timecontents.tp.client
{
    public enum PlayType
    {
        SocialDice,
        SocialSentence,
        VOCA,
        SENTENCE_DIVISION
    }

    // A channel's state is what the player is doing; a room session moves Waiting, Ready,
    // SingleBattleReady, DualBattleReady and ends with End.
    public enum SessionStateType
    {
        NONE,
        Waiting,
        Ready,
        SingleBattleReady,
        DualBattleReady,
        Busy,
        End,
        Normal,
        Main,
        IN_MAIN,
        LOBBY,
        COMMON,
        CONNECTED,
        PAUSE,
        CHANNEL,
        CONTENT,
        SCIENCE,
        STUDY,
        LEARNING,
        TUT,
        CHAPTER_LIST,
        CHAPTER_DOWN,
        CLASS_DATA_PACKAGING,
        Playing_Chapter,
        MoveToTr,
        VOCAING,
        VOCABULARY_CHANNEL,
        M_PLAY,
        M_IDLE,
        SVSTATE_FREE,
        SVSTATE_WITH,
        IN_GAME_LANGUAGE_TRAINING,
        IN_BATTLE_ROOM,
        TPHSessionStateTypeNormal,
        TPHSessionStateTypeSvo,
        e_DEFAULT,
        e_Game_Speed_Voca
    }

    public enum OfferResultType
    {
        Success,
        Invalid,
        Busy,
        Rejected,
        TryLater
    }
}
