/// <summary>
/// Holds the leaderboard and achievement ID strings as compile-time constants, so callers can refer
/// to them by field name instead of repeating literals.
/// </summary>
public static class GPGSIds
{
    // 리더보드
    public const string leaderboard_board_02 = "LEADERBOARD_ID_02";
    

    // 리더보드 이름
    public const string leaderboard_board_01 = "LEADERBOARD_ID_01";
    

    // 업적

    public const string achievement_mission_02 = "ACHIEVEMENT_ID_02";
    public const string achievement_mission_03 = "ACHIEVEMENT_ID_03";
    public const string achievement_mission_04 = "ACHIEVEMENT_ID_04";
    public const string achievement_mission_05 = "ACHIEVEMENT_ID_05";
    
    public const string achievement_misson_01 = "ACHIEVEMENT_ID_01";
}
