/*
 * Drives the game end to end as a user would: each test calls Program.Start, which reloads the
 * menu, then feeds input lines through Program.Step and checks the returned status text or the
 * objects reached through Engine.objects, Program.bike and Program.manager. The object list,
 * Input, Screen and PlayerPrefs are all static, so the tests share state. For that reason parallel
 * runs are turned off, and tests that change Screen or depend on the best score reset it
 * themselves. Play and RideIntoCars1 give the common starting points: a fresh level "1", and a
 * ride up to the crash panel.
 */
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Each test drives the start the way a user does, through Program.Start and input lines.
public class GameTests {
	static MotoController Bike => Program.bike;

	static GameObject Find (string name) => Engine.objects.Find(o => o.name == name);

	// Opens level "1" from the menu with key k, then runs the lines.
	static string Play (params string[] lines) {
		Program.Start();
		var text = Program.Step("1 k");
		foreach (var line in lines) text = Program.Step(line);
		return text;
	}

	static string RideIntoCars1 () {
		var text = Play("800");
		// Steps one frame at a time, at most 200 times, and stops as soon as the crash panel is
		// shown.
		for (int i = 0; i < 200 && !Bike.crashedObj.active; i++) text = Program.Step("1");
		return text;
	}

	[Fact]
	public void MenuPlaysOnKeyOrTouchAndQuits () {
		foreach (var input in new[] { "1 k", "1 640,400" }) {
			Program.Start();
			var loading = Find("loading");
			// A touch away from both buttons leaves the menu in place and the loading panel
			// hidden.
			Assert.EndsWith("scene menu", Program.Step("1 100,100"));
			Assert.False(loading.active);
			Assert.Contains("scene 1 ", Program.Step(input));
			Assert.True(loading.active);
		}
		Program.Start();
		// (640, 250) is the quit button's centre, so the line returns "quit" instead of a status
		// line.
		Assert.Equal("quit", Program.Step("1 640,250"));
	}

	[Fact]
	public void RideSpeedsUpFollowedByCameraWithEngineSound () {
		Assert.Contains("sound engine start", Play("60"));
		var speed = Bike.speed;
		Assert.Contains("sound engine turn", Program.Step("120"));
		var z = Bike.transform.position.z;
		Assert.True(Bike.speed > speed && Bike.speed < Bike.maxSpeed && z > 50);
		// The camera trails the bike by at most 1 along z.
		Assert.InRange(Bike.mainCamera.transform.position.z, z - 1, z);
	}

	[Theory]
	[InlineData("10 a", "x -0.83 ", "turn 1 ")]
	[InlineData("10 300,300", "x -0.83 ", "turn 1 ")]
	[InlineData("10 d", "x 0.83 ", "turn -1 ")]
	[InlineData("10 1000,300", "x 0.83 ", "turn -1 ")]
	[InlineData("10 640,300", "x 0.00 ", "turn 0 ")]
	public void Steers (string input, string x, string turn) {
		var text = Play(input);
		Assert.Contains(x, text);
		Assert.Contains(turn, text);
	}

	[Fact]
	public void NitroWidensViewShowsFlameAndSpeedsUp () {
		Play("60");
		var plain = Bike.speed;
		Program.Step("1 l");
		Assert.Contains("nitro True", Program.Step("60 1200,80"));
		Assert.True(Bike.speed > plain && Bike.mainCamera.fieldOfView > 60);
		Assert.Contains("nitro False", Program.Step("1 1200,80,Ended"));
	}

	[Fact]
	public void CoinsAddFifteenBeyondDistanceAndBestIsKept () {
		// PlayerPrefs are static and may hold a best score from an earlier test or from
		// PlayerPrefs.txt, so the best is reset first.
		PlayerPrefs.SetInt("bestscore", 0);
		Play("24 a", "276");
		// Both runs last 301 frames (1 + 24 + 276 and 1 + 200 + 100). The first steers away from
		// the coins at x 0, so the second run's distance is that one plus 5 coins × 15 = 75.
		var missed = int.Parse(Program.manager.myLabel.text.Split(' ')[0]);
		Play("200");
		var coins = Engine.objects.Where(o => o.name == "coin").ToArray();
		Assert.False(coins[0].renderer.enabled);
		Program.Step("100");
		Assert.True(coins[0].renderer.enabled);
		Assert.False(coins[4].renderer.enabled);
		Assert.Equal(missed + 75 + " m", Program.manager.myLabel.text);
		Program.Step("1 l");
		Assert.Contains("best " + PlayerPrefs.GetInt("bestscore") + " m", Program.Step("1"));
		Assert.True(PlayerPrefs.GetInt("bestscore") >= missed + 75);
	}

	[Fact]
	public void CrashShowsPanelFreezesAndStopsTraffic () {
		Assert.Contains("sound crash", RideIntoCars1());
		Assert.True(Program.manager.newscore.gameObject.activeInHierarchy);
		Assert.False(Bike.left.active || Bike.right.active || Bike.nitroq.active);
		var distance = Program.Step("1").Split(" distance ")[1].Split(" best")[0];
		var text = Program.Step("70 a");
		Assert.Contains("x 0.00 ", text);
		Assert.Contains("distance " + distance + " best", text);
		Assert.Contains("sound none", text);
		Assert.Equal(0, Bike.cars1.GetComponent<car_script>().speed + Bike.cars2.GetComponent<car_script>().speed);
	}

	[Fact]
	public void RestartExitAndKeyReload () {
		Play("100");
		// Touching the restart button's spot does nothing while the crash panel is hidden, so the
		// ride goes on.
		Assert.Contains("scene 1 ", Program.Step("1 540,300"));
		Assert.True(Bike.transform.position.z > 10);
		Assert.Contains("z 0.00 ", Program.Step("1 l"));
		RideIntoCars1();
		Program.Step("1 540,300");
		Assert.False(Bike.crashedObj.active || Bike.transform.position.z > 0);
		RideIntoCars1();
		Assert.EndsWith("scene menu", Program.Step("1 740,300"));
	}

	[Fact]
	public void CarsTriggerAndMoverJumpAhead () {
		Play("24 d", "300");
		var road = Find("road");
		Assert.True(Bike.cars1.transform.position.z > 450);
		Assert.Contains("crash False", Program.Step("1100"));
		Assert.Equal(9867, road.transform.position.z);
	}

	[Fact]
	public void OvertakenTrafficCarIsReplacedAhead () {
		Play();
		var traffic = Find("traffic");
		Program.Step("240");
		Assert.DoesNotContain(traffic, Engine.objects);
		var copy = Engine.objects.Single(o => o.name.EndsWith("(Clone)"));
		Assert.Matches(@"^car[0-3]\(Clone\)$", copy.name);
		// The copy lands 40 ahead of the overtaken car, compared to 3 decimal places.
		Assert.Equal(traffic.transform.position.z + 40, copy.transform.position.z, 3);
	}

	[Fact]
	public void TouchHalvesFollowTheScreenSize () {
		Play();
		Screen.width = 1920;
		Screen.height = 1080;
		// Screen is static, so the size is restored even when an assertion fails, which keeps
		// later tests at 1280 × 720.
		try {
			Program.Step("1");
			Assert.Equal(960, Bike.right.transform.position.x);
			Assert.Contains("turn -1 ", Program.Step("1 1500,900"));
		} finally {
			Screen.width = 1280;
			Screen.height = 720;
		}
	}
}
