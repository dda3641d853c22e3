// ReSharper disable InconsistentNaming
namespace InControl
{
	/// <summary>
	/// Controller families grouped by maker; Unknown comes first, so an unset value is zero and
	/// reads as Unknown.
	/// </summary>
	public enum InputDeviceStyle
	{
		Unknown,

		Xbox360,
		XboxOne,

		PlayStation2,
		PlayStation3,
		PlayStation4,
		PlayStationVita,
		PlayStationMove,

		Ouya,
		Steam,
		AppleMFi,
		AmazonFireTV,
		NVIDIAShield,

		NintendoNES,
		NintendoSNES,
		Nintendo64,
		NintendoGameCube,
		NintendoWii,
		NintendoWiiU,
		NintendoSwitch,

		Vive,
		Oculus
	}
}
