// Stand-ins for outside libraries that the game names only in using lines and never uses (none of their classes is the
// game's own code): empty namespaces, so that the using lines compile.
namespace UnityStandardAssets.CrossPlatformInput { }
namespace Gamelogic.Extensions
{
	// Named only as GenericLeaderboard's parameter type, no member used (the game's own enum is the global Leaderboard).
	public enum Leaderboard { }
}
namespace AlteNia { }
namespace GlobalSpace { }
namespace Persistence { }
namespace FlawLess { }
namespace CustomAudioTest { }
namespace HightechPrototypeCore { }
namespace CutscenePlayback { }
namespace UA2.Event { }
