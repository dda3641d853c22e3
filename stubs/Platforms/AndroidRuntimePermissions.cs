// Stand-in for the Android Runtime Permissions plugin: every permission is granted.
public static class AndroidRuntimePermissions
{
	public enum Permission { Denied, Granted, ShouldAsk }

	public static Permission CheckPermission(string permission) { return Permission.Granted; }
	public static Permission RequestPermission(string permission) { return Permission.Granted; }
}
