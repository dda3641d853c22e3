// ReSharper disable InconsistentNaming
namespace InControl
{
	/// <summary>
	/// Represents the type of transport an input device uses to communicate with host devices.
	/// </summary>
	public enum NativeDeviceTransportType : ushort {
		/// <summary>
		/// The transport type is unknown
		/// </summary>
		Unknown = 0,

		/// <summary>
		/// The transport protocol is wired (USB, MIDI, etc)
		/// </summary>
		USB = 1,

		/// <summary>
		/// The transport protocol is bluetooth (BLE, Bluetooth 3.0, etc)
		/// </summary>
		Bluetooth = 2
	};
}
