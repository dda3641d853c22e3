using System.Collections.Generic;
using Host;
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
			// Leaving scene 2 sends types 3 then 2, and entering scene 28 sends 0 then 1. Events
			// for any other ids are filtered out.
			Assert.Equal(new[] { "3,2", "2,2", "0,28", "1,28" }, seen.FindAll(s => s.EndsWith(",2") || s.EndsWith(",28")).ToArray());
		}
	}
}
