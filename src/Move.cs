/// <summary>
/// One boss movement: its kind, target coordinates, and distance.
/// </summary>
public class Move {

	public MOVE_TYPE		moveType;

	public float			moveX;
	public float			moveY;
	public float			distance;
}
