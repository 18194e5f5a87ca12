/// <summary>
/// Holds a constant string identifier for one achievement.
/// </summary>
public static class GPIDS
{
    /// <summary>
    /// As a const, its value is compiled into each place that uses it.
    /// </summary>
    public const string achievement_one = "ACHIEVEMENT_ID_PLACEHOLDER";
}
