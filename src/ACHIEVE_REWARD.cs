/// <summary>
/// Five reward kinds, numbered 0 (BANANA) through 4 (ITEM), in declared order.
/// </summary>
public enum ACHIEVE_REWARD
{
    BANANA,
    FA,
    BOMB,
    BOSS,
    ITEM
}
