/// <summary>
/// One achievement condition: its kind and its value (a stage, FA or bomb ID, a time, or coins).
/// </summary>
public class Property {

	public PROPERTY_TYPE	propertyType;
	public string			propertyValue;
}
