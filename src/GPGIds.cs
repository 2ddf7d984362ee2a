/// <summary>
/// Holds a leaderboard identifier as a compile-time string constant.
/// </summary>
public static class GPGIds
{
    public const string leaderboard__ = "LEADERBOARD_ID_PLACEHOLDER";
}
