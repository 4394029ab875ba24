/// <summary>
/// Six bullet properties; NONE is 5, so default(BULLET_PROPERTY) is RED.
/// </summary>
public enum BULLET_PROPERTY
{
    RED,
    GREEN,
    BLUE,
    OTHER,
    COIN,
    NONE
}
