/// <summary>
/// Five values, 0 to 4; reordering members changes their integers.
/// </summary>
public enum FA_TYPE
{
    DECLARE,
    MOVE,
    SHOOT,
    SPECIAL,
    REFLECT
}
