using UnityEngine;

/// <summary>
/// Game-wide settings read from the GameInfo table: versions, limits, frame rate, and language.
/// </summary>
public class GameInfo : MonoBehaviour {

	public string			gameVersion;
	public string			dataVersion;

	public int				maxCoins;
	public int				maxDress;
	public int				frameRate;

	public float			defaultHit;

	public LANGUAGE			language;
}
