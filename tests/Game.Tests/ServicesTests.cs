/*
 * Drives the game host through a scene change and a music handover, then checks the order of the
 * scene events and which music source is still playing.
 */
using System.Collections.Generic;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;

namespace Game.Tests
{
	[Collection("Engine")]
	public class ServicesTests
	{
		[Fact]
		public void ChangeSceneEventLeavesTheSceneThenStartsTheNewOne()
		{
			GameHost host = TestHost.Start(0);
			host.Wait(3);
			Assert.Equal(2, SceneManager.GetActiveScene().buildIndex);
			List<string> seen = new List<string>();
			EventManager.Instance.AddListener<SceneEvent>(e => seen.Add(e.type + "," + e.id));
			EventManager.Instance.QueueEvent(new ChangeSceneEvent(28));
			host.Wait(3);
			Assert.Equal(28, SceneManager.GetActiveScene().buildIndex);
			// Only events for scenes 2 and 28 are kept, each written as type then id, so both
			// events for the scene being left must come before both events for the new one.
			Assert.Equal(new[] { "3,2", "2,2", "0,28", "1,28" }, seen.FindAll(s => s.EndsWith(",2") || s.EndsWith(",28")).ToArray());
		}

		[Theory]
		[InlineData(MusicTransitionTypes.FADE_IN_FADE_OUT)]
		[InlineData(MusicTransitionTypes.IMMEDIATE_CHANGE)]
		public void MusicStartedWhileTheLastFadesOutPlaysOnAfterTheFade(int transition)
		{
			GameHost host = TestHost.Start(2);
			GeneralAudioHolder.instance.PlayMusic("music_chapter1", -1, true, MusicTransitionTypes.IMMEDIATE_CHANGE, 0f);
			host.Wait(1);
			GeneralAudioHolder.instance.StopMusicWithTransition(MusicTransitionTypes.FADE_IN_FADE_OUT, 1f);
			// Started while the stop's one-second fade is still running; three seconds later
			// exactly one source in the manager's private music array must play chapter 2 at a
			// volume above zero, whichever transition the theory passes.
			GeneralAudioHolder.instance.PlayMusic("music_chapter2", -1, true, transition, 0.5f);
			host.Wait(3);
			AudioSource[] music = TestHost.Field<AudioSource[]>(Object.FindObjectOfType<AudioManager>(), "mMusicArray");
			Assert.Single(music, s => s.isPlaying && s.volume > 0 && s.clip.name.EndsWith("music_chapter2"));
		}
	}
}
