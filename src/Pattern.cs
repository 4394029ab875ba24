using System.Collections.Generic;

/// <summary>
/// A boss pattern: the shot IDs, move IDs, and times of its steps.
/// </summary>
public class Pattern {

	public List<string>		patternMove;
	public List<string>		patternShot;
	public List<float>		patternTime;
}
