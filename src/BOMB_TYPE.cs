/// <summary>
/// Four bomb kinds numbered 0 to 3, with TIME as default.
/// </summary>
public enum BOMB_TYPE
{
    TIME,
    DELETE,
    DECLARE,
    SPECIAL
}
