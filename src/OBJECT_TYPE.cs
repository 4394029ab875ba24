/// <summary>
/// Two object kinds; PLAYER_OBJECT equals 0, so it is the default.
/// </summary>
public enum OBJECT_TYPE
{
	PLAYER_OBJECT,
	BOSS_OBJECT	
};
