/// <summary>
/// Five property kinds valued 0 to 4; STAGE_ID is the default.
/// </summary>
public enum PROPERTY_TYPE
{
	STAGE_ID, FA_ID, BOMB_ID, TIME, COIN
}
