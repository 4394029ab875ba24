using System.Collections.Generic;

/// <summary>
/// An achievement: its keys, conditions, progress, completion, and reward.
/// </summary>
public class Achievement {

	public string			achieveID;
	public string			achieveName;
	public string			achieveDesc;
	public string			achieveRewardID;
	public string			achieveGoogleID;

	public List<Property>	achieveProperty = new List<Property>();

	public int				maxValue;
	public int				currentValue;
	public int				achieveRewardCount;

	public bool				isSuccess;
	public bool				isCompleted;

	public ACHIEVE_REWARD	achieveReward;
}
