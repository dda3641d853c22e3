// Stand-in for the Unity engine (UnityEngine.Assertions): a failed assertion is logged as an error.
namespace UnityEngine.Assertions
{
	public static class Assert
	{
		public static void IsTrue(bool condition, string message = null) { if (!condition) Debug.LogError("Assertion failed. " + message); }
		public static void IsNotNull(object value, string message = null) { IsTrue(value != null && !(value is Object && (Object)value == null), message); }
	}
}
