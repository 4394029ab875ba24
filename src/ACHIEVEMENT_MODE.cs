/// <summary>
/// Two completion states; the default value (0) is COMPLETE, not INCOMPLETE.
/// </summary>
public enum ACHIEVEMENT_MODE
{
    COMPLETE,
    INCOMPLETE
}
