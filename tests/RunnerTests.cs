/*
 * xUnit tests drive the runner scene one frame at a time through Engine, then check positions,
 * animations, audio and text after fixed spans of simulated time. Each test gets a new instance,
 * and its constructor resets the engine and seeds the random generator, so spawns and star scales
 * repeat from run to run. The helpers build on each other: Play runs whole frames, StartRun
 * presses start and waits, Tap presses and releases, GroundAt finds the block under an x, and Fall
 * cuts a hole under the player. Most tests call Calm before StartRun so random obstacles can't
 * upset their timing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>The runner's jobs, played through the example's scene.</summary>
public class RunnerTests
{
	/// <summary>
	/// One frame at 60 fps, so N seconds of Play is Math.Round(N * 60) frames; for example, 0.55 s
	/// gives 33 frames.
	/// </summary>
	const float Step = 1 / 60f;
	/// <summary>
	/// The mouse position sent with every press and release in these tests.
	/// </summary>
	static readonly Vector3 Center = new Vector3(400, 240, 0);
	readonly RunnerScene scene;

	public RunnerTests()
	{
		// The reset comes before the scene is built, and the fixed seed makes random spawns the
		// same on every run.
		Engine.Reset();
		UnityEngine.Random.seed = 3;
		scene = new RunnerScene();
	}

	static void Play(float seconds)
	{
		for (int i = 0; i < Math.Round(seconds / Step); i++) Engine.Frame(Step);
	}

	/// <summary>No obstacle or ditch comes by itself.</summary>
	void Calm() { scene.Terrain._obstacle_spawn_rate = 1000; }

	/// <summary>
	/// The first test shows the distance label appearing between 0.45 s and 0.55 s after the press,
	/// so a run is under way once this returns.
	/// </summary>
	void StartRun()
	{
		RunnerScene.Press(scene.StartButton);
		Play(0.55f);
	}

	/// <summary>
	/// Two frames: held for one frame, released for the next.
	/// </summary>
	void Tap()
	{
		Engine.SetMouse(true, Center);
		Engine.Frame(Step);
		Engine.SetMouse(false, Center);
		Engine.Frame(Step);
	}

	internal static List<GameObject> Active(Component parent)
	{
		// Recycled children are inactive and left out, and the list is sorted by x, so index 0 is
		// the leftmost block.
		return parent.transform._children.Select(t => t.gameObject).Where(go => go.activeSelf).OrderBy(go => go.transform.position.x).ToList();
	}

	static GameObject GroundAt(float x)
	{
		// Casts from y 5 down to y -5, masked to the ground layer, and returns the block the line
		// hits first.
		return Physics2D.Linecast(new Vector2(x, 5), new Vector2(x, -5), 1 << RunnerScene.GroundLayer).collider.gameObject;
	}

	/// <summary>Takes away the ground under the player and the block after it.</summary>
	void Fall()
	{
		// Ground blocks are 10 apart, so recycling this block and the next leaves a hole 20 wide;
		// the 2 s of play covers the fall, the death and the popup, which appears about 1.1 s
		// after death.
		float x = scene.Player.transform.position.x;
		GameObject next = GroundAt(x + 10);
		GroundAt(x).GetComponent<XDRecycableObject>().RecycleMe();
		next.GetComponent<XDRecycableObject>().RecycleMe();
		Play(2);
	}

	/// <summary>
	/// Death is read from the player's death animation, not from a flag.
	/// </summary>
	bool Dead { get { return scene.Player._animated_char.animation.IsPlaying("PlayerDeath"); } }

	[Fact]
	public void StartingARunSetsEverythingGoing()
	{
		// Before the press the camera stays left of zero.
		Play(2);
		Assert.True(scene.Camera.transform.position.x < 0);
		RunnerScene.Press(scene.StartButton);
		// 0.45 s and then 0.55 s after the press bracket the moment the distance label appears.
		Play(0.45f);
		Assert.False(scene.Distance.gameObject.activeSelf);
		Play(0.1f);
		Assert.True(scene.Distance.gameObject.activeSelf);
		Assert.InRange(Player.Speed, 12, 12.05);
		Transform ground = GroundAt(0).transform;
		float x = ground.position.x;
		// Over one second the speed grows from 12 to about 12.3, and the ground moves left by
		// about as much as the distance shows, so the world scrolls past the player.
		Play(1);
		Assert.InRange(Player.Speed, 12.28, 12.35);
		Assert.Equal("Distance: 12m", scene.Distance.text);
		Assert.InRange(x - ground.position.x, 12, 12.4);
		Assert.True(scene.TapText.renderer.enabled);
		// A scale other than 1 shows the tap hint is being scaled while it is shown.
		Assert.NotEqual(1, scene.TapText.transform.localScale.x);
		Assert.True(scene.Ent._animated_char.animation.IsPlaying("EntWalk"));
		Play(1.5f);
		Assert.InRange(scene.Camera.transform.position.x, 3.8f, 4);
		// The first tap of the run hides the hint.
		Tap();
		Assert.False(scene.TapText.renderer.enabled);
	}

	/// <summary>
	/// Holds the press for `held` frames, then runs frames until the player can jump again, up to
	/// 300 frames. At least five frames always run, so the loop doesn't stop before the jump has
	/// left the ground. Returns the highest y seen after the release.
	/// </summary>
	float Jump(int held)
	{
		AudioSource steps = scene.PlayerSteps.GetComponent<AudioSource>();
		Engine.SetMouse(true, Center);
		Engine.Frame(Step);
		Assert.True(scene.Player._jump_sound.isPlaying);
		Assert.True(scene.Player._animated_char.animation.IsPlaying("LJ_Jump"));
		for (int i = 1; i < held; i++) Engine.Frame(Step);
		Engine.SetMouse(false, Center);
		float peak = 0;
		for (int i = 0; i < 300 && (i < 5 || !scene.Player._can_jump); i++)
		{
			Engine.Frame(Step);
			peak = Math.Max(peak, scene.Player.transform.position.y);
			// Checked only at frame 20, while the player is in the air: no run particles, no
			// steps, and a second tap lowers the vertical velocity.
			if (i != 20) continue;
			Assert.Equal(0, scene.Player._run_particles.particleSystem.emissionRate);
			Assert.False(steps.isPlaying);
			float vy = scene.Player.rigidbody2D.velocity.y;
			Tap();
			Assert.True(scene.Player.rigidbody2D.velocity.y < vy);
		}
		// After landing, the run animation and four particles per unit of emission come back.
		Assert.True(scene.Player._animated_char.animation.IsPlaying("LJ_Run"));
		Assert.Equal(4, scene.Player._run_particles.particleSystem.emissionRate);
		return peak;
	}

	[Fact]
	public void APressOnTheGroundJumpsAndAHeldOneGoesHigher()
	{
		Calm();
		StartRun();
		float tapped = Jump(1);
		// A one-frame tap peaks between 4 and 5.5; a 30-frame hold goes more than one unit higher.
		Assert.InRange(tapped, 4, 5.5f);
		Assert.True(Jump(30) > tapped + 1);
	}

	[Fact]
	public void TheGroundIsAnEndlessChainWithObstaclesAndDitches()
	{
		Play(3);
		List<GameObject> blocks = Active(scene.GroundPool);
		// Before the run, six blocks sit exactly 10 apart.
		Assert.Equal(6, blocks.Count);
		for (int i = 1; i < blocks.Count; i++) Assert.Equal(10, blocks[i].transform.position.x - blocks[i - 1].transform.position.x, 2);
		// A low rate brings obstacles and ditches within the 600-frame limit.
		scene.Terrain._obstacle_spawn_rate = 0.5f;
		StartRun();
		// 99 means no log has been measured yet; the loop stops once both values are set or after
		// 600 frames.
		float gap = 0, log_offset = 99;
		for (int i = 0; i < 600 && (gap == 0 || log_offset == 99); i++)
		{
			Engine.Frame(Step);
			List<GameObject> right = Active(scene.Terrain._curved_right_pool), left = Active(scene.Terrain._curved_left_pool);
			foreach (GameObject edge in left)
			{
				float x = edge.transform.position.x;
				// Lists are sorted by x, so the last assignment uses the nearest right edge before
				// this left edge; subtracting the block width of 10 leaves the ditch, e.g. edges
				// at 0 and 15.5 give 5.5.
				foreach (GameObject before in right.Where(r => r.transform.position.x < x)) gap = x - before.transform.position.x - 10;
			}
			foreach (GameObject log in Active(scene.ObstaclePool))
			{
				// A log must sit within 5 of the centre of the block beneath it, which is half a
				// block.
				log_offset = Math.Abs(GroundAt(log.transform.position.x).transform.position.x - log.transform.position.x);
			}
		}
		Assert.InRange(gap, 5, 6.1f);
		Assert.InRange(log_offset, 0, 5);
		Assert.True(scene.Terrain._ditch_size > 5);
	}

	[Fact]
	public void AnObstacleSlowsThePlayerAndSetsTheEntChasing()
	{
		Calm();
		StartRun();
		Play(8);
		float speed = Player.Speed;
		// A log placed at x 0 is in the player's path, and hitting it deactivates the log and cuts
		// the speed to three quarters.
		GameObject log = scene.ObstaclePool.GetGameObject(new Vector3(0, 1.5f, 0));
		Play(0.5f);
		Assert.False(log.activeSelf);
		Assert.InRange(Player.Speed, speed * 0.75f, speed * 0.75f + 0.2f);
		float ent_x = scene.Ent.transform.position.x;
		Play(1.5f);
		// After the hit, the Ent closes in by about 2.5 units in 1.5 s while the camera swings
		// left to show it.
		Assert.InRange(scene.Ent.transform.position.x - ent_x, 2.2f, 2.8f);
		Assert.InRange(scene.Camera.transform.position.x, -4.7f, -4.5f);
		scene.ObstaclePool.GetGameObject(new Vector3(0, 1.5f, 0));
		Play(0.5f);
		// A second hit brings the speed down to about 10.
		Assert.InRange(Player.Speed, 10, 10.2f);
	}

	[Fact]
	public void TheEntCatchesThePlayerOnTheGround()
	{
		Calm();
		StartRun();
		EntMover.Enable();
		// Runs at most 600 frames (10 s) for the Ent to catch up.
		for (int i = 0; i < 600 && !Dead; i++) Engine.Frame(Step);
		Assert.True(Dead);
		Assert.True(scene.Ent._animated_char.animation.IsPlaying("EntAttack"));
		Assert.True(scene.Ent._attacking_sound.isPlaying);
		// The popup appears between 0.9 s and 1.1 s after death.
		Play(0.9f);
		Assert.False(scene.Popup.activeSelf);
		Play(0.2f);
		Assert.True(scene.Popup.activeSelf);
	}

	[Fact]
	public void AnEntReachingThePlayerInTheAirWaitsForTheLanding()
	{
		Calm();
		StartRun();
		Tap();
		Play(0.3f);
		// The Ent is put one unit behind a player still in the air; death must come 0.7 s to 0.9 s
		// after landing, not at once.
		scene.Ent.transform.position = scene.Player.transform.position - new Vector3(1, 0, 0);
		while (!scene.Player._can_jump) Engine.Frame(Step);
		Play(0.7f);
		Assert.False(Dead);
		Play(0.2f);
		Assert.True(Dead);
	}

	[Fact]
	public void AnEntLeftBehindHidesAgain()
	{
		Calm();
		StartRun();
		Play(2);
		// With no catch-up speed, the Ent falls behind; the camera first turns back, then returns
		// past 3.8 once the Ent is at -15 or further.
		scene.Ent._catchup_speed = 0;
		EntMover.Enable();
		Play(1.5f);
		Assert.True(scene.Camera.transform.position.x < -4.5f);
		Play(4.5f);
		Assert.True(scene.Ent.transform.position.x <= -15);
		Play(1.5f);
		Assert.True(scene.Camera.transform.position.x > 3.8f);
		EntMover.Enable();
		// Enabling again puts the Ent back at its start x, the same value a retry gives.
		Assert.Equal(-11.33f, scene.Ent.transform.position.x, 2);
	}

	[Fact]
	public void TheEntJumpsAGapAndComesDownToWalkOn()
	{
		Play(0.1f);
		// Three units ahead of the Ent, so it meets the two-block hole soon after this; the run is
		// never started here.
		float probe = scene.Ent.transform.position.x + 3;
		GameObject next = GroundAt(probe + 10);
		GroundAt(probe).GetComponent<XDRecycableObject>().RecycleMe();
		next.GetComponent<XDRecycableObject>().RecycleMe();
		Play(0.3f);
		// Meeting the hole, the Ent jumps to y 5 and then comes down to y 3, walking again.
		Assert.Equal(5, scene.Ent.transform.position.y, 0);
		Assert.True(scene.Ent._animated_char.animation.IsPlaying("EntJump"));
		Play(1.5f);
		Assert.Equal(3, scene.Ent.transform.position.y, 1);
		Assert.True(scene.Ent._animated_char.animation.IsPlaying("EntWalk"));
		// Ground back before the top of the jump brings it down as well.
		GroundAt(probe).GetComponent<XDRecycableObject>().RecycleMe();
		Play(0.1f);
		scene.GroundPool.GetGameObject(new Vector3(probe, 0, 0));
		Play(1);
		Assert.Equal(3, scene.Ent.transform.position.y, 1);
		Assert.True(scene.Ent._animated_char.animation.IsPlaying("EntWalk"));
	}

	[Fact]
	public void APlayerFallingDownADitchDies()
	{
		Calm();
		StartRun();
		Fall();
		// The player ends up below its floor height.
		Assert.True(scene.Player.transform.position.y < scene.Player._floor);
		Assert.True(Dead);
		Assert.True(scene.Popup.activeSelf);
	}

	[Fact]
	public void GameOverShowsTheScoreAndKeepsTheBest()
	{
		Calm();
		StartRun();
		Play(2);
		Fall();
		// The best distance is stored in PlayerPrefs under "BestDistance"; a new best is shown in
		// green.
		int score = PlayerPrefs.GetInt("BestDistance");
		Assert.InRange(score, 24, 60);
		Assert.Equal("Your Score: " + score + "m", scene.YourScore.text);
		Assert.Equal("Best Score: " + score + "m", scene.BestScore.text);
		Assert.Equal(Color.green, scene.BestScore.color);
		// On game over the music is silenced, the steps stop and the hint is hidden.
		Assert.Equal(0, scene.Music.GetComponent<AudioSource>().volume);
		Assert.False(scene.PlayerSteps.GetComponent<AudioSource>().isPlaying);
		Assert.False(scene.TapText.renderer.enabled);
		Transform ground = Active(scene.GroundPool)[0].transform;
		float x = ground.position.x;
		Play(0.5f);
		// The ground no longer scrolls once the game is over.
		Assert.Equal(x, ground.position.x);
	}

	[Theory]
	[InlineData(0, "yellow")]
	[InlineData(50, "red")]
	public void AScoreNotAboveTheBestShowsTheBestInItsColour(int above, string colour)
	{
		StartRun();
		Play(1);
		// Splitting "Distance: 12m" on space and 'm' gives "Distance:", "12" and "", so index 1 is
		// the number.
		int distance = int.Parse(scene.Distance.text.Split(' ', 'm')[1]);
		PlayerPrefs.SetInt("BestDistance", distance + above);
		// The message alone ends the game, without the player dying.
		scene.Root.BroadcastMessage("OnPlayerDeath");
		Assert.Equal("Best Score: " + (distance + above) + "m", scene.BestScore.text);
		// Equalling the best shows yellow, falling short shows red, and the stored best is kept.
		Assert.Equal(colour == "red" ? Color.red : Color.yellow, scene.BestScore.color);
		Assert.Equal(distance + above, PlayerPrefs.GetInt("BestDistance"));
	}

	[Fact]
	public void RetryPutsEverythingBackAndStartsAgain()
	{
		Calm();
		StartRun();
		Play(2);
		// This log must be cleared by the retry.
		scene.ObstaclePool.GetGameObject(new Vector3(30, 1.5f, 0));
		Fall();
		int best = PlayerPrefs.GetInt("BestDistance");
		RunnerScene.Press(scene.RetryButton);
		while (Player.Speed < 1) Engine.Frame(Step);
		Assert.Equal(best, scene.Marker.transform.position.x);
		Play(0.05f);
		Assert.Equal(-2.67f, scene.Player.transform.position.x, 2);
		Assert.Equal(2, scene.Player.transform.position.y, 1);
		Assert.Equal(-11.33f, scene.Ent.transform.position.x, 2);
		Assert.Equal(4, scene.Camera.transform.position.x);
		Assert.InRange(scene.Terrain._ditch_size, 5, 5.01f);
		Assert.Equal(0.8f, scene.Music.GetComponent<AudioSource>().volume);
		Assert.InRange(Player.Speed, 12, 12.05f);
		Assert.Equal("Distance: 0m", scene.Distance.text);
		Assert.Empty(Active(scene.ObstaclePool));
		List<GameObject> blocks = Active(scene.GroundPool);
		Assert.Equal(6, blocks.Count);
		Assert.InRange(blocks[0].transform.position.x, -11, -10);
	}

	[Fact]
	public void StarsDriftAtTheirOwnSpeedAndTheBackTerrainAtThreeQuarters()
	{
		// Ten stars between heights 5 and 8; those after the leftmost have varied scales between
		// 0.25 and 1.
		Play(0.1f);
		List<GameObject> stars = Active(scene.StarPool);
		Assert.Equal(10, stars.Count);
		Assert.All(stars, s => Assert.InRange(s.transform.position.y, 5, 8));
		Assert.All(stars.Skip(1), s => Assert.InRange(s.transform.localScale.x, 0.25f, 1));
		Assert.True(stars.Skip(1).Select(s => s.transform.localScale.x).Distinct().Count() > 1);
		scene.Root.BroadcastMessage("OnPlayerDeath");
		float[] xs = stars.Select(s => s.transform.position.x).ToArray();
		float back = scene.BackTerrain.transform.position.x, speed = Player.Speed;
		Play(1);
		for (int i = 0; i < stars.Count; i++)
		{
			// After death, stars still drift left, by 1 unit a second, or 2 for those named Fast;
			// the back terrain moves at three quarters of the speed read after the death.
			Assert.Equal(stars[i].name.StartsWith("Fast") ? 2 : 1, xs[i] - stars[i].transform.position.x, 1);
		}
		Assert.Equal(speed * 0.75f, back - scene.BackTerrain.transform.position.x, 1);
		// A star pushed far off to the left is recycled and a new one takes its place, so ten stay
		// active.
		stars[0].transform.position = new Vector3(-40, 6, 0);
		Play(0.1f);
		Assert.False(stars[0].activeSelf);
		Assert.Equal(10, Active(scene.StarPool).Count);
	}

	/// <summary>
	/// Each footstep sets a new pitch between 0.9 and 1.1, so a change in pitch marks a step; its
	/// time and clip are recorded.
	/// </summary>
	static List<float> Steps(FootstepSounds steps, float seconds, List<AudioClip> clips)
	{
		AudioSource source = steps.GetComponent<AudioSource>();
		List<float> times = new List<float>();
		float pitch = source.pitch;
		for (int i = 0; i < Math.Round(seconds / Step); i++)
		{
			Engine.Frame(Step);
			if (source.pitch == pitch) continue;
			pitch = source.pitch;
			Assert.InRange(pitch, 0.9f, 1.1f);
			times.Add(Time.time);
			clips.Add(source.clip);
		}
		return times;
	}

	[Fact]
	public void FootstepsPlayEachClipOnceBeforeAnyRepeats()
	{
		Calm();
		List<AudioClip> clips = new List<AudioClip>();
		List<float> times = Steps(scene.PlayerSteps, 3, clips);
		Assert.InRange(times.Count, 9, 11);
		// Before the run the player steps about every 0.3 s, and each group of three clips has no
		// repeats.
		Assert.All(times.Skip(1).Zip(times, (b, a) => b - a), d => Assert.Equal(0.3f, d, 1));
		Assert.Equal(3, clips.Take(3).Distinct().Count());
		Assert.Equal(3, clips.Skip(3).Take(3).Distinct().Count());
		// The Ent's steps play before the run and are silent once it has been under way for a
		// second.
		Assert.NotEmpty(Steps(scene.EntSteps, 1, clips));
		StartRun();
		Play(1);
		Assert.Empty(Steps(scene.EntSteps, 1, clips));
		// Landing starts the steps again, each clip once before any repeats.
		for (int jump = 0; jump < 3; jump++)
		{
			Tap();
			clips.Clear();
			// After each tap and landing, 2.2 s holds exactly three steps, all with different
			// clips.
			Steps(scene.PlayerSteps, 2.2f, clips);
			Assert.Equal(3, clips.Count);
			Assert.Equal(3, clips.Distinct().Count());
		}
	}
}
