/*
 * Xunit tests drive the game scene through the Game helpers and check its labels, sounds, stored
 * preferences and console output. Start loads the scene, sends console output into a fresh Log,
 * optionally stores a best score and runs one step. Play and Press build on Start and trigger
 * buttons, while Pass and Hit stand in for the player's trigger and collision events. Test
 * parallelization is turned off because Log is a single static writer that each Start replaces,
 * and PlayerPrefs is shared too.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;
using Object = UnityEngine.Object;
using TAP = POINTER_INFO.INPUT_EVENT;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The scene as the example loads it, with the log caught.
/// </summary>
public static class Game
{
	/// <summary>
	/// Holds only the console output written since the latest Start, which tests search with
	/// Contains for the plugin calls they expect.
	/// </summary>
	public static StringWriter Log;

	/// <summary>
	/// The score is stored before the first step, so that step already sees it; with best 0 the
	/// stored "Score" is left as it is.
	/// </summary>
	public static Scene Start(int best = 0)
	{
		Scene s = Scene.Load();
		// Output written while the scene loads comes before this redirection, so it is not in Log.
		Console.SetOut(Log = new StringWriter());
		if (best > 0) PlayerPrefs.SetInt("Score", best);
		Host.Step();
		return s;
	}

	public static Scene Play(int best = 0)
	{
		Scene s = Start(best);
		Press(s.menu.btnPlay);
		return s;
	}

	/// <summary>
	/// The visibility check makes pressing a hidden button fail the test rather than act on it. The
	/// step after Send lets the press take effect before the caller asserts.
	/// </summary>
	public static void Press(UIButton b, TAP evt = TAP.TAP)
	{
		Assert.True(b.gameObject.activeInHierarchy, b.name + " is shown");
		b.Send(evt);
		Host.Step();
	}

	/// <summary>
	/// Each trigger message counts as one passed wall: ten of them give score "10" and stage 2.
	/// </summary>
	public static void Pass(Scene s, int n) { for (int i = 0; i < n; i++) s.player.gameObject.SendMessage("OnTriggerEnter2D", null); }
	public static void Hit(Scene s) { s.player.gameObject.SendMessage("OnCollisionEnter2D", new Collision2D()); }
	/// <summary>
	/// An empty result after a run means every spawned wall has gone back.
	/// </summary>
	public static Wall[] Walls() { return Object.FindObjectsOfType<Wall>(); }
}

public class Jobs
{
	/// <summary>
	/// Used only as a set: the first two stages show "focus!" and then "fast", which is not the
	/// order of this array.
	/// </summary>
	static readonly string[] StageNames = { "fast", "faster!", "fastest!", "lightspeed", "tricky", "focus!", "hard", "harder", "hardest", "insane" };

	[Fact]
	public void StartShowsTheMenu()
	{
		// The stored best of 7 must appear in both high score labels.
		Scene s = Game.Start(7);
		Menu m = s.menu;
		Assert.True(m.compMenu.activeInHierarchy && m.compHighScoreMenu.activeInHierarchy);
		Assert.Equal("7", m.lblHighscore.Text);
		Assert.Equal("7", m.lblHighscore2.Text);
		Assert.False(m.compOptions.activeInHierarchy || m.compHighScoreResults.activeInHierarchy || m.btnRemoveAds.gameObject.activeInHierarchy || s.hud.gameObject.activeInHierarchy);
		Assert.False(s.player.mesh.activeSelf);
		Assert.Equal(0, s.player.transform.position.y);
		Assert.True(s.gamelogic.music2.isPlaying);
		// 121/255 is the icon's red while sound is on; it turns to 0.75 when sound is off.
		Assert.Equal(121f / 255, m.iconSound.sharedMaterial.color.r);
	}

	[Fact]
	public void PlayStartsARun()
	{
		Scene s = Game.Play();
		Assert.Equal(Gamelogic.eState.ingame, s.gamelogic.state);
		Assert.Equal("0", s.hud.lblScore.Text);
		Assert.Equal("stage 1", s.hud.lblStageName.Text);
		Assert.Equal("focus!", s.hud.lblStageText.Text);
		Assert.Contains("PluginManager.ads.ShowFullscreenAd(AdMob, true)", Game.Log.ToString());
		Assert.Contains("PluginManager.analytics.TrackEvent(play, False)", Game.Log.ToString());
		Assert.True(s.player.mesh.activeSelf);
		// After one simulated second the player has climbed to a y between 10 and 13.
		Host.Run(1);
		float y = s.player.transform.position.y;
		Assert.InRange(y, 10, 13);
		// The camera follows from the player's last fixed step.
		Assert.InRange(s.camera.transform.position.y - PlayerCamera.CameraWorldHeight * 0.46f, y - 0.3f, y);
		Assert.Empty(Game.Walls());
		Assert.True(s.gamelogic.music.isPlaying);
		Assert.False(s.gamelogic.music2.isPlaying);
	}

	[Fact]
	public void TapSwitchesLane()
	{
		Scene s = Game.Start();
		// A tap on the menu, before play, leaves the player at x = 0.
		Host.Tap();
		Host.Run(1);
		Assert.Equal(0, s.player.transform.position.x);

		Game.Press(s.menu.btnPlay);
		Host.Run(1);
		// A run starts in the right lane at 2.5, and one tap moves it to -2.5 with only the left
		// sparks playing.
		Assert.Equal(2.5f, s.player.transform.position.x, 2);
		Host.Tap();
		Host.Run(1);
		Assert.Equal(-2.5f, s.player.transform.position.x, 2);
		Assert.True(s.player.FX_LeftSparks.isPlaying);
		Assert.False(s.player.FX_RightSparks.isPlaying);
	}

	[Fact]
	public void WallsSpawnSlideAndGoBack()
	{
		Scene s = Game.Play();
		Gamelogic.StageParams p = s.gamelogic.GetStageParams();
		// The test relies on these changes reaching the spawner. With the moving chance at 1 and
		// the scaling chance at 0.5, both kinds of wall are expected by 4 s.
		p.movingWallChance = 1;
		p.scalingWallChance = 0.5f;
		Host.Run(1.4f);
		Assert.Empty(Game.Walls());
		Host.Run(2.6f);
		// top is three quarters of the camera height above the camera, the line at which walls
		// change.
		float camY = s.camera.transform.position.y, top = camY + PlayerCamera.CameraWorldHeight * 0.75f;
		Wall[] walls = Game.Walls();
		Assert.Contains(walls, w => w.type == Wall.eType.moving);
		Assert.Contains(walls, w => w.type == Wall.eType.scaling);
		foreach (Wall w in walls) {
			// x is the side's rest position: -1.9 for left, 1.9 for right, 0 otherwise.
			float y = w.transform.position.y, x = w.side == Wall.eSide.left ? -1.9f : w.side == Wall.eSide.right ? 1.9f : 0;
			Assert.InRange(y, camY - 20, camY + 10);
			// A wall within the last 0.1 s of travel past the line may be sliding still.
			if (y > top - 1.5f && y <= top) continue;
			// A moving wall's sprite sits at x above the line and at the mirrored -x below it.
			if (w.type == Wall.eType.moving)
				Assert.Equal(y < top ? x : -x, w.GetComponent<WallMoving>().spriteTr.localPosition.x, 3);
			else {
				WallScaling sc = w.GetComponent<WallScaling>();
				Color c = sc.meshRenderer_light.sharedMaterial.color;
				// A scaling wall above the line rests at x with the middle colour. Below it, it is
				// offset by 3, 4 or 5 and takes one of the two colours.
				if (y > top)
					Assert.True(sc.mesh.position.x == x && c.Equals(sc.mat_scaling_middle_light.color));
				else {
					Assert.Contains(Math.Abs(sc.mesh.position.x - x), new[] { 3f, 4f, 5f });
					Assert.True(c.Equals(sc.mat_color1_light.color) || c.Equals(sc.mat_color2_light.color));
				}
			}
		}
		Assert.Equal(-PlayerCamera.CameraWorldWidth, s.world.staticWallLeft.position.x);
		Assert.Equal(camY, s.world.staticWallRight.position.y);
		// By 12 s ten walls have been generated and none are left in the scene.
		Host.Run(8);
		Assert.Equal(10, s.world.generatedWalls);
		Assert.Empty(Game.Walls());
		// With every pooled normal wall in use, none spawns until they are put back.
		p.movingWallChance = 0;
		s.world.generatedWalls = 0;
		// Reads World's private "walls" list and puts every normal wall back in use at the camera,
		// so the pool has none free.
		foreach (Wall w in ((System.Collections.Generic.List<Wall>)typeof(World).GetField("walls", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(s.world)).Where(w => w.type == Wall.eType.normal)) {
			w.gameObject.SetActive(true);
			w.transform.position = s.camera.transform.position;
		}
		// The run must go three seconds without an exception and still generate 1 to 10 walls once
		// they are put back.
		Host.Run(3);
		Assert.DoesNotContain("Exception", Game.Log.ToString());
		Assert.InRange(s.world.generatedWalls, 1, 10);
	}

	[Fact]
	public void PassesScoreAndStartStages()
	{
		Scene s = Game.Play();
		Host.Run(2);
		Game.Pass(s, 10);
		Assert.Equal("10", s.hud.lblScore.Text);
		Assert.Equal("stage 2", s.hud.lblStageName.Text);
		Assert.Equal("fast", s.hud.lblStageText.Text);
		int walls = s.world.generatedWalls;
		float y = s.player.transform.position.y;
		// For 1.4 s after a new stage the player rises by 16.5 to 17.1 and no wall is generated
		// while the label shows.
		Host.Run(1.4f);
		Assert.InRange(s.player.transform.position.y - y, 16.5f, 17.1f);
		Assert.Equal("stage 2", s.hud.lblStageName.Text);
		Assert.Equal(walls, s.world.generatedWalls);
		Host.Run(1);
		// A second later the stage label is blanked to a space and walls spawn again.
		Assert.Equal(" ", s.hud.lblStageName.Text);
		Assert.InRange(s.world.generatedWalls, 1, 10);
	}

	[Fact]
	public void HitEndsTheRunWithResults()
	{
		// The stored best of 3 is beaten by four passes, so the results, the stored score and the
		// submitted score all read 4.
		Scene s = Game.Play(3);
		Game.Pass(s, 4);
		Game.Hit(s);
		Gamelogic g = s.gamelogic;
		Assert.Equal(Gamelogic.eState.results, g.state);
		Assert.False(s.player.mesh.activeSelf);
		Assert.True(s.player.FX_Die.isPlaying && g.snd_die.isPlaying && g.music2.isPlaying);
		Assert.False(g.music.isPlaying);
		Assert.Contains("ShowFullscreenAd(AdMob, false)", Game.Log.ToString());
		Transform cam = s.camera.transform;
		float camY = cam.position.y;
		// One step after the hit the camera is off x = 0. After a further 0.9 s it is back at 0
		// and lower, and the menu is still hidden.
		Host.Step();
		Assert.NotEqual(0, cam.position.x);
		Host.Run(0.9f);
		Assert.False(s.menu.gameObject.activeSelf);
		Assert.True(cam.position.x == 0 && cam.position.y < camY);
		Host.Run(0.1f);
		Assert.True(s.menu.compHighScoreResults.activeInHierarchy);
		Assert.Equal("4", s.menu.lblScore.Text);
		Assert.Equal("4", s.menu.lblHighscore2.Text);
		Assert.Equal(4, PlayerPrefs.GetInt("Score"));
		Assert.Contains("social.SubmitScore(score, 4)", Game.Log.ToString());
		Assert.Contains("analytics.TrackEvent(play, {score: 4}, False)", Game.Log.ToString());
		// Pressing play on the results screen starts a new run with score 0.
		Game.Press(s.menu.btnPlay);
		Assert.Equal(Gamelogic.eState.ingame, g.state);
		Assert.Equal("0", s.hud.lblScore.Text);
	}

	[Fact]
	public void LeaderboardShowsTheLeaderboard()
	{
		Scene s = Game.Start();
		Game.Press(s.menu.btnLeaderboard);
		Assert.Contains("PluginManager.social.ShowLeaderboards()", Game.Log.ToString());
		Assert.True(s.gamelogic.snd_tap.isPlaying);
	}

	[Fact]
	public void MoreGamesCallsTheAds()
	{
		Scene s = Game.Start();
		Game.Press(s.menu.btnMoreGames);
		Assert.Contains("PluginManager.ads.ShowMoreGames()", Game.Log.ToString());
		Assert.True(s.gamelogic.snd_tap.isPlaying);
	}

	[Fact]
	public void OptionsAndBack()
	{
		Scene s = Game.Start();
		Game.Press(s.menu.btnOptions);
		Assert.True(s.menu.compOptions.activeInHierarchy);
		Assert.False(s.menu.compMenu.activeInHierarchy);
		Assert.True(s.gamelogic.snd_tap.isPlaying);
		Game.Press(s.menu.btnOptionsBack);
		Assert.True(s.menu.compMenu.activeInHierarchy);
		Assert.False(s.menu.compOptions.activeInHierarchy);
	}

	[Fact]
	public void SoundButtonSwitchesEverySound()
	{
		Scene s = Game.Start();
		Gamelogic g = s.gamelogic;
		Game.Press(s.menu.btnOptions);
		// Stopped first, so the check after pressing Sound shows that the tap sound did not start.
		g.snd_tap.Stop();
		Game.Press(s.menu.btnSound);
		Assert.Equal(0, PlayerPrefs.GetInt("OptS"));
		Assert.Equal(0.75f, s.menu.iconSound.sharedMaterial.color.r);
		Assert.False(g.music2.isPlaying || g.snd_tap.isPlaying);
		Game.Press(s.menu.btnOptionsBack);
		Game.Press(s.menu.btnPlay);
		Assert.False(g.music.isPlaying);
		Game.Hit(s);
		Assert.False(g.music2.isPlaying || g.snd_die.isPlaying);
		// Waits past the 1 s results delay so that the Options button is shown, which Press
		// checks.
		Host.Run(1.1f);
		Game.Press(s.menu.btnOptions);
		Game.Press(s.menu.btnSound);
		Assert.Equal(1, PlayerPrefs.GetInt("OptS"));
		Assert.Equal(121f / 255, s.menu.iconSound.sharedMaterial.color.r);
		Assert.True(g.music2.isPlaying && g.snd_tap.isPlaying);
	}

	[Fact]
	public void FiveHiddenTapsRenameTheNextRunsStages()
	{
		Scene s = Game.Start();
		Game.Press(s.menu.btnOptions);
		// Five presses of the hidden button. After the run ends, the menu's tap count reads 0
		// again.
		for (int i = 0; i < 5; i++) Game.Press(s.menu.btnFake);
		Game.Press(s.menu.btnOptionsBack);
		Game.Press(s.menu.btnPlay);
		Game.Pass(s, 10);
		Assert.Equal("stage 2", s.hud.lblStageName.Text);
		Assert.DoesNotContain(s.hud.lblStageText.Text, StageNames);
		Game.Hit(s);
		Assert.Equal(0, s.menu.tap);
	}

	[Fact]
	public void RemoveAdsStoresAndHides()
	{
		Scene s = Game.Start();
		GameObject b = s.menu.btnRemoveAds.gameObject;
		Game.Press(s.menu.btnOptions);
		Assert.False(b.activeInHierarchy);
		// The remove-ads button is hidden on the options page, so the test shows it to be able to
		// press it.
		b.SetActive(true);
		Game.Press(s.menu.btnRemoveAds);
		Assert.True(s.gamelogic.IsAdsRemoved());
		Assert.False(b.activeSelf);
	}

	[Fact]
	public void FpsCounterShowsOnceASecond()
	{
		Scene s = Game.Start();
		// The counter appears only once a second has passed: none at 0.95 s, exactly one at 1.05
		// s.
		Host.Run(0.95f);
		Assert.Empty(Object.FindObjectsOfType<GUIText>());
		Host.Run(0.1f);
		GUIText t = Object.FindObjectsOfType<GUIText>().Single();
		Assert.Equal("FPS Display", t.name);
		Assert.InRange(s.fps.fps, 54, 57);
		// The text gives milliseconds per frame to one decimal, frames per second to two, then the
		// screen size.
		Assert.Equal((1000 / s.fps.fps).ToString("f1") + "ms " + s.fps.fps.ToString("f2") + "FPS   640x1024", t.text);
		s.fps.gameObject.SetActive(false);
		// Deactivating the counter destroys its text; Unity's overloaded == reports a destroyed
		// object as null.
		Assert.True(t.gameObject == null);
	}

	[Fact]
	public void MusicAnalyzerFollowsTheSpectrum()
	{
		Scene s = Game.Start();
		AudioSource music = s.gamelogic.music;
		float[] tone = new float[44100];
		// Bin 40 of 512 (1024 samples at 44.1 kHz) lies in band 4, bins 30 to 61.
		for (int i = 0; i < tone.Length; i++) tone[i] = (float)Math.Sin(2 * Math.PI * 40 * i / 1024);
		music.clip = new AudioClip(tone, 44100);
		music.Play();
		Host.Run(1);
		MusicAnalyzer a = s.analyzer;
		// The tone's band 4 must be the largest by more than ten times every other band, and
		// GetAvgFreq must equal the mean of the eight bands.
		float[] bands = Enumerable.Range(0, 8).Select(a.GetFreq).ToArray();
		Assert.Equal(bands.Max(), bands[4]);
		Assert.True(bands[4] > 10 * bands.Where((b, i) => i != 4).Max());
		Assert.Equal(bands.Average(), a.GetAvgFreq(), 3);
		music.Stop();
		// After the music stops, band 4 keeps its last value for 0.5 s.
		Host.Run(0.5f);
		Assert.Equal(bands[4], a.GetFreq(4));
	}

	[Fact]
	public void WallQuadsTakeThePaletteAndShadowsLean()
	{
		Scene s = Game.Play();
		Host.Run(3);
		Wall w = Game.Walls().OrderBy(x => x.transform.position.y).First();
		Mesh light = w.transform.Find("light").GetComponent<MeshFilter>().mesh;
		Color[] c = light.colors;
		// The light quad's vertices 0 and 2 take palette colour 0, and vertices 1 and 3 take
		// palette colour 1.
		Assert.True(c[0].Equals(s.gamelogic.colorPalette[0]) && c[2].Equals(c[0]));
		Assert.True(c[1].Equals(s.gamelogic.colorPalette[1]) && c[3].Equals(c[1]));

		// The quad's vertices 1 and 3 lie at x = 1 before the lean.
		Transform shadow = w.transform.Find("shadow");
		Mesh m = shadow.GetComponent<MeshFilter>().mesh;
		int changes = 0;
		// Over four steps the lean must change exactly twice, with vertices 1 and 3 always equal.
		// For example, dy = 5 gives (1 - min(2, 5)) * 0.25 = -0.25, and dy = 10 clamps to (1 - 5)
		// * 0.25 = -1.
		for (int i = 0; i < 4; i++) {
			Vector3[] v = m.vertices;
			Host.Step();
			Vector3[] v2 = m.vertices;
			if (v[1].Equals(v2[1])) continue;
			changes++;
			float dy = shadow.position.y - s.player.transform.position.y;
			Assert.Equal((1 - Math.Min(dy - 3, 5)) * 0.25f, v2[1].x, 4);
			Assert.Equal(v2[1].x, v2[3].x);
		}
		Assert.Equal(2, changes);
		// Once the shadow is told it is invisible, its vertices must stay the same for 0.2 s.
		shadow.gameObject.SendMessage("OnBecameInvisible");
		Vector3[] still = m.vertices;
		Host.Run(0.2f);
		Assert.Equal(still, m.vertices);
	}
}
