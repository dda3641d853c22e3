/*
 * Checks that an event queued on the game's event manager is not delivered at once but on the
 * following host frame, where a text fader reacts by starting its fade.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class EventBusTests
	{
		[Fact]
		public void QueuedEventReachesAListenerOfTheGameOnTheNextFrame()
		{
			GameHost host = TestHost.Start(0);
			GameObject go = Host.Scenes.Make("Text");
			Object.DontDestroyOnLoad(go);
			go.AddComponent<UnityEngine.UI.Text>();
			TextFader fader = go.AddComponent<TextFader>();
			host.Frames(1);
			EventManager.Instance.QueueEvent(new KillSceneStartEvent());
			Assert.False(TestHost.Field<bool>(fader, "isFading"));
			host.Frames(1);
			Assert.True(TestHost.Field<bool>(fader, "isFading"));
		}
	}
}
