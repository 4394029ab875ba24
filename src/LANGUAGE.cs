/// <summary>
/// Three language choices, implicitly valued KOREAN 0, ENGLISH 1, JAPANESE 2.
/// </summary>
public enum LANGUAGE {
	KOREAN,
	ENGLISH,
	JAPANESE
};
