/*
 * Builds the scene and steps the engine once. It then reads commands from standard input until
 * input ends, echoing each command, running it and printing a snapshot of what is on screen. Run
 * turns a command into a button event, a screen tap, a timed run or a physics message. If it
 * cannot parse the command it returns false, and Main prints the help text instead of a snapshot.
 * Show and Describe only read state; they never change the game.
 */
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

/// <summary>
/// The start: loads the scene, runs one command a line from standard input and prints what a
/// person would see after each. Log lines print as they happen.
/// </summary>
public static class Program
{
	const string Commands = @"commands:
  press NAME [EVENT]  tap the Menu button with that field name; only a shown button takes it; EVENT is TAP unless given
  tap                 tap the screen
  wait SECONDS        run the game that long
  pass                the physics reports the player entering a wall's score trigger
  hit                 the physics reports the player striking a wall";

	public static void Main()
	{
		// The invariant culture keeps "wait 0.5" parsing and the "0.##" output of F the same on
		// every machine; a culture using a decimal comma would reject 0.5 and print 1,5.
		CultureInfo.DefaultThreadCurrentCulture = CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
		Scene s = Scene.Load();
		// The first step marks the host as started, which sends Awake and then Start to every
		// active script, so the first snapshot shows the game after startup rather than the
		// freshly built scene.
		Host.Step();
		Show(s);
		string line;
		while ((line = Console.ReadLine()) != null) {
			// Repeated spaces give no empty words, and a blank line gives none at all, so it is
			// skipped without being echoed.
			string[] a = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (a.Length == 0) continue;
			Console.WriteLine("> " + line.Trim());
			if (!Run(s, a)) { Console.WriteLine(Commands); continue; }
			Show(s);
		}
	}

	static bool Run(Scene s, string[] a)
	{
		float seconds;
		POINTER_INFO.INPUT_EVENT evt = POINTER_INFO.INPUT_EVENT.TAP;
		switch (a[0]) {
		case "press":
			// The field is found by the exact name typed, e.g. "press btnPlay"; an unknown name, a
			// field that is not a button, or a field left null all give null and lead to the help
			// text.
			UIButton b = a.Length > 1 ? typeof(Menu).GetField(a[1])?.GetValue(s.menu) as UIButton : null;
			if (b == null || (a.Length > 2 && !Enum.TryParse(a[2], out evt))) return false;
			// A hidden button is still a valid command: the note is printed, a frame still runs
			// and a snapshot follows.
			if (!b.gameObject.activeInHierarchy) Console.WriteLine(a[1] + " is not shown");
			else b.Send(evt);
			Host.Step();
			return true;
		// Tap only queues the tap, so the Step after it is the frame whose input sees the button
		// down.
		case "tap":		Host.Tap(); Host.Step(); return true;
		case "wait":
			if (a.Length < 2 || !float.TryParse(a[1], out seconds)) return false;
			Host.Run(seconds);
			return true;
		case "pass":
			// FindObjectsOfType skips inactive objects, so the wall prefabs never match; with no
			// live wall the message carries a null collider.
			Wall w = Object.FindObjectsOfType<Wall>().FirstOrDefault();
			s.player.gameObject.SendMessage("OnTriggerEnter2D", w ? w.GetComponent<Collider2D>() : null);
			return true;
		case "hit":		s.player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D()); return true;
		}
		return false;
	}

	/// <summary>
	/// "0.##" keeps at most two decimals and drops trailing zeros, so 1.5 prints "1.5" and 2 prints
	/// "2".
	/// </summary>
	static string F(float f) { return f.ToString("0.##"); }
	static string At(Transform t) { return "(" + F(t.position.x) + ", " + F(t.position.y) + ")"; }

	static void Show(Scene s)
	{
		Menu m = s.menu;
		Player p = s.player;
		Console.WriteLine("  state: " + s.gamelogic.state);
		// Only panels active in the hierarchy are named, so a panel under a hidden parent is left
		// out even if it is active itself.
		Console.WriteLine("  panels: " + string.Join(" ", new[] { m.compMenu, m.compOptions, m.compHighScoreMenu, m.compHighScoreResults, s.hud.gameObject }.Where(g => g.activeInHierarchy).Select(g => g.name)));
		Console.WriteLine("  buttons: " + string.Join(" ", Object.FindObjectsOfType<UIButton>().Select(b => b.name)));
		// Each label is prefixed by its parent's name because the menu and the HUD both have a
		// label called lblScore.
		Console.WriteLine("  labels: " + string.Join(", ", Object.FindObjectsOfType<EasyFontTextMesh>().Select(l => l.transform.parent.name + "." + l.name + " \"" + l.Text + "\"")));
		Color c = m.iconSound.sharedMaterial.color;
		Console.WriteLine("  sound icon colour: " + F(c.r) + " " + F(c.g) + " " + F(c.b));
		Console.WriteLine("  player: " + (p.mesh.activeSelf ? "shown" : "hidden") + " at " + At(p.transform) + ", effects: " + string.Join(" ", Object.FindObjectsOfType<ParticleSystem>().Where(e => e.isPlaying).Select(e => e.name)));
		Console.WriteLine("  camera: " + At(s.camera.transform) + ", side walls at " + At(s.world.staticWallLeft) + " " + At(s.world.staticWallRight));
		// Walls are listed from lowest to highest y, so the order does not depend on the order
		// they were created in.
		Console.WriteLine("  walls:" + string.Join("", Object.FindObjectsOfType<Wall>().OrderBy(w => w.transform.position.y).Select(w => "\n    " + Describe(w))));
		Console.WriteLine("  playing: " + string.Join(" ", Object.FindObjectsOfType<AudioSource>().Where(a => a.isPlaying).Select(a => a.name)));
		Console.WriteLine("  fps: " + string.Join("", Object.FindObjectsOfType<GUIText>().Select(g => g.text)) + ", music level: " + F(s.analyzer.GetAvgFreq()));
	}

	static string Describe(Wall w)
	{
		string d = w.type + " " + w.side + " at y " + F(w.transform.position.y);
		WallMoving mv = w.GetComponent<WallMoving>();
		WallScaling sc = w.GetComponent<WallScaling>();
		if (mv) d += ", sprite x " + F(mv.spriteTr.localPosition.x);
		if (sc) d += ", mesh x " + F(sc.mesh.position.x) + " colour " + F(sc.meshRenderer_light.sharedMaterial.color.r) + "/" + F(sc.meshRenderer_light.sharedMaterial.color.b);
		// The quads hang from the sliding sprite of a moving wall, from the mesh of a scaling
		// wall, or from the wall itself, as Scene.MakeWall places them.
		Transform body = mv ? mv.spriteTr : sc ? sc.mesh : w.transform;
		Color[] c = body.Find("light").GetComponent<MeshFilter>().sharedMesh.colors;
		Vector3[] v = body.Find("shadow").GetComponent<MeshFilter>().sharedMesh.vertices;
		// The light quad is built without colours, so vertex colours appear only after a script
		// has filled them in.
		if (c.Length > 0) d += ", vertex colours " + F(c[0].r) + " " + F(c[0].g) + " " + F(c[0].b) + " / " + F(c[1].r) + " " + F(c[1].g) + " " + F(c[1].b);
		return d + ", shadow vertex 1 at (" + F(v[1].x) + ", " + F(v[1].y) + ")";
	}
}
