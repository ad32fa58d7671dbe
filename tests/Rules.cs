/*
 * xUnit tests for the stage and wall generation rules in Gamelogic and World, and for how the menu
 * handles button events. Some tests reach private state by reflection, while others drive real
 * play through the Game and Host helpers. Results are then read back from scene objects, reflected
 * fields and PlayerPrefs.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;
using Type = Gamelogic.StageParams.Type;

public class Rules
{
	const BindingFlags Private = BindingFlags.Instance | BindingFlags.NonPublic;

	/// <summary>
	/// Writes the stage field directly, then calls CreateParam, so each call draws fresh
	/// StageParams for that stage without playing up to it. Repeated calls sample its randomness.
	/// </summary>
	static Gamelogic.StageParams Roll(Gamelogic g, int stage)
	{
		typeof(Gamelogic).GetField("stage", Private).SetValue(g, stage);
		typeof(Gamelogic).GetMethod("CreateParam", Private).Invoke(g, null);
		return g.GetStageParams();
	}

	[Fact]
	public void StageBandsGiveTheirTypesAndNames()
	{
		Gamelogic g = Game.Start().gamelogic;
		foreach (int[] band in new[] { new[] { 1, 2 }, new[] { 3, 4 }, new[] { 5, 8 }, new[] { 9, 14 } }) {
			HashSet<Type> seen = new HashSet<Type>();
			for (int stage = band[0]; stage <= band[1]; stage++)
				for (int i = 0; i < 100; i++) {
					Gamelogic.StageParams p = Roll(g, stage);
					seen.Add(p.type);
					string[] names = p.type == Type.moving ? new[] { "tricky" } : p.type == Type.scaling ? new[] { "focus!" }
						: p.type == Type.moving_scaling ? new[] { "hard", "harder", "hardest", "insane" } : new[] { "fast", "faster!", "fastest!", "lightspeed" };
					// The name index grows at stages 5, 9 and 12 and is clamped to the list
					// length, so single-name types always use index 0. For example, fast at stage
					// 10 gives index 2 ("fastest!"), and moving at stage 12 gives min(0, 3) = 0
					// ("tricky").
					Assert.Equal(names[System.Math.Min(names.Length - 1, stage > 11 ? 3 : stage > 8 ? 2 : stage > 4 ? 1 : 0)], p.name);
				}
			// With 100 rolls per stage, each allowed type is expected to appear, so the sorted set
			// must match exactly.
			Type[] expected = band[0] == 1 ? new[] { Type.normal } : band[0] == 3 ? new[] { Type.fast, Type.moving }
				: new[] { Type.fast, Type.moving, Type.scaling, Type.moving_scaling };
			Assert.Equal(expected, seen.OrderBy(t => t));
		}
	}

	[Fact]
	public void SpeedTablesHoldAtTheirLastEntry()
	{
		Gamelogic g = Game.Start().gamelogic;
		Dictionary<Type, float> last = new Dictionary<Type, float> { { Type.fast, 2.0f }, { Type.moving, 1.75f }, { Type.scaling, 1.75f }, { Type.moving_scaling, 1.8f } };
		for (int i = 0; i < 50; i++) {
			// Stages 21 to 70 are expected to return the final speedScale for every type.
			Gamelogic.StageParams p = Roll(g, 21 + i);
			Assert.Equal(last[p.type], p.speedScale);
		}
	}

	[Fact]
	public void NoStageTypeRepeatsFromStageSeven()
	{
		Scene s = Game.Play();
		List<Type> types = new List<Type>();
		for (int score = 1; score <= 400; score++) {
			s.gamelogic.AddScore();
			if (score % 10 == 0) types.Add(s.gamelogic.GetStageParams().type);
		}
		// types[k] is stage k + 2.
		for (int k = 6; k < types.Count; k++) Assert.NotEqual(types[k - 1], types[k]);
	}

	[Fact]
	public void RepeatedSideLosesAQuarterOfItsChance()
	{
		Scene s = Game.Play();
		SortedDictionary<float, Wall.eSide> sides = new SortedDictionary<float, Wall.eSide>();
		for (int i = 0; i < 1500; i++) {
			// Resetting the counter keeps generation going on each step. Keying by y puts the
			// walls in spawn order and overwrites walls that are seen again.
			s.world.generatedWalls = 0;
			Host.Step();
			foreach (Wall w in Game.Walls()) sides[w.transform.position.y] = w.side;
		}
		Wall.eSide[] seq = sides.Values.ToArray();
		int run = 1, longest = 1;
		for (int i = 1; i < seq.Length; i++) {
			run = seq[i] == seq[i - 1] ? run + 1 : 1;
			longest = System.Math.Max(longest, run);
		}
		Assert.InRange(longest, 2, 4);
		float[] chance = (float[])typeof(World).GetField("genChance", Private).GetValue(s.world);
		// The last side's chance should be 1 - 0.25 × its final run, so a run of 3 gives 0.25, and
		// every other side stays at 1.
		for (int side = 0; side < 3; side++)
			Assert.Equal(side == (int)seq[seq.Length - 1] ? 1 - 0.25f * run : 1, chance[side]);
	}

	[Fact]
	public void TiedScoreIsNoNewBest()
	{
		Scene s = Game.Start();
		PlayerPrefs.SetInt("Score", 4);
		Game.Press(s.menu.btnPlay);
		// Scoring exactly the stored best of 4 must leave lblHighscore2 at "0".
		Game.Pass(s, 4);
		Game.Hit(s);
		Host.Run(1.1f);
		Assert.Equal("4", s.menu.lblScore.Text);
		Assert.Equal("0", s.menu.lblHighscore2.Text);
	}

	[Fact]
	public void HandlersIgnoreOtherPointerEvents()
	{
		Scene s = Game.Start();
		Menu m = s.menu;
		// Only PRESS events are sent, so state, panels, saved prefs, tap count, sound and log must
		// all stay unchanged.
		foreach (UIButton b in new[] { m.btnPlay, m.btnLeaderboard, m.btnOptions, m.btnMoreGames, m.btnSound, m.btnFake, m.btnOptionsBack, m.btnRemoveAds })
			b.Send(POINTER_INFO.INPUT_EVENT.PRESS);
		Host.Step();
		Assert.Equal(Gamelogic.eState.menu, s.gamelogic.state);
		Assert.True(m.compMenu.activeSelf && !m.compOptions.activeSelf);
		Assert.Equal(-1, PlayerPrefs.GetInt("OptS", -1));
		Assert.Equal(-1, PlayerPrefs.GetInt("Ads", -1));
		Assert.Equal(0, m.tap);
		Assert.False(s.gamelogic.snd_tap.isPlaying);
		Assert.DoesNotContain("PluginManager", Game.Log.ToString());
	}
}
