/// <summary>
/// Two popup kinds; FINAL_ACTION is 0 and thus the default value.
/// </summary>
public enum POPUP_TYPE{
	FINAL_ACTION, BOMB
}
