/// <summary>
/// Five movement modes valued 0 to 4 in order; reordering renumbers them.
/// </summary>
public enum MOVE_TYPE{
	MOVETOPOINT,
	MOVETOPLAYER,
	REMOVE,
	MOVETOBOSS,
	WAIT
};
