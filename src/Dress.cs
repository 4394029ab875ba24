/// <summary>
/// A boss dress: its name and description keys and the ID of the boss that wears it.
/// </summary>
public class Dress {

	public string			dressName;
	public string			dressDesc;
	public string			dressBoss;
}
