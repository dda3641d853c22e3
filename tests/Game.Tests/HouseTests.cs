using System.Collections;
using Host;
using UnityEngine;
using UnityEngine.SceneManagement;
using Xunit;
using Xunit.Abstractions;

namespace Game.Tests
{
	[Collection("Engine")]
	public class HouseTests
	{
		readonly ITestOutputHelper output;
		public HouseTests(ITestOutputHelper output) { this.output = output; }

		[Fact]
		public void RoomSceneWalksToTheKitchenAndEnds()
		{
			GameHost host = TestHost.Start(6);
			host.Wait(1);
			IEnumerator command = FlowController.instance.PlayScriptedRoomScene("1");
			FlowController.instance.StartCoroutine(command);
			for (int i = 0; i < 60; i++)
			{
				host.Wait(1);
				GameObject c = GameObject.FindGameObjectWithTag("Player");
				output.WriteLine(i + " scene " + SceneManager.GetActiveScene().buildIndex + " " + (c == null ? "-" : c.transform.position + " " + c.GetComponent<SpriteRenderer>().sprite.name) + " exc " + Engine.exceptionCount + " playback " + TestHost.Field<bool>(FlowController.instance, "playbackScene"));
			}
		}

		[Fact]
		public void InterludeRunsOut()
		{
			GameHost host = TestHost.Start(6);
			host.Wait(1);
			FlowController.instance.variableStorage.SetValue("$currentTrustLevelHistory", new Yarn.Value("0"));
			FlowController.instance.StartCoroutine(FlowController.instance.PlayInterludeScene("1", "0", "0", "30"));
			for (int i = 0; i < 40; i++)
			{
				host.Wait(1);
				GameObject c = GameObject.FindGameObjectWithTag("Player");
				WarningExit w = WarningExit.instance;
				output.WriteLine(i + " scene " + SceneManager.GetActiveScene().buildIndex + " " + (c == null ? "-" : c.transform.position + " " + c.GetComponent<SpriteRenderer>().sprite.name) + " exc " + Engine.exceptionCount + " playback " + TestHost.Field<bool>(FlowController.instance, "playbackScene") + " " + (w == null ? "" : w.timeIntervalText.text));
				if (i == 12) output.WriteLine(host.Screen());
			}
		}

		[Fact]
		public void KillScene()
		{
			GameHost host = TestHost.Start(6);
			host.Wait(1);
			FlowController.instance.StartCoroutine(FlowController.instance.PlayScriptedKillScene("1"));
			for (int i = 0; i < 15; i++)
			{
				host.Wait(1);
				output.WriteLine("em active " + EventManager.Instance.isActiveAndEnabled + " " + (EventManager.Instance == null) + " n " + Object.FindObjectsOfType<EventManager>().Length + " fade " + (FadeController.instance == null ? "null" : FadeController.instance.isLoading + " " + FadeController.instance.GetInstanceID()) + " em " + EventManager.Instance.GetInstanceID() + " q " + TestHost.Field<System.Collections.Generic.Queue<GameStandardEvent>>(EventManager.Instance, "queue").Count);
				GameObject c = GameObject.FindGameObjectWithTag("Player");
				output.WriteLine(i + " scene " + SceneManager.GetActiveScene().buildIndex + " " + (c == null ? "-" : c.transform.position + " " + c.GetComponent<SpriteRenderer>().sprite.name) + " exc " + Engine.exceptionCount);
			}
		}
	}
}
