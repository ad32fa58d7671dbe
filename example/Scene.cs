/*
 * Builds the whole game scene in code with the object tree and field wiring that the game's
 * scripts read. It creates a camera with a flare, a player with a mesh and particle effects, and
 * game logic with four sound sources and a colour palette. It also creates a world with side walls
 * and nine inactive wall prefabs, a menu with panels, buttons and labels, a HUD and an FPS
 * counter. Load resets the engine first, and because the host is not yet started, no Awake runs
 * during building; the first Host.Step wakes everything active at once. The helpers make children
 * at their parent's origin, plain-colour materials, silent clips and quads.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// What the game's scene holds, wired as the editor would: art and sound are blank placeholders
/// (plain colours, silent clips).
/// </summary>
public class Scene
{
	public Camera			camera;
	public Gamelogic		gamelogic;
	public Player			player;
	public World			world;
	public Menu				menu;
	public Menu_HUD			hud;
	public FPSCounter		fps;
	public MusicAnalyzer	analyzer;

	/// <summary>
	/// Clears the engine and builds the scene; its scripts wake on the first step.
	/// </summary>
	public static Scene Load()
	{
		// This must come first, because every new GameObject registers itself with Host and would
		// otherwise join objects left over from a previous scene.
		Host.Reset();
		// Reset leaves Screen alone, so Load sets the portrait size itself; ScreenToWorldPoint
		// takes its aspect ratio from these values.
		Screen.width = 640;
		Screen.height = 1024;
		Scene s = new Scene();

		GameObject cam = new GameObject("Main Camera", typeof(Camera), typeof(AudioListener));
		cam.transform.position = new Vector3(0, 0, -100);
		s.camera = cam.GetComponent<Camera>();
		PlayerCamera pc = cam.AddComponent<PlayerCamera>();
		pc.flare = Child("flare", cam.transform).transform;

		// Player
		GameObject pl = new GameObject("Player", typeof(Rigidbody2D));
		// The Rigidbody2D is passed to the constructor, so it is attached before Player in the
		// component list.
		Player p = s.player = pl.AddComponent<Player>();
		pc.player = pl.transform;
		p.mesh = Quad("mesh", pl.transform, 0).gameObject;
		p.FX_Die = Child("FX_Die", pl.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		// Only the death effect stops on its own: with loop off, isPlaying lasts one second after
		// Play, while the looping sparks play until they are stopped.
		p.FX_Die.loop = false;
		p.FX_LeftSparks = Child("FX_LeftSparks", pl.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		p.FX_RightSparks = Child("FX_RightSparks", pl.transform, typeof(ParticleSystem)).GetComponent<ParticleSystem>();
		p.player_light = Mat(1, 1, 1);
		p.player_dark = Mat(0.5f, 0.5f, 0.5f);

		// Gamelogic, its sounds and palette
		GameObject glo = new GameObject("Gamelogic");
		Gamelogic gl = s.gamelogic = glo.AddComponent<Gamelogic>();
		gl.player = p;
		// The looping tracks get one second of silence (44100 samples at 44100 Hz), and the
		// one-shot sounds get a quarter second (11025 samples).
		gl.music = Sound("music", glo.transform, true);
		gl.music2 = Sound("music2", glo.transform, true);
		gl.snd_die = Sound("snd_die", glo.transform, false);
		gl.snd_tap = Sound("snd_tap", glo.transform, false);
		// The analyzer sits on the music source's own object and reads that source together with
		// the camera's listener.
		s.analyzer = gl.music.gameObject.AddComponent<MusicAnalyzer>();
		s.analyzer.source = gl.music;
		s.analyzer.listener = cam.GetComponent<AudioListener>();
		// Quad colour indexes point into this list: 0 and 1 tint the light quad, 2 and 3 the dark
		// quad, and 4, a 40 percent translucent black, the shadow.
		gl.colorPalette = new List<Color> { new Color(0.95f, 0.3f, 0.3f, 1), new Color(0.3f, 0.3f, 0.95f, 1), new Color(0.6f, 0.15f, 0.15f, 1), new Color(0.15f, 0.15f, 0.6f, 1), new Color(0, 0, 0, 0.4f) };

		// World, its side walls and one inactive prefab per wall type and side
		World w = s.world = new GameObject("World").AddComponent<World>();
		w.staticWallLeft = new GameObject("staticWallLeft").transform;
		w.staticWallRight = new GameObject("staticWallRight").transform;
		// Three light/dark pairs (colour 1, colour 2, middle); only scaling walls receive them.
		Material[] m = { Mat(0.9f, 0.3f, 0.3f), Mat(0.5f, 0.1f, 0.1f), Mat(0.3f, 0.3f, 0.9f), Mat(0.1f, 0.1f, 0.5f), Mat(0.9f, 0.9f, 0.9f), Mat(0.5f, 0.5f, 0.5f) };
		List<Transform> prefabs = new List<Transform>();
		// Nine prefabs are stored with type in the outer loop and side in the inner one, so the
		// index is type×3 plus side in the order left, right, middle; for example, moving right
		// sits at 4.
		foreach (Wall.eType type in new[] { Wall.eType.normal, Wall.eType.moving, Wall.eType.scaling })
			foreach (Wall.eSide side in new[] { Wall.eSide.left, Wall.eSide.right, Wall.eSide.middle })
				prefabs.Add(MakeWall(type, side, m));
		w.wallTypes = prefabs.ToArray();

		// Menu: its buttons, labels and panels
		GameObject mo = new GameObject("Menu");
		Menu menu = s.menu = mo.AddComponent<Menu>();
		menu.compMenu = Child("compMenu", mo.transform);
		menu.compOptions = Child("compOptions", mo.transform);
		menu.compHighScoreMenu = Child("compHighScoreMenu", mo.transform);
		menu.compHighScoreResults = Child("compHighScoreResults", mo.transform);
		// Set assigns each button to the Menu field with the same name; a name with no matching
		// field makes GetField return null and Set throw.
		foreach (string b in new[] { "btnPlay", "btnLeaderboard", "btnOptions", "btnShare", "btnMoreGames" })
			Set(menu, b, Child(b, menu.compMenu.transform, typeof(UIButton)).GetComponent<UIButton>());
		foreach (string b in new[] { "btnSound", "btnFake", "btnOptionsBack", "btnRemoveAds" })
			Set(menu, b, Child(b, menu.compOptions.transform, typeof(UIButton)).GetComponent<UIButton>());
		// The sound icon is a quad under btnSound, and Program prints its material colour.
		menu.iconSound = Quad("iconSound", menu.btnSound.transform, 0).GetComponent<MeshRenderer>();
		menu.lblHighscore = Label("lblHighscore", menu.compHighScoreMenu.transform);
		menu.lblHighscore2 = Label("lblHighscore2", menu.compHighScoreResults.transform);
		menu.lblScore = Label("lblScore", menu.compHighScoreResults.transform);

		GameObject ho = new GameObject("Menu_HUD", typeof(Animation));
		Menu_HUD hud = s.hud = ho.AddComponent<Menu_HUD>();
		hud.lblScore = Label("lblScore", ho.transform);
		hud.lblStageName = Label("lblStageName", ho.transform);
		hud.lblStageText = Label("lblStageText", ho.transform);
		gl.menu = menu;
		gl.menu_hud = hud;

		s.fps = new GameObject("FPSCounter").AddComponent<FPSCounter>();
		return s;
	}

	static void Set(object o, string field, object value) { o.GetType().GetField(field).SetValue(o, value); }

	/// <summary>
	/// Parenting keeps the world position, so resetting localPosition afterwards puts the child
	/// exactly on its parent's origin.
	/// </summary>
	static GameObject Child(string name, Transform parent, params Type[] types)
	{
		GameObject g = new GameObject(name, types);
		g.transform.parent = parent;
		g.transform.localPosition = new Vector3();
		return g;
	}

	static Material Mat(float r, float g, float b) { return new Material { color = new Color(r, g, b, 1) }; }

	static AudioSource Sound(string name, Transform parent, bool loop)
	{
		AudioSource a = Child(name, parent, typeof(AudioSource)).GetComponent<AudioSource>();
		a.loop = loop;
		// A fresh float array holds only zeros, so every clip is silence of the given length.
		a.clip = new AudioClip(new float[loop ? 44100 : 11025], 44100);
		return a;
	}

	static EasyFontTextMesh Label(string name, Transform parent) { return Child(name, parent, typeof(EasyFontTextMesh)).GetComponent<EasyFontTextMesh>(); }

	/// <summary>
	/// A 4-vertex quad; given palette colours, its vertices 0/2 and 1/3 take them.
	/// </summary>
	static Transform Quad(string name, Transform parent, float x, int color1 = -1, int color2 = -1, bool shadow = false)
	{
		GameObject g = Child(name, parent, typeof(MeshFilter), typeof(MeshRenderer));
		g.transform.localPosition = new Vector3(x, 0, 0);
		// The bottom edge runs from x -1 to 1 at y 0 and the top edge at y 1, so vertex 1 is the
		// bottom-right corner at (1, 0).
		g.GetComponent<MeshFilter>().sharedMesh = new Mesh { vertices = new[] { new Vector3(-1, 0, 0), new Vector3(1, 0, 0), new Vector3(-1, 1, 0), new Vector3(1, 1, 0) } };
		g.GetComponent<MeshRenderer>().sharedMaterial = Mat(1, 1, 1);
		// Only quads given a palette index get a GradientVertexColor; the others keep a mesh
		// without colours.
		if (color1 >= 0) {
			GradientVertexColor v = g.AddComponent<GradientVertexColor>();
			v.color1 = color1;
			v.color2 = color2;
			v.isShadow = shadow;
		}
		return g.transform;
	}

	static Transform MakeWall(Wall.eType type, Wall.eSide side, Material[] m)
	{
		GameObject g = new GameObject("Wall " + type + " " + side, typeof(Wall), typeof(Collider2D));
		Wall w = g.GetComponent<Wall>();
		w.type = type;
		w.side = side;
		w.height = 1;
		// Left walls sit at x -1.9, right walls at 1.9 and middle walls at 0.
		float x = side == Wall.eSide.left ? -1.9f : side == Wall.eSide.right ? 1.9f : 0;

		// The quads hang from the sprite a moving wall slides, or the mesh a scaling wall slides.
		Transform body = g.transform;
		// For moving and scaling walls the side offset moves onto the body child and the quads sit
		// at its origin, so sliding the body carries all three quads; a normal wall offsets each
		// quad instead.
		if (type != Wall.eType.normal) {
			body = Child(type == Wall.eType.moving ? "sprite" : "mesh", g.transform).transform;
			body.localPosition = new Vector3(x, 0, 0);
			x = 0;
		}
		Transform light = Quad("light", body, x, 0, 1);
		Transform dark = Quad("dark", body, x, 2, 3);
		Quad("shadow", body, x, 4, 4, true);
		if (type == Wall.eType.moving)
			g.AddComponent<WallMoving>().spriteTr = body;
		if (type == Wall.eType.scaling) {
			WallScaling ws = g.AddComponent<WallScaling>();
			ws.mesh = body;
			ws.meshRenderer_light = light.GetComponent<MeshRenderer>();
			ws.meshRenderer_dark = dark.GetComponent<MeshRenderer>();
			ws.mat_color1_light = m[0];
			ws.mat_color1_dark = m[1];
			ws.mat_color2_light = m[2];
			ws.mat_color2_dark = m[3];
			ws.mat_scaling_middle_light = m[4];
			ws.mat_scaling_middle_dark = m[5];
		}
		// An inactive prefab is skipped by FindObjectsOfType and never wakes; Instantiate copies
		// activeSelf, so clones also start inactive until they are activated.
		g.SetActive(false);
		return g.transform;
	}
}
