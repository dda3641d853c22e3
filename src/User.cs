/// <summary>
/// The signed-in player as the platforms see him. platformUser holds the platform's own user object.
/// </summary>
public class User
{
	public int Id;
	public string name;
	public object platformUser;
}
