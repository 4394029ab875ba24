/*
 * Plain stage data: boss strings, a Pattern list, and further strings for the BGM, background,
 * next stage and clear image.
 */
using System.Collections.Generic;

public class StageInfo {

	public string			stageBoss;
	public string			stageBossID;
	public List<Pattern>	pattern;
	public string			stageBGM;
	public string			stageBack;
	public string			stageNext;

	public string			clearImage;
}
