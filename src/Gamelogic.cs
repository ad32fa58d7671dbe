/*
 * Runs the game as a scene-wide singleton. ChangeState moves between menu, play and results,
 * switching menus, player, music, camera and ads to match. The player's trigger hits call
 * AddScore, and every tenth point raises the stage and calls CreateParam, which rewrites the
 * shared StageParams object. CanGenerateNewWall blocks walls during the 1.5 s pause at each stage
 * start and once World counts ten walls. High score, play count, sound and ad flags are kept in
 * PlayerPrefs.
 */
using System;
using System.Collections;
using System.Collections.Generic;


using Random = UnityEngine.Random;
using UnityEngine;

public class Gamelogic : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake, which runs before any Start, so other components can use it from Start or
	/// Update; a later instance would replace it.
	/// </summary>
	public static Gamelogic	Instance = null;
	private void Awake		() { Instance = this;
								 Application.targetFrameRate = 55;
								 QualitySettings.vSyncCount = 1; }
	
	public enum eState { menu, ingame, results }

	public Player		player;
	public AudioSource	music, music2;
	public AudioSource	snd_die, snd_tap;
	
	public Menu_HUD	menu_hud;
	public Menu		menu;
	
	public List<Color>	colorPalette;
	
	[HideInInspector]
	public eState		state;
	
	private int			score;
	private int			stage, stageParamIdx;
	/// <summary>
	/// Seconds left of the pause at each stage start. It keeps falling below zero, and only its
	/// sign is read.
	/// </summary>
	private float		newStageTimeout;
	
	/// <summary>
	/// Only one instance exists, currentStageParam. CreateParam overwrites it in place, so a
	/// reference from GetStageParams always shows the current stage.
	/// </summary>
	public class StageParams
	{
		public enum Type { normal, fast, moving, scaling, moving_scaling }
		
		public Type		type;
		public string	name;
		public int		minStage, maxStage;
		/// <summary>
		/// minDist is always below maxDist: each type keeps minDist under the floor it gives
		/// maxDist, 3 for normal and fast, 3.5 for the others.
		/// </summary>
		public float	minDist, maxDist, speedScale;
		public float	movingWallChance;
		public float	scalingWallChance;
	}
	
	private StageParams				currentStageParam = new StageParams();
	private static int				adDisplayPlayCount;
	private static float			adDisplayPlayTime;
	private const int				AD_DISPLAY_PLAY_COUNT	= 2;
	private const float				AD_DISPLAY_PLAY_TIME	= 30f;
	/// <summary>
	/// Compared against in CreateParam to avoid repeating a type; CreateParam records each type it
	/// chooses here.
	/// </summary>
	private StageParams.Type		lastParamType;
	
	void Start()
	{
		ChangeState(eState.menu);
		
		if (GetPlayCount() < 5) {
			adDisplayPlayCount = 999;
			adDisplayPlayTime = 999;
		} else {
			adDisplayPlayCount = AD_DISPLAY_PLAY_COUNT;
			adDisplayPlayTime = AD_DISPLAY_PLAY_TIME;
		}
		
	}
	
	void Update()
	{
		// b records whether the timer was still running before this frame's decrement, so the
		// block below runs once, on the frame it drops below zero, and not on every later frame.
		bool	b = newStageTimeout >= 0;
		newStageTimeout -= Time.deltaTime;
		if (newStageTimeout < 0 && b) {
			// Zeroing World's count here lets CanGenerateNewWall allow walls again for the stage
			// now starting.
			World.Instance.generatedWalls = 0;
			menu_hud.HideStage();
		}
		
		adDisplayPlayTime -= Time.deltaTime;
	}

	public void ChangeState(eState st)
	{
		state = st;
		
		menu.gameObject		.SetActive(false);
		menu_hud.gameObject	.SetActive(false);
		menu_hud.HideScore();
		
		switch (state)
		{
		case eState.menu:	menu.gameObject		.SetActive(true);
							menu.SetToMenu(true);
							player.SetActive		(false);
							player.Init();
							music.Stop();
							if (IsSoundOn())
							music2.Play();					break;
							
		case eState.ingame:	menu_hud.gameObject	.SetActive(true);
							menu_hud.SetScore		(0);
							PluginManager.ads.ShowFullscreenAd(eAdNetwork.AdMob, "true");
							
							// Stage
							score = 0;
							stage = 1;
							stageParamIdx = 0;
							menu_hud.SetStage(stage, "focus!");
							newStageTimeout = 1.5f;
							CreateParam();
							
							player.Init();
							player.SetActive		(true);
							
							// Must follow CreateParam. Stage 1 is always normal, which takes 1.15
							// from the speed table.
							player.SetSpeedScale(GetStageParams().speedScale);
							
							Camera.main.GetComponent<PlayerCamera>()	.RestartPatch();
							World.Instance								.StartGame();
							if (IsSoundOn())
							music.Play();
							music2.Stop();
																		break;
																		
		case eState.results:
							bool	isBest = false;
							// Checked before saving, so only a strictly higher score counts as a
							// new best.
							if (score > GetHighscore()) {
								isBest = true;
								SetHighscore(score); }
							PluginManager.ads.ShowFullscreenAd(eAdNetwork.AdMob, "false");
							adDisplayPlayCount--;
							
							if (UnityEngine.Random.value < 0.35f)
							PluginManager.ads.ShowFullscreenAd(eAdNetwork.Chartboost);
							
							// Switching the player off also clears its isActive flag, so further
							// contacts from the same crash don't enter this case again.
							player.SetActive		(false);
							music.Stop();
							if (IsSoundOn())
							music2.Play();
							PlaySnd_Die();
							Camera.main.GetComponent<PlayerCamera>().Shake();
							menu.tap = 0;
							
							StartCoroutine(WaitAndShowResults(isBest));
																		break;
		}
	}
	
	
	/// <summary>
	/// Runs one second after a crash. It submits and tracks the score field as it stands then; that
	/// field only resets when play starts again. It then shows the menu with SetToMenu(false) and
	/// the score.
	/// </summary>
	IEnumerator WaitAndShowResults(bool isBest)
	{
		yield return new WaitForSeconds(1);
		
		PluginManager.social.SubmitScore(eLeaderboard.score, score);
		PluginManager.analytics.TrackEvent(eEvent.play, false);
		PluginManager.analytics.TrackEvent(eEvent.play, new Dictionary<string, string> { { "score", score.ToString() } }, false);
		
		menu.gameObject.SetActive(true);
		menu.SetToMenu(false);
		menu.SetScore(score, isBest);
	}
	
	public void PlaySnd_Tap		() { if (IsSoundOn()) snd_tap	.Play(); }
	public void PlaySnd_Die		() { if (IsSoundOn()) snd_die	.Play(); }
	
	
	/// <summary>
	/// Called for each trigger the player enters. Every tenth point starts a stage: score 10 gives
	/// stage 2 and score 20 gives stage 3. A new stage rolls fresh params, pauses walls for 1.5 s,
	/// shows the new label and applies the new speed.
	/// </summary>
	public void AddScore()
	{
		score++;
		menu_hud.SetScore(score);
		
		if (score%10 == 0) {
			stage++;
			Debug.Log("STAGE - "+stage);
			CreateParam();
			
			newStageTimeout = 1.5f;
			menu_hud.SetStage(stage, GetStageParams().name);
			player.SetSpeedScale(GetStageParams().speedScale);
		}
	}

	/// <summary>
	/// Picks a type by stage band, then fills currentStageParam with distances, speed, wall chances
	/// and a label. Stages 1–2 are normal; 3–4 pick fast 70% or moving 30%. Later bands skip a type
	/// equal to lastParamType and fall through to the next test. Example at stage 7 with last type
	/// moving and rnd 0.3: the fast test fails (0.3 ≥ 0.25), the moving test is blocked, and 0.3
	/// &lt; 0.75 picks scaling.
	/// </summary>
	private void CreateParam()
	{
		if (stage <= 2) {
			currentStageParam.type = StageParams.Type.normal;
		} else if (stage <= 4) {
			float rnd = Random.value;
			if (rnd < 0.7f)	currentStageParam.type = StageParams.Type.fast;
			else			currentStageParam.type = StageParams.Type.moving;
		} else if (stage <= 6) {
			float rnd = Random.value;
			// In this band fast wins on rnd < 0.4 even right after a fast stage; only the other
			// types are checked against lastParamType.
			if (rnd < 0.4f)
				currentStageParam.type = StageParams.Type.fast;
			else if (rnd < (0.4f+0.3f) && lastParamType != StageParams.Type.moving)
				currentStageParam.type = StageParams.Type.moving;
			else if (rnd < (0.4f+0.3f+0.2f) && lastParamType != StageParams.Type.scaling)
				currentStageParam.type = StageParams.Type.scaling;
			else if (lastParamType != StageParams.Type.moving_scaling)
				currentStageParam.type = StageParams.Type.moving_scaling;
			else
				currentStageParam.type = StageParams.Type.fast;
		} else if (stage <= 8) {
			float rnd = Random.value;
			if (rnd < 0.25f && lastParamType != StageParams.Type.fast)
				currentStageParam.type = StageParams.Type.fast;
			else if (rnd < 0.5f && lastParamType != StageParams.Type.moving)
				currentStageParam.type = StageParams.Type.moving;
			else if (rnd < 0.75f && lastParamType != StageParams.Type.scaling)
				currentStageParam.type = StageParams.Type.scaling;
			else if (lastParamType != StageParams.Type.moving_scaling)
				currentStageParam.type = StageParams.Type.moving_scaling;
			else
				currentStageParam.type = StageParams.Type.fast;
		} else {
			// From stage 9 the cut points are 0.33, 0.65 and 0.87.
			float rnd = Random.value;
			if (rnd < 0.33f && lastParamType != StageParams.Type.fast)
				currentStageParam.type = StageParams.Type.fast;
			else if (rnd < (0.33f+0.32f) && lastParamType != StageParams.Type.moving)
				currentStageParam.type = StageParams.Type.moving;
			else if (rnd < (0.33f+0.32f+0.22f) && lastParamType != StageParams.Type.scaling)
				currentStageParam.type = StageParams.Type.scaling;
			else if (lastParamType != StageParams.Type.moving_scaling)
				currentStageParam.type = StageParams.Type.moving_scaling;
			else
				currentStageParam.type = StageParams.Type.fast;
		}
		// Recorded after the choice so the next call can avoid repeating it.
		lastParamType = currentStageParam.type;
		
		
		switch (currentStageParam.type)
		{
			case StageParams.Type.normal:
			case StageParams.Type.fast:
				// Each bound subtracts stage times its own random 0.03–0.07 and is then floored.
				// At stage 10 minDist lands in 2.3–2.7; from stage 15 it can reach the floor of 2.
				currentStageParam.minDist	= Mathf.Max(2, 3 - stage * Random.Range(0.03f, 0.07f));
				currentStageParam.maxDist	= Mathf.Max(3, 4 - stage * Random.Range(0.03f, 0.07f));
				
				float[] speedScales = {1, 1.15f, 1.2f, 1.25f, 1.3f, 1.35f, 1.4f, 1.43f, 1.47f, 1.5f, 1.52f, 1.55f, 1.575f, 1.6f, 1.625f, 1.65f, 1.7f, 1.73f, 1.76f, 1.8f, 1.9f, 2.0f};
				// Indexed by stage and capped at the last entry: stage 1 gets 1.15, stage 4 gets
				// 1.3, and stage 21 or later gets 2.0.
				currentStageParam.speedScale		= speedScales[Mathf.Min(stage, speedScales.Length-1)];
				
				currentStageParam.movingWallChance	= 0;
				currentStageParam.scalingWallChance	= 0;
				
				currentStageParam.name		= "fast";
				if (stage > 4)	currentStageParam.name = "faster!";
				if (stage > 8)	currentStageParam.name = "fastest!";
				if (stage > 11)	currentStageParam.name = "lightspeed";
				break;
			
			case StageParams.Type.moving:
				currentStageParam.minDist	= Mathf.Max(2.5f, 3.5f - stage * Random.Range(0.03f, 0.07f));
				currentStageParam.maxDist	= Mathf.Max(3.5f, 4.5f - stage * Random.Range(0.03f, 0.07f));
				
				float[] movingSpeedScales = {1, 1.04f, 1.08f, 1.12f, 1.16f, 1.2f, 1.24f, 1.28f, 1.32f, 1.36f, 1.39f, 1.42f, 1.44f, 1.46f, 1.49f, 1.52f, 1.55f, 1.57f, 1.6f, 1.65f, 1.7f, 1.75f};
				currentStageParam.speedScale		= movingSpeedScales[Mathf.Min(stage, movingSpeedScales.Length-1)];
				
				float movingRoll = Random.value;
				// The odds of every wall moving grow with stage. At stage 10, movingRoll < 0.4
				// gives 1, and 0.4–0.7 gives 0.5–0.75.
				if (movingRoll < 0.1f + stage*0.03f)		currentStageParam.movingWallChance	= 1;
				else if (movingRoll < 0.4f + stage*0.03f)	currentStageParam.movingWallChance	= Random.Range(0.5f, 0.75f);
				else										currentStageParam.movingWallChance	= Random.Range(0.2f, 0.4f);
				
				currentStageParam.scalingWallChance	= 0;
				currentStageParam.name = "tricky";
				break;
				
			case StageParams.Type.scaling:
				currentStageParam.minDist	= Mathf.Max(2.5f, 3.5f - stage * Random.Range(0.03f, 0.07f));
				currentStageParam.maxDist	= Mathf.Max(3.5f, 4.5f - stage * Random.Range(0.03f, 0.07f));
				float[] scalingSpeedScales = {1, 1.04f, 1.08f, 1.12f, 1.16f, 1.2f, 1.24f, 1.28f, 1.32f, 1.36f, 1.39f, 1.42f, 1.44f, 1.46f, 1.49f, 1.52f, 1.55f, 1.57f, 1.6f, 1.65f, 1.7f, 1.75f};
				currentStageParam.speedScale		= scalingSpeedScales[Mathf.Min(stage, scalingSpeedScales.Length-1)];
				
				float scalingRoll = Random.value;
				// Scaling stages use the same stage-growing moving-wall roll as moving stages,
				// then set scalingWallChance to 1.
				if (scalingRoll < 0.1f + stage*0.03f)		currentStageParam.movingWallChance	= 1;
				else if (scalingRoll < 0.4f + stage*0.03f)	currentStageParam.movingWallChance	= Random.Range(0.5f, 0.75f);
				else										currentStageParam.movingWallChance	= Random.Range(0.2f, 0.4f);
				
				currentStageParam.scalingWallChance	= 1;	
				currentStageParam.name = "focus!";
				break;
				
			case StageParams.Type.moving_scaling:
				currentStageParam.minDist	= Mathf.Max(2.5f, 3.5f - stage * Random.Range(0.03f, 0.07f));
				currentStageParam.maxDist	= Mathf.Max(3.5f, 4.5f - stage * Random.Range(0.03f, 0.07f));
				
				float[] movingScalingSpeedScales = {1, 1.037f, 1.074f, 1.111f, 1.148f, 1.185f, 1.222f, 1.259f, 1.296f, 1.333f, 1.363f, 1.393f, 1.423f, 1.455f, 1.485f, 1.52f, 1.56f, 1.6f, 1.65f, 1.7f, 1.75f, 1.8f};
				currentStageParam.speedScale		= movingScalingSpeedScales[Mathf.Min(stage, movingScalingSpeedScales.Length-1)];
				
				float movingScalingRoll = Random.value;
				if (movingScalingRoll < 0.1f + stage*0.03f)			currentStageParam.movingWallChance	= 1;
				else if (movingScalingRoll < 0.4f + stage*0.03f)	currentStageParam.movingWallChance	= Random.Range(0.5f, 0.75f);
				else												currentStageParam.movingWallChance	= Random.Range(0.2f, 0.4f);
				
				// A second, independent roll: 0.5–0.75 on a 30% chance, otherwise 0.2–0.4. Unlike
				// the moving roll, it doesn't grow with stage.
				movingScalingRoll = Random.value;
				if (movingScalingRoll < 0.3f )									currentStageParam.scalingWallChance	= Random.Range(0.5f, 0.75f);
				else									currentStageParam.scalingWallChance	= Random.Range(0.2f, 0.4f);
				
				currentStageParam.name		= "hard";
				if (stage > 4)	currentStageParam.name = "harder";
				if (stage > 8)	currentStageParam.name = "hardest";
				if (stage > 11)	currentStageParam.name = "insane";
				break;
		}
		
		// At a tap count of exactly 5 the label is replaced with DisplayText output. ChangeState
		// sets the count to 0 on each results screen.
		if (menu.tap == 5) {
			currentStageParam.name = DisplayText("7-.qW.)W");
		}
	}
	
	
	/// <summary>
	/// Finds each character of txt in b and replaces it with the character at the same index in a.
	/// Every character must occur in b; otherwise IndexOf returns -1 and the lookup throws.
	/// </summary>
	private string DisplayText(string txt)
	{
		char[] c = txt.ToCharArray();
		char[] a = "abcdefhijklmnopqrstuvwxy,! ".ToCharArray();
		char[] b = "qwe$ß'!WXCt%)-+1234567890,.u".ToCharArray();
		
		for (int i = 0; i < c.Length; i++) {
			c[i] = a[Array.IndexOf(b, c[i])];
		}
		
		return new string(c);
	}
	
	/// <summary>
	/// Needs both conditions: the stage-start pause is over, and World reports fewer than 10 walls
	/// since Update last zeroed its count.
	/// </summary>
	public bool CanGenerateNewWall	()	{ return (newStageTimeout <= 0) && (World.Instance.generatedWalls < 10); }
	
	public StageParams GetStageParams()	{ return currentStageParam; }
	
	/// <summary>
	/// When a key is missing, score and plays read as 0, sound as on, and ads as not removed.
	/// </summary>
	public int		GetHighscore() { return PlayerPrefs.GetInt("Score", 0); }
	public void		SetHighscore(int val) { PlayerPrefs.SetInt("Score", val); }
	
	public int		GetPlayCount() { return PlayerPrefs.GetInt("Plays", 0); }
	public void		SetPlayCount(int val) { PlayerPrefs.SetInt("Plays", val); }
	
	public bool		IsSoundOn()	{ return PlayerPrefs.GetInt("OptS", 1) == 1; }
	public void		SetRemoveAds(int i) { PlayerPrefs.SetInt("Ads", i); }
	public bool		IsAdsRemoved()	{ return PlayerPrefs.GetInt("Ads", 0) == 1; }
	
	/// <summary>
	/// Saves the choice and starts or stops music2 straight away; music only starts through
	/// ChangeState.
	/// </summary>
	public void	SetSoundOn(bool s)
	{
		PlayerPrefs.SetInt("OptS", s ? 1 : 0);
		
		if (music != null) {
			if (s)	music2.Play();
			else	music2.Stop();
		}
	}
}
