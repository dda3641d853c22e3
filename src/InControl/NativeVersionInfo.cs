namespace InControl
{
	/// <summary>
	/// Simple plugin version struct. This closely mirrors (but isn't quite the same as) semver (http://semver.org/).
	/// </summary>
	public struct NativeVersionInfo {
		/// <summary>
		/// Versions compare by major, then minor, then patch, then build, all as unsigned ints.
		/// </summary>
		public uint major;
		public uint minor;
		public uint patch;
		public uint build;
	};
}
