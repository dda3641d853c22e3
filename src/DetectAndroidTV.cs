/// <summary>
/// Android TV boxes skip the storage permission and show the TV layouts. A TV box is told by the
/// television UI mode, which only an Android device reports; this build runs on no such device,
/// so it is never one.
/// </summary>
public static class DetectAndroidTV
{
	public static bool isAndroidTV()
	{
		return false;
	}
}
