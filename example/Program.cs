using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Plays the runner: presses Start, taps at the run times given in seconds, prints the distance and
/// speed each second and the events as they happen; at the game-over popup it presses Retry, plays
/// one more round with the same taps and exits.
/// Usage: dotnet run --project example -- 1.5 3 4.5
/// </summary>
public static class Program
{
	const float Step = 1 / 60f;

	public static void Main(string[] args)
	{
		float[] taps = args.Select(a => float.Parse(a, CultureInfo.InvariantCulture)).ToArray();
		Engine.Reset();
		RunnerScene scene = new RunnerScene();
		Frames(2);
		Console.WriteLine("Start pressed");
		RunnerScene.Press(scene.StartButton);
		Frames(0.5f);
		Round(scene, taps);
		Console.WriteLine("Retry pressed");
		RunnerScene.Press(scene.RetryButton);
		Frames(0.5f);
		Round(scene, taps);
	}

	static void Frames(float seconds)
	{
		for (float t = 0; t < seconds; t += Step) Engine.Frame(Step);
	}

	/// <summary>Plays from OnGameStart until the player dies and the popup shows, two minutes at most.</summary>
	static void Round(RunnerScene scene, float[] taps)
	{
		float ent_x = scene.Ent.transform.position.x;
		bool chasing = false, ent_jumping = false;
		float rising = 0;
		float speed = Player.Speed;
		Animation player_anim = scene.Player._animated_char.animation;
		for (int frame = 1; frame <= 7200 && !player_anim.IsPlaying("PlayerDeath"); frame++)
		{
			float t = frame * Step;
			bool tap = taps.Any(at => at > t - Step && at <= t);
			Engine.SetMouse(tap, new Vector3(400, 240, 0));
			Engine.Frame(Step);
			if (frame % 60 == 0) Console.WriteLine("{0,4:0}s  {1}  speed {2:0.0}", t, scene.Distance.text, Player.Speed);
			if (tap) Console.WriteLine("{0,6:0.00}s tap", t);
			float vy = scene.Player.rigidbody2D.velocity.y;
			if (vy > 3 && vy > rising + 3) Console.WriteLine("{0,6:0.00}s jump", t);
			rising = vy;
			if (player_anim.IsPlaying("PlayerDeath")) Console.WriteLine("{0,6:0.00}s {1}", t, scene.Ent._about_to_kill_player ? "the ent catches the player" : "the player falls down a ditch");
			else if (Player.Speed < speed - 0.01f) Console.WriteLine("{0,6:0.00}s obstacle hit: speed {1:0.0} -> {2:0.0}", t, speed, Player.Speed);
			speed = Player.Speed;
			float x = scene.Ent.transform.position.x;
			if (x > ent_x && !chasing) Console.WriteLine("{0,6:0.00}s the ent chases from x {1:0.0}", t, ent_x);
			if (x <= -15 && chasing) Console.WriteLine("{0,6:0.00}s the ent falls back to x {1:0.0} and hides", t, x);
			chasing = x > ent_x || (chasing && x > -15);
			ent_x = x;
			bool ent_jump = scene.Ent.transform.position.y > 3.01f;
			if (ent_jump && !ent_jumping) Console.WriteLine("{0,6:0.00}s the ent jumps a gap", t);
			ent_jumping = ent_jump;
		}
		Frames(1.5f);
		Console.WriteLine("Game over: {0} | {1} ({2})", scene.YourScore.text, scene.BestScore.text,
			scene.BestScore.color.g == 0 ? "red" : scene.BestScore.color.r == 0 ? "green" : "yellow");
	}
}
