/// <summary>
/// Two values, BULLET as 0 and ENEMY as 1; BULLET is default.
/// </summary>
public enum SHOT_FIRE
{
	BULLET, ENEMY
};
