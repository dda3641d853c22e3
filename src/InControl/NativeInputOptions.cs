namespace InControl
{
	/// <summary>
	/// Represents a bunch of options we want InControl to respect in native code
	/// </summary>
	public struct NativeInputOptions {
		/// <summary>
		/// These fields go to native code, so their order and types form the layout that side
		/// reads.
		/// </summary>
		public ushort updateRate;
		public bool enableXInput;
		public bool preventSleep;
	};
}
