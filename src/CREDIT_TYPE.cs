/// <summary>
/// Two kinds of credit entry, TITLE and NAME, valued 0 and 1.
/// </summary>
public enum CREDIT_TYPE
{
	TITLE,
	NAME
}
