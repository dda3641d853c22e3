/*
 * Listener contract pairing Reset with Listen, which returns a binding source from the given
 * options and device.
 */
namespace InControl
{
	public interface BindingSourceListener
	{
		void Reset();

		BindingSource Listen( BindingListenOptions listenOptions, InputDevice device );
	}
}
