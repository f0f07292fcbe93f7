// The start: does the engine's part for the scripts in src/. It builds the levels that they expect
// through the engine stand-in, runs frames at 60 a second and takes typed input:
//   click X Y | hold X Y S | key space | wait S | show | quit
// X and Y are screen pixels from the bottom left; `dotnet run -- demo` opens the ad test screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Example
{
	static void Main (string[] args)
	{
		// Level 1 builds only the camera and the ad object; a run without a "demo" argument gets
		// level 0, the game scene.
		Start(args.Contains("demo") ? 1 : 0);
		string line;
		// Reading stops at end of input, at a line that trims to "quit", or once Application.Quit
		// has set Engine.quit; that check comes first, so no line is read after a quit.
		while (!Engine.quit && (line = Console.ReadLine()) != null && line.Trim() != "quit")
			Do(line);
	}

	public static void Start (int level)
	{
		// Reset must come first to clear objects, time and cached preferences; BuildLevel must be
		// set before Load, which calls it; the one Frame gives new scripts their Awake and Start
		// before any input.
		Engine.Reset();
		Engine.BuildLevel = Build;
		Engine.Load(level);
		Engine.Frame();
	}

	public static void Do (string line)
	{
		string[] w = line.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		// A blank line has no words and falls through to the usage text, as does any unknown
		// command.
		switch (w.Length == 0 ? "" : w[0]) {
		case "click":
		case "hold":
			Input.mousePosition = new Vector3(Number(w[1]), Number(w[2]), 0);
			Input.mouseHeld = true;
			// The button stays down for the whole hold, but GetMouseButtonDown is true only in its
			// first frame; "hold 100 200 0.5" gives 30 frames down, then one frame up.
			Frames(w[0] == "click" ? 1 : Seconds(w[3]));
			Input.mouseHeld = false;
			Frames(1);
			break;
		case "key":
			// The word after "key" is not read, so any key line presses space; Engine.Frame clears
			// the press at the end of this one frame.
			Input.keyDown = KeyCode.Space;
			Frames(1);
			break;
		case "wait":
			Frames(Seconds(w[1]));
			break;
		case "show":
			Show();
			break;
		default:
			Console.WriteLine("click X Y | hold X Y S | key space | wait S | show | quit");
			break;
		}
	}

	static float Number (string s) { return float.Parse(s, CultureInfo.InvariantCulture); }

	/// <summary>
	/// Frames at 60 a second, rounded: 0.5 gives 30, 0.01 gives 1 (0.6 rounded), 0.005 gives 0;
	/// FrameTime ignores Time.timeScale, so the count holds even while time is stopped.
	/// </summary>
	static int Seconds (string s) { return (int)Math.Round(Number(s) / Engine.FrameTime); }

	static void Frames (int count)
	{
		for (int i = 0; i < count && !Engine.quit; i++)
			Engine.Frame();
	}

	/// <summary>
	/// Prints what a player would see: objects in view with their art or text, the Animator
	/// parameters, the music volumes and what OnGUI drew.
	/// </summary>
	static void Show ()
	{
		Camera cam = Camera.main;
		foreach (GameObject o in Engine.objects.Where(o => o.activeInHierarchy)) {
			Vector3 p = cam.WorldToScreenPoint(o.transform.position);
			GUIText text = o.GetComponent<GUIText>();
			Animator anim = o.GetComponent<Animator>();
			// With the camera at z -10 and orthographicSize 5 there are 72 pixels per unit, so
			// Pause at camera-relative (8, 4.3) prints at 1216,670; off-screen art is skipped, but
			// animators and volumes print regardless.
			if ((o.renderer != null || text != null) && p.x >= 0 && p.y >= 0 && p.x <= Screen.width && p.y <= Screen.height)
				Console.WriteLine("{0} at {1:0},{2:0}: {3}", o.name, p.x, p.y, text != null ? text.text + " (size " + text.fontSize + ")" : o.renderer.material.name);
			if (anim != null)
				Console.WriteLine("{0} animator: {1}", o.name, string.Join(", ", anim.parameters.Select(kv => kv.Key + " " + kv.Value)));
			if (o.audio != null)
				Console.WriteLine("{0} volume {1}", o.name, o.audio.volume);
		}
		// GUI.drawn is cleared before each frame's OnGUI pass, so this lists only the last frame's
		// drawing.
		foreach (string drawn in GUI.drawn)
			Console.WriteLine("GUI " + drawn);
	}

	static void Build (int level)
	{
		GameObject cam = Make("Main Camera", null, 0, 0, -10, "MainCamera");
		cam.AddComponent<Camera>();
		if (level == 1) {
			Make("Ads", null, 0, 0, 0).AddComponent<MyDemo>();
			return;
		}
		// Children of the camera keep local offsets from it: a button at local z 8 sits at world z
		// -2, front face -2.5; Raycast takes the nearest front face, so InstM at 7.5 (front -3)
		// wins over a default button at the same spot.
		Transform view = cam.transform;
		DrawLine draw = cam.AddComponent<DrawLine>();
		// The editor's part: fields set by name to blank art.
		foreach (string name in "Dot1 Dot2 Dot3 Dot4 Dot5 Dot6 Inst1 Inst2 Inst3 Inst4 MusicOn MusicOff".Split())
			typeof(DrawLine).GetField(name).SetValue(draw, new Material(name));
		foreach (string name in "PauseBG ResumeBT MenuBT Replay".Split())
			typeof(DrawLine).GetField(name).SetValue(draw, new Texture(name));
		Box(Look(Make("BG", view, 0, 0, 12, "BG"), "BG"), 40, 20);
		Box(Make("Boundry", view, 0, 5.5f, 10, "Boundry"), 40, 1);
		Box(Make("Boundry", view, 0, -5.5f, 10, "Boundry"), 40, 1);
		Button("Play", view, 0, 2);
		Button("Inst", view, -3, -3);
		Button("Options", view, 0, -3);
		Button("Exit", view, 3, -3);
		Button("MoreGames", view, -7, -4.4f);
		Button("ShareF", view, 5, -4.4f);
		Button("ShareG", view, 6.5f, -4.4f);
		Button("ShareT", view, 8, -4.4f);
		Button("Pause", view, 8, 4.3f);
		draw.InstGO = Make("InstGO", view, 0, 0, 0);
		draw.InstBG = Look(Make("InstBG", draw.InstGO.transform, 0, 2, 7.6f), "Inst1");
		Button("InstM", draw.InstGO.transform, -4, 0.5f, 7.5f);
		Button("InstP", draw.InstGO.transform, 4, 0.5f, 7.5f);
		draw.OptionsGO = Make("OptionsGO", view, 0, 0, 0);
		draw.MusicGO = Button("MusicT", draw.OptionsGO.transform, 0, 0.5f, 7.5f);
		draw.ExitGO = Make("ExitGO", view, 0, 0, 0);
		Button("ExitY", draw.ExitGO.transform, 3, 0.5f, 7.5f);
		draw.ScoreGO = Make("ScoreGO", view, 0, 4.3f, 8);
		draw.ScoreGO.SetActive(false);
		draw.HScoreGO = Make("HScoreGO", view, -7, 4.3f, 8);
		draw.CrewGO = Make("CrewGO", view, -7, 3.6f, 8);
		draw.MenuMusic = Make("MenuMusic", view, 0, 0, 0);
		draw.GameMusic = Make("GameMusic", view, 0, 0, 0);
		foreach (GameObject music in new[] { draw.MenuMusic, draw.GameMusic }) {
			music.AddComponent<AudioSource>();
			music.AddComponent<Volume>();
		}
		draw.MenuAnim = Make("Menu", view, 0, 0, 0).AddComponent<Animator>();
		Make("EventListner", null, 0, 0, 0, Literals.TAG_EVENTLISTNER).AddComponent<EventListner>();
		Make("Keeper", null, 0, 0, 0).AddComponent<DoNotDestroy>();

		GameObject player = Box(Make("Player", null, -6, 0, 0, Literals.TAG_PLAYER), 1, 1);
		player.AddComponent<Rigidbody>();
		PlayerScript run = player.AddComponent<PlayerScript>();
		draw.Player = player;
		run.Force = 4;
		run.Player = player.AddComponent<Animator>();
		run.Hero = Look(Make("Hero", null, -6, 0.2f, -0.5f), "Hero");
		run.EXGO = Look(Make("EXGO", view, 8, 0, 8), "Warning");
		run.HelpUI = Look(Make("HelpUI", view, 0, -1.5f, 8), "Help");
		run.Timerr = Look(Make("Timerr", view, 0, 3.6f, 8), "Countdown");
		run.Timerr.SetActive(false);
		run.ScoreText = draw.ScoreGO.AddComponent<GUIText>();
		run.HighScoreText = draw.HScoreGO.AddComponent<GUIText>();
		run.CrewText = draw.CrewGO.AddComponent<GUIText>();
		Look(Box(Make("Platform", null, -4, -1, 0), 8, 1), "Platform");

		GameObject dot = Box(Make("Dot", null, 0, 0, 0, "Dot"), 0.3f, 0.3f);
		Make("Shadow", dot.transform, 0, 0, 0);
		Look(Make("Paint", dot.transform, 0, 0, 0), "Dot");
		Lasting(dot, 3);
		// Prefab takes the dot and its children out of Engine.objects, so they neither update nor
		// collide until Instantiate makes a copy.
		draw.Dot = Engine.Prefab(dot);
		// For i = 1..6 this fills Segment1–6 and Coll1–6 by name; the obstacle sits at y = i -
		// 3.5, from -2.5 to 2.5, and items 1-3 get Collection with Type i, 4-6 PrisonerScript.
		for (int i = 1; i <= 6; i++) {
			GameObject piece = Make("Segment" + i, null, 0, 0, 0);
			// Triggers, so a body passing through gets OnTriggerEnter instead of being pushed back
			// out.
			Box(Make("Regen", piece.transform, 0, 0, 0, "Regen"), 0.5f, 20).collider.isTrigger = true;
			Box(Make("Regen2", piece.transform, -7, 0, 0, "Regen2"), 0.5f, 20).collider.isTrigger = true;
			Obstacle(Make("Obstacle", piece.transform, 7, i - 3.5f, 0, "OBS"), 0);
			typeof(PlayerScript).GetField("Segment" + i).SetValue(run, Engine.Prefab(piece));

			GameObject item = Look(Box(Make("Coll" + i, null, 0, 0, 0), 1, 1), i <= 3 ? "Power" + i : "Prisoner");
			item.collider.isTrigger = true;
			if (i <= 3) {
				Collection power = item.AddComponent<Collection>();
				power.Type = i;
				power.Item = item;
			} else {
				PrisonerScript prisoner = item.AddComponent<PrisonerScript>();
				prisoner.Anim = item.AddComponent<Animator>();
				prisoner.PrisonerGO = item;
			}
			typeof(PlayerScript).GetField("Coll" + i).SetValue(run, Engine.Prefab(item));
		}
		run.Missile = Engine.Prefab(Obstacle(Make("Missile", null, 0, 0, 0, "OBS"), 1));
		Engine.resources["Explosion"] = Engine.Prefab(Lasting(Look(Make("Explosion", null, 0, 0, 0), "Explosion"), 1));
	}

	static GameObject Make (string name, Transform parent, float x, float y, float z, string tag = "Untagged")
	{
		GameObject o = new GameObject(name) { tag = tag };
		o.transform.parent = parent;
		// localPosition is set after the parent, so x, y and z are offsets from the parent;
		// setting the parent last would keep them as world coordinates instead.
		o.transform.localPosition = new Vector3(x, y, z);
		return o;
	}

	static GameObject Box (GameObject o, float width, float height)
	{
		o.AddComponent<Collider>().size = new Vector3(width, height, 1);
		return o;
	}

	static GameObject Look (GameObject o, string art)
	{
		o.AddComponent<Renderer>().material = new Material(art);
		return o;
	}

	static GameObject Button (string method, Transform parent, float x, float y, float z = 8)
	{
		GameObject o = Look(Box(Make(method, parent, x, y, z, Literals.TAG_BUTTON), 1.5f, 1), method);
		// global:: is needed because inside this class the name Button means this method.
		o.AddComponent<global::Button>().methodName = method;
		return o;
	}

	static GameObject Obstacle (GameObject o, int type)
	{
		ObstacalScript obstacle = Look(Box(o, 1, 1), o.name).AddComponent<ObstacalScript>();
		obstacle.Type = type;
		obstacle.Obstacle = o;
		return o;
	}

	static GameObject Lasting (GameObject o, float seconds)
	{
		DistructionScript end = o.AddComponent<DistructionScript>();
		end.Type = 1;
		end.DestroyTime = seconds;
		return o;
	}
}
