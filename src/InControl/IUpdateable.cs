/*
 * Contract for objects advanced on each update with a tick count and elapsed time.
 */
namespace InControl
{
	public interface IUpdateable
	{
		void Update( ulong updateTick, float deltaTime );
	}
}
