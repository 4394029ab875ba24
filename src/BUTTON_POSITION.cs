/// <summary>
/// Four button layouts, 0 to 3; the default is FA_UP_BOMB_DOWN.
/// </summary>
public enum BUTTON_POSITION
{
    FA_UP_BOMB_DOWN,
    FA_DOWN_BOMB_UP,
    FA_LEFT_BOMB_RIGHT,
    FA_RIGHT_BOMB_LEFT
}
