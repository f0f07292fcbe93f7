/*
 * Drives the game's level in-process with one xUnit fact per game job and checks the resulting
 * scene objects, statics, GUI text and console output. The constructor deletes the saved
 * preferences file and calls Restart, which resets the static flags and scores on DrawLine and
 * PlayerScript before Example.Start(0) loads the level. Without that reset, one test's state would
 * leak into the next. Helpers turn names into input: Tap projects a scene object to screen pixels,
 * Press reads a drawn button's rectangle, and Put moves the runner and steps one frame. Output
 * captures Console text so ad, link and quit calls can be checked by what they print. Because
 * these statics are shared, parallel test runs are turned off for the assembly.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using ChartboostSDK;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// One test for each job of the game, then the rules they rest on. Each starts the level as the
/// start does, on a new program's statics and no saved preferences, and types through the start.
/// </summary>
public class JobTests
{
	/// <summary>
	/// xUnit builds a fresh instance for every fact, so this runs before each one; deleting
	/// PlayerPrefs.txt first makes best score and crew start at zero rather than at the previous
	/// test's saved values.
	/// </summary>
	public JobTests ()
	{
		File.Delete("PlayerPrefs.txt");
		Restart();
	}

	/// <summary>
	/// Statics outlive a level load in this process, so each flag and score is set back to a
	/// first-launch value here. Music is the one flag that starts true.
	/// BestAndCrewAreSavedForTheNextStart also calls this mid-test to mimic a new launch while
	/// keeping the preferences file.
	/// </summary>
	static void Restart ()
	{
		DrawLine.Open = DrawLine.IsPaused = DrawLine.InstBool = DrawLine.OptionBool = DrawLine.ExitBool = false;
		DrawLine.MusicT = true;
		DrawLine.Instint = DrawLine.PowerType = 0;
		PlayerScript.HighScore = PlayerScript.Fscore = PlayerScript.CrewInt = PlayerScript.CB = 0;
		PlayerScript.Score = 0;
		Example.Start(0);
	}

	/// <summary>
	/// Find uses First, so a missing name fails the test at the lookup; Count returns 0 instead and
	/// is used where absence is the expected result.
	/// </summary>
	static GameObject Find (string name) { return Engine.objects.First(o => o.name == name); }
	static int Count (string name) { return Engine.objects.Count(o => o.name == name); }
	static GameObject Player { get { return Find("Player"); } }
	static PlayerScript Run { get { return Player.GetComponent<PlayerScript>(); } }
	static string Text (string name) { return Find(name).GetComponent<GUIText>().text; }
	static string Art (string name) { return Find(name).renderer.material.name; }

	/// <summary>
	/// The invariant culture keeps a decimal point in coordinates such as 352.5 whatever the
	/// machine's locale.
	/// </summary>
	static void Click (float x, float y) { Example.Do(string.Format(CultureInfo.InvariantCulture, "click {0} {1}", x, y)); }

	static void Tap (string name)
	{
		// Projecting through the main camera means a tap follows the object wherever the camera or
		// layout puts it.
		Vector3 p = Camera.main.WorldToScreenPoint(Find(name).transform.position);
		Click(p.x, p.y);
	}

	/// <summary>
	/// Clicks the middle of a GUI button that the last frame drew.
	/// </summary>
	static void Press (string label)
	{
		// Takes the first drawn record beginning with "button " and the label, and pulls out every
		// run of digits. The first two numbers are averaged for x and the next two for y, so 100,
		// 300, 40, 80 clicks at (200, 60). Integer division drops any half pixel.
		int[] r = Regex.Matches(GUI.drawn.First(d => d.StartsWith("button " + label)), @"\d+").Select(m => int.Parse(m.Value)).ToArray();
		Click((r[0] + r[1]) / 2, (r[2] + r[3]) / 2);
	}

	static void Put (GameObject at, float dx = 0, float dy = 0)
	{
		// Zeroing velocity means the next frame's trigger or hit comes from the position alone.
		// Calling Put with dx = -3 and then with no offset makes the runner enter the object
		// afresh.
		Player.transform.position = at.transform.position + new Vector3(dx, dy, 0);
		Player.rigidbody.velocity = new Vector3(0, 0, 0);
		Engine.Frame();
	}

	/// <summary>
	/// Drops the runner 0.9 above the centre of the lowest object tagged Boundry (the tag as
	/// spelled in the scene), which FifthDeathShowsACachedInterstitial treats as a death.
	/// </summary>
	static void Crash () { Put(Engine.objects.Where(o => o.tag == "Boundry").OrderBy(o => o.transform.position.y).First(), 0, 0.9f); }

	static string Output (Action act)
	{
		TextWriter before = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		// Restoring in finally means a failing act never leaves later tests writing into this
		// StringWriter.
		try { act(); } finally { Console.SetOut(before); }
		return output.ToString();
	}

	[Fact]
	public void MenuAtStart ()
	{
		Example.Do("wait 1");
		Assert.True(Find("MenuMusic").activeSelf);
		Assert.False(Find("GameMusic").activeSelf);
		Assert.Equal("Best 0", Text("HScoreGO"));
		Assert.Equal("Crew 0", Text("CrewGO"));
		Assert.False(Find("Menu").GetComponent<Animator>().GetBool("Open"));
		// Before Play the runner stays at its start x of -6.
		Assert.Equal(-6, Player.transform.position.x);
	}

	[Fact]
	public void PlayStartsARun ()
	{
		Tap("Play");
		Assert.True(Find("GameMusic").activeSelf && Find("ScoreGO").activeSelf && !Find("MenuMusic").activeSelf);
		Assert.True(Find("Menu").GetComponent<Animator>().GetBool("Open"));
		// The run starts after a delay: at 2.4 s movement is still off and one help overlay shows;
		// by 3.0 s movement is on and the overlay is gone.
		Example.Do("wait 2.4");
		Assert.False(PlayerScript.Move);
		Assert.Equal(1, Count("HelpUI"));
		Example.Do("wait 0.6");
		Assert.True(PlayerScript.Move);
		Assert.Equal(0, Count("HelpUI"));
		float x = Player.transform.position.x;
		Assert.True(x > -6);
		// Score follows distance from the start at -6: at x = 4 it must read 9 to 11.
		Assert.InRange(int.Parse(Text("ScoreGO")), x + 5, x + 7);
	}

	[Fact]
	public void HoldingOverTheSurfaceDrawsDots ()
	{
		// The first hold, at 352, 288, is a control that must draw nothing; only the second, at
		// 900, 300, makes a dot centred on that pixel.
		Example.Do("hold 352 288 0.2");
		Assert.Equal(0, Count("Dot(Clone)"));
		Example.Do("hold 900 300 0.5");
		GameObject[] paints = Engine.objects.Where(o => o.name == "Paint").ToArray();
		Assert.Equal(30, paints.Length);
		Vector3 at = Camera.main.WorldToScreenPoint(Find("Dot(Clone)").transform.position);
		Assert.Equal(900, at.x, 0.01);
		Assert.Equal(300, at.y, 0.01);
		// Of the dot's 30 Paint parts, 17 to 25 use one of six numbered materials and at least one
		// keeps plain Dot with z above 0.5; the bounds are ranges rather than exact counts.
		Assert.InRange(paints.Count(p => Regex.IsMatch(p.renderer.material.name, "^Dot[1-6]$")), 17, 25);
		Assert.Contains(paints, p => p.renderer.material.name == "Dot" && p.transform.position.z > 0.5f);
	}

	[Fact]
	public void TrackGrowsAtItsTriggers ()
	{
		Assert.Single(Engine.objects, o => o.name.StartsWith("Segment"));
		GameObject trigger = Find("Regen2");
		// Passes through Regen2 40 times with no power and 40 times with power 2. Each pass spawns
		// at most one Coll item, 45 units ahead of the runner. Items 1 to 3 must show up with
		// power 0 and never with power 2.
		for (int power = 0; power <= 2; power += 2) {
			DrawLine.PowerType = power;
			int[] seen = new int[7];
			for (int i = 0; i < 40; i++) {
				Put(trigger, -3);
				int before = Engine.objects.Count(o => o.name.StartsWith("Coll"));
				Put(trigger);
				// Skip(before) takes only this pass's spawns, so it relies on new objects being
				// appended to the list. name[4] is the digit after "Coll".
				GameObject[] items = Engine.objects.Where(o => o.name.StartsWith("Coll")).Skip(before).ToArray();
				Assert.True(items.Length <= 1);
				foreach (GameObject item in items) {
					seen[item.name[4] - '0']++;
					Assert.Equal(Player.transform.position.x + 45, item.transform.position.x, 0.01);
				}
			}
			Assert.True(seen.Sum() > 0);
			Assert.Equal(power == 0, seen[1] + seen[2] + seen[3] > 0);
		}
		// Touching Regen adds exactly one Segment, placed at x 27.77.
		Put(Find("Regen"));
		GameObject[] pieces = Engine.objects.Where(o => o.name.StartsWith("Segment")).ToArray();
		Assert.Equal(2, pieces.Length);
		Assert.Equal(27.77f, pieces[1].transform.position.x, 0.01);
	}

	[Fact]
	public void MissilesFlyAtTheRunnerFromAhead ()
	{
		// From x 160 the first missile appears between 9.9 and 10.1 s, 49 to 50 units ahead, at a
		// whole-number height from -3 to 3, and EXGO shows at that same height.
		Player.transform.position = new Vector3(160, 0, 0);
		Example.Do("wait 9.9");
		Assert.Equal(0, Count("Missile(Clone)"));
		Example.Do("wait 0.2");
		GameObject missile = Find("Missile(Clone)");
		float x = missile.transform.position.x, y = missile.transform.position.y;
		Assert.InRange(x, 209, 210);
		Assert.True(y == (int)y && y >= -3 && y <= 3);
		Assert.True(Find("EXGO").activeSelf);
		Assert.Equal(y, Find("EXGO").transform.position.y);
		Example.Do("wait 2");
		Assert.False(Find("EXGO").activeSelf);
		// Over 2 s the missile closes 6 units, 3 per second; space then adds a second missile and
		// shows EXGO again.
		Assert.Equal(x - 6, missile.transform.position.x, 0.01);
		Example.Do("key space");
		Assert.Equal(2, Count("Missile(Clone)"));
		Assert.True(Find("EXGO").activeSelf);
	}

	[Fact]
	public void MissilesKeepToTheirBands ()
	{
		// At x 199.5 no missile comes in 10.5 s, while at 360 two come within 4.1 s, so spawning
		// depends on the runner's x band.
		Player.transform.position = new Vector3(199.5f, 0, 0);
		Example.Do("wait 10.5");
		Assert.Equal(0, Count("Missile(Clone)"));
		Player.transform.position = new Vector3(360, 0, 0);
		Example.Do("wait 4.1");
		Assert.Equal(2, Count("Missile(Clone)"));
	}

	[Fact]
	public void CollectablesGiveAPowerForPowerTime ()
	{
		Tap("Play");
		Run.Force = 0;
		UnityEngine.Object.Instantiate(Run.Coll1, Player.transform.position, Quaternion.identity);
		Engine.Frame();
		// Power is numbered by pickup, and Action reads power + 1 while a power is on: 2 here, 3
		// for power 2, 4 for power 3, and 0 once it ends.
		Assert.Equal(1, DrawLine.PowerType);
		Assert.Equal(0, Count("Coll1(Clone)"));
		Assert.Equal(2, Run.Player.GetInteger("Action"));
		Assert.True(Find("Obstacle").collider.isTrigger);
		// The Timerr warning appears between 2.9 and 3.1 s, and the power ends by 5.1 s.
		Example.Do("wait 2.9");
		Assert.False(Find("Timerr").activeSelf);
		Example.Do("wait 0.2");
		Assert.True(Find("Timerr").activeSelf);
		Example.Do("wait 2");
		Assert.Equal(0, DrawLine.PowerType);
		Assert.False(Find("Timerr").activeSelf);
		Assert.Equal(0, Run.Player.GetInteger("Action"));
	}

	[Fact]
	public void PowersDoNotStackAndLastLongerWithCrew ()
	{
		DrawLine.Open = true;
		DrawLine.PowerType = 2;
		// A pickup taken while power 2 is active stays in the scene and does not replace that
		// power.
		UnityEngine.Object.Instantiate(Run.Coll1, Player.transform.position, Quaternion.identity);
		Example.Do("wait 0.1");
		Assert.Equal(2, DrawLine.PowerType);
		Assert.Equal(1, Count("Coll1(Clone)"));
		Assert.Equal(3, Run.Player.GetInteger("Action"));
		DrawLine.PowerType = 3;
		Engine.Frame();
		Assert.Equal(4, Run.Player.GetInteger("Action"));
		// Each pair gives a crew count and its expected PowerTime: 14 still gives 5, 15 gives 6,
		// then 43 gives 7, 50 gives 8, 60 gives 9 and 75 gives 10.
		foreach (int[] band in new[] { new[] { 14, 5 }, new[] { 15, 6 }, new[] { 43, 7 }, new[] { 50, 8 }, new[] { 60, 9 }, new[] { 75, 10 } }) {
			PlayerScript.CrewInt = band[0];
			Engine.Frame();
			Assert.Equal(band[1], Run.PowerTime);
		}
	}

	[Fact]
	public void ObstaclesGiveWayOnlyUnderPowersOneAndTwo ()
	{
		GameObject obstacle = Find("Obstacle");
		// Power 3 keeps the obstacle solid, power 2 makes it passable but leaves it, and power 1
		// destroys it with one explosion.
		DrawLine.PowerType = 3;
		Engine.Frame();
		Assert.False(obstacle.collider.isTrigger);
		DrawLine.PowerType = 2;
		Put(obstacle, -3);
		Put(obstacle);
		Assert.True(obstacle.collider.isTrigger);
		Assert.Contains(obstacle, Engine.objects);
		DrawLine.PowerType = 1;
		Put(obstacle, -3);
		Put(obstacle);
		Assert.DoesNotContain(obstacle, Engine.objects);
		Assert.Equal(1, Count("Explosion(Clone)"));
	}

	[Fact]
	public void CrashingEndsTheRunOncePerLoad ()
	{
		Tap("Play");
		// Left alone, the runner dies within 9 s: the run closes, Action becomes 1 and CB counts
		// one death.
		Example.Do("wait 9");
		Assert.False(DrawLine.Open || PlayerScript.Move);
		Assert.Equal(1, Run.Player.GetInteger("Action"));
		Assert.Equal(1, PlayerScript.CB);
		DrawLine.Open = true;
		DrawLine.PowerType = 3;
		GameObject obstacle = Find("Obstacle");
		// A second hit in the same load clears the power and destroys the obstacle but adds no
		// death; its explosion is gone after 1.1 s.
		Put(obstacle, -0.9f);
		Assert.False(DrawLine.Open);
		Assert.Equal(0, DrawLine.PowerType);
		Assert.Equal(1, PlayerScript.CB);
		Assert.DoesNotContain(obstacle, Engine.objects);
		Assert.Equal(1, Count("Explosion(Clone)"));
		Example.Do("wait 1.1");
		Assert.Equal(0, Count("Explosion(Clone)"));
	}

	[Fact]
	public void TouchingAPrisonerFreesCrew ()
	{
		UnityEngine.Object.Instantiate(Run.Coll4, Player.transform.position, Quaternion.identity);
		// The prisoner frees one crew member at once, adds 10 to the score by 1.9 s, and is
		// removed between 1.9 and 2.1 s.
		Engine.Frame();
		Assert.Equal(1, PlayerScript.CrewInt);
		Assert.True(Find("Coll4(Clone)").GetComponent<Animator>().GetBool("Free"));
		Example.Do("wait 1.9");
		Assert.Equal(10, PlayerScript.Fscore);
		Assert.Equal(10, PlayerScript.HighScore);
		Assert.Equal(1, Count("Coll4(Clone)"));
		Example.Do("wait 0.2");
		Assert.Equal(0, Count("Coll4(Clone)"));
	}

	[Fact]
	public void BestAndCrewAreSavedForTheNextStart ()
	{
		Tap("Play");
		Example.Do("wait 8");
		int best = PlayerScript.HighScore;
		Assert.True(best > 0 && best == PlayerScript.Fscore);
		PlayerScript.CrewInt = 3;
		// The frame runs after setting crew so Restart can read the value back.
		Engine.Frame();
		Restart();
		Assert.Equal("Best " + best, Text("HScoreGO"));
		Assert.Equal("Crew 3", Text("CrewGO"));
		Assert.Equal(64, Find("HScoreGO").GetComponent<GUIText>().fontSize);
		Assert.Equal(85, Find("ScoreGO").GetComponent<GUIText>().fontSize);
	}

	[Fact]
	public void FifthDeathShowsACachedInterstitial ()
	{
		// With CB at 4 this crash is the fifth: the interstitial shows, CB resets and another is
		// cached. If one was shown by hand first, the crash prints nothing but still resets CB and
		// caches.
		PlayerScript.CB = 4;
		Assert.Contains("Chartboost: interstitial shown", Output(Crash));
		Assert.Equal(0, PlayerScript.CB);
		Assert.True(CBExternal.hasInterstitial(CBLocation.Default));
		Restart();
		Chartboost.showInterstitial(CBLocation.Default);
		PlayerScript.CB = 4;
		Assert.DoesNotContain("shown", Output(Crash));
		Assert.Equal(0, PlayerScript.CB);
		Assert.True(CBExternal.hasInterstitial(CBLocation.Default));
	}

	[Fact]
	public void PauseStopsTimeUntilResume ()
	{
		Tap("Play");
		Tap("Pause");
		// A time scale of 0 makes the 3 s wait pass with no movement; after Resume, movement
		// returns within 2.6 s.
		Assert.Equal(0, Time.timeScale);
		Assert.Contains(GUI.drawn, d => d.StartsWith("PauseBG at"));
		Example.Do("wait 3");
		Assert.False(PlayerScript.Move);
		Press("ResumeBT");
		Assert.False(DrawLine.IsPaused);
		Assert.Equal(1, Time.timeScale);
		Example.Do("wait 2.6");
		Assert.True(PlayerScript.Move);
	}

	[Fact]
	public void PausedDrawsNoDotsAndMenuOrReplayLeaves ()
	{
		Tap("Play");
		Tap("Pause");
		// While paused a hold draws no dot. The menu button closes both the pause and the run, and
		// Replay from a new pause reloads the level, shown by a different Player object.
		Example.Do("hold 1100 450 0.2");
		Assert.Equal(0, Count("Dot(Clone)"));
		Press("MenuBT");
		Assert.False(DrawLine.IsPaused || DrawLine.Open);
		Assert.Equal(1, Time.timeScale);
		GameObject player = Player;
		Tap("Pause");
		Press("Replay");
		Assert.False(DrawLine.IsPaused);
		Assert.NotSame(player, Player);
	}

	[Fact]
	public void InstructionPagesTurnAndWrap ()
	{
		Tap("Inst");
		Assert.True(Find("InstGO").activeSelf);
		Assert.Equal("Inst1", Art("InstBG"));
		Tap("InstP");
		Assert.Equal("Inst2", Art("InstBG"));
		// Pages run 1 to 4 and wrap both ways: back twice from 2 reaches 4, and forward from 4
		// gives 1.
		Tap("InstM");
		Tap("InstM");
		Engine.Frame();
		Assert.Equal("Inst4", Art("InstBG"));
		Tap("InstP");
		Engine.Frame();
		Assert.Equal("Inst1", Art("InstBG"));
		Tap("Inst");
		Assert.False(Find("InstGO").activeSelf);
	}

	[Fact]
	public void OptionsTurnMusicOffAndOn ()
	{
		Tap("Options");
		Assert.True(Find("OptionsGO").activeSelf);
		Tap("MusicT");
		Assert.Equal("MusicOff", Art("MusicT"));
		// The toggle sets the menu music volume to 0 and then back to 0.8.
		Assert.Equal(0, Find("MenuMusic").audio.volume);
		Tap("MusicT");
		Assert.Equal("MusicOn", Art("MusicT"));
		Assert.Equal(0.8f, Find("MenuMusic").audio.volume);
		Tap("Options");
		Assert.False(Find("OptionsGO").activeSelf);
	}

	[Fact]
	public void ExitAsksThenQuits ()
	{
		Tap("Exit");
		Assert.True(Find("ExitGO").activeSelf);
		// Exit toggles its prompt; confirming prints Quit and sets the engine's quit flag.
		Tap("Exit");
		Assert.False(Find("ExitGO").activeSelf);
		Tap("Exit");
		Assert.Contains("Quit", Output(() => Tap("ExitY")));
		Assert.True(Engine.quit);
	}

	[Fact]
	public void ExitPromptOnlyClosesOnPlayInstAndOptions ()
	{
		// Pressing Play, Inst or Options with the exit prompt open only closes the prompt and
		// opens nothing.
		foreach (string button in new[] { "Play", "Inst", "Options" }) {
			Tap("Exit");
			Tap(button);
			Assert.False(DrawLine.ExitBool || DrawLine.Open || DrawLine.InstBool || DrawLine.OptionBool);
		}
	}

	[Fact]
	public void MoreGamesShowsACachedPageElseCachesOne ()
	{
		Assert.Contains("more apps page shown", Output(() => Tap("MoreGames")));
		// With the page already shown, a second tap prints no shown line but leaves a page cached.
		Assert.DoesNotContain("shown", Output(() => Tap("MoreGames")));
		Assert.True(CBExternal.hasMoreApps(CBLocation.Default));
	}

	[Fact]
	public void ShareOpensTheSocialPages ()
	{
		string opened = Output(() => { Tap("ShareF"); Tap("ShareG"); Tap("ShareT"); });
		Assert.Contains("Open https://www.facebook.com/", opened);
		Assert.Contains("Open https://plus.google.com/", opened);
		Assert.Contains("Open https://twitter.com/", opened);
	}

	[Fact]
	public void ButtonsRunTheirMethod ()
	{
		Find("Play").GetComponent<Button>().methodName = "ShowLog";
		Assert.Contains("Hey it works", Output(() => Tap("Play")));
		// An empty method name prints a message instead of invoking anything.
		Find("Play").GetComponent<Button>().methodName = "";
		Assert.Contains("Please assign methodname to button!", Output(() => Tap("Play")));
	}

	[Fact]
	public void KeptObjectSurvivesTheReload ()
	{
		GameObject keeper = Find("Keeper"), player = Player;
		Tap("Play");
		// Keeper survives the reload that Play triggers without being duplicated, while the old
		// Player is gone.
		Assert.Contains(keeper, Engine.objects);
		Assert.Equal(1, Count("Keeper"));
		Assert.DoesNotContain(player, Engine.objects);
	}

	[Fact]
	public void AdTestScreenShowsEachNetwork ()
	{
		// Level 1 is a screen with one button per ad network, and each press prints its own shown
		// line.
		Example.Start(1);
		string shown = Output(() => { Press("Chartboost"); Press("Heyzap"); Press("Adcolony"); Press("Tapdaq"); });
		Assert.Contains("Chartboost: interstitial shown", shown);
		Assert.Contains("Heyzap: interstitial shown", shown);
		Assert.Contains("AdColony: video shown in zone YOUR_ADCOLONY_ZONE_ID_1", shown);
		Assert.Contains("Tapdaq", shown);
	}

	[Fact]
	public void VideoZonePairsIdAndType ()
	{
		ADCVideoZone zone = new ADCVideoZone("zone", ADCVideoZoneType.None);
		Assert.Equal("zone", zone.zoneId);
	}
}
