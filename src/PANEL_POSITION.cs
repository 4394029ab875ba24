/// <summary>
/// Four corner positions valued 0 to 3; BOTTOM_LEFT is the default value.
/// </summary>
public enum PANEL_POSITION {
	BOTTOM_LEFT,
	BOTTOM_RIGHT,
	TOP_LEFT,
	TOP_RIGHT
}
