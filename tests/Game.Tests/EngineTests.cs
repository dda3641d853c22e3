/*
 * Sets up a hint component by hand on an object kept across scene loads. It checks that the hint
 * stays hidden until its delay passes on the host's simulated clock, then shows its red sprite and
 * fades to full transparency.
 */
using Host;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class EngineTests
	{
		[Fact]
		public void HintShowsAfterItsDelayAndFadesOutOnSimulatedTime()
		{
			GameHost host = TestHost.Start(0);
			GameObject go = Host.Scenes.Make("Hint");
			Object.DontDestroyOnLoad(go);
			SpriteRenderer sprite = go.AddComponent<SpriteRenderer>();
			ShowHint hint = go.AddComponent<ShowHint>();
			hint.redHint = new Sprite("hint_red");
			hint.DoShowHint(1f);
			// 0.9 s is still under the 1 s delay, while the next 0.6 s brings the total to 1.5 s,
			// past it.
			host.Wait(0.9f);
			Assert.False(TestHost.Field<bool>(hint, "isHinting"));
			host.Wait(0.6f);
			Assert.True(TestHost.Field<bool>(hint, "isHinting"));
			Assert.Equal("hint_red", sprite.sprite.name);
			Assert.True(sprite.color.a > 0.5f);
			host.Wait(0.6f);
			Assert.False(TestHost.Field<bool>(hint, "isHinting"));
			Assert.Equal(0f, sprite.color.a);
		}
	}
}
