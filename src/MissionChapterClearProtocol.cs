using System.Collections;

/// <summary>
/// 챕터 클리어 때 통과한 강제미션의 보상 메시지 (reward_point, mission_name).
/// MissionChapterClear fills it; MissionReward reads it as a Hashtable, so the keys stay the table's own.
/// </summary>
public class MissionChapterClearProtocol : Hashtable
{
}
