/*
 * Builds the whole game world in code and hands its parts to a host that drives frames and input.
 * The constructor sets the screen and makes GameRoot inactive. It then creates each object under
 * GameRoot with the engine's components and the game's scripts, and wires the scripts' fields to
 * each other: camera to player and ent, pools to the terrain spawner, labels to the player,
 * buttons to GameRoot. Activating GameRoot is its last step. Press sends a button's press and
 * release, and the readonly fields let a driver read positions, animations and labels. Static
 * helpers make named children, sprites, silent clips of set length, footstep sets, inactive pooled
 * prefabs and pools.
 */
using UnityEngine;

/// <summary>
/// The runner's scene, built from the project's classes as the engine loads a scene: objects are
/// made inactive, their inspector fields set, then GameRoot is activated. Art is blank: renderers
/// without sprites. Ground is on layer 8, which the ent's probe looks for; the distance marker is on
/// layer 10, which the player keeps apart from layer 0.
/// </summary>
public class RunnerScene
{
	/// <summary>
	/// Layer numbers, not masks: the ent's probe takes 1 &lt;&lt; GroundLayer, which is 256.
	/// </summary>
	public const int GroundLayer = 8, MarkerLayer = 10;

	public readonly GameObject Root, StartButton, Popup, RetryButton, Marker, BackTerrain;
	public readonly Player Player;
	public readonly EntMover Ent;
	public readonly HappyFunTimeJumpingEnt EntJumper;
	public readonly FootstepSounds PlayerSteps, EntSteps;
	public readonly CameraMovement Camera;
	public readonly TerrainSpawner Terrain;
	public readonly XDVaryingGameObjectPool GroundPool, ObstaclePool, StarPool;
	public readonly InGameSound Music;
	public readonly TapText TapText;
	public readonly UILabel Distance, YourScore, BestScore;

	public RunnerScene()
	{
		// Camera maths reads Screen. With orthographicSize 5 the view is 10 units tall and 5 × 800
		// / 480 ≈ 8.33 to each side, so the camera at (4, 3) sees x from about -4.33 to 12.33 and
		// y from -2 to 8.
		Engine.SetScreen(800, 480);
		Root = new GameObject("GameRoot");
		Root.SetActive(false);

		GameObject cam = Child("Main Camera", Root, 4, 3);
		// Camera.main finds the camera by this tag. Engine.Frame uses Camera.main both to turn a
		// mouse press into OnMouseDown and to send OnBecameVisible and OnBecameInvisible, so
		// without the tag neither happens.
		cam.tag = "MainCamera";
		cam.AddComponent<UnityEngine.Camera>().orthographicSize = 5;
		Camera = cam.AddComponent<CameraMovement>();
		Camera._default_pos = new Vector3(4, 3, -10);
		Camera._show_ent_pos = new Vector3(0, 3, -10);
		Camera._curve = new AnimationCurve(new Keyframe(0, 0), new Keyframe(1, 1));

		GameObject player = Child("Player", Root, 0, 2);
		player.tag = "Player";
		player.AddComponent<Rigidbody2D>();
		player.AddComponent<BoxCollider2D>().size = new Vector2(1, 2);
		Player = player.AddComponent<Player>();
		Player._start_speed = 12;
		Player._acceleration = 0.3f;
		Player._jump_force = 7;
		Player._jetpack_force = 20;
		Player._jetpack_fuel = 10;
		Player._floor = -5;
		Player._animated_char = Sprite("PlayerChar", player, 0, 2).transform;
		Player._animated_char.gameObject.AddComponent<Animation>();
		Player._run_particles = Child("RunParticles", player, 0, 1);
		Player._run_particles.AddComponent<ParticleSystem>();
		// One FootstepSounds fills both the scene's handle and the player's field, so a driver
		// reading PlayerSteps sees the same component the player holds.
		PlayerSteps = Player._footsteps = Steps(Child("Footsteps", player, 0, 2));
		Player._jump_sound = Sound(player, "jump", 0.3f);
		Camera._player = Player;
		Camera._foot_fx = Player._run_particles.transform;

		GameObject ent = Child("Ent", Root, 0, 3);
		BoxCollider2D ent_box = ent.AddComponent<BoxCollider2D>();
		ent_box.size = new Vector2(4, 4);
		ent_box.center = new Vector2(1, 0);
		ent_box.isTrigger = true;
		Ent = ent.AddComponent<EntMover>();
		Ent._cam_movement = Camera;
		Ent._attacking_sound = Sound(ent, "attack", 1);
		GameObject ent_char = Sprite("EntChar", ent, 0, 3);
		Ent._animated_char = ent_char.transform;
		ent_char.AddComponent<Animation>();
		EntSteps = Ent._footsteps = Steps(ent_char);
		EntSteps._trigger_on_visible = true;
		EntJumper = ent.AddComponent<HappyFunTimeJumpingEnt>();
		EntJumper._trigger_pos = new Vector2(3, 0);
		// 1 << 8 is 256, a mask of layer 8 alone: the ground and edge pieces are on it, and the
		// log obstacles on layer 0 are not.
		EntJumper._mask = 1 << GroundLayer;
		EntJumper._jump_height = 5;
		EntJumper._jump_speed = 8;
		EntJumper._animated_char = Ent._animated_char;
		EntJumper._footsteps = EntSteps;
		Camera._ent_transform = ent.transform;

		GameObject terrain = Child("Terrain", Root, 0, 0);
		Terrain = terrain.AddComponent<TerrainSpawner>();
		Terrain._start_spawn_count = 6;
		Terrain._obstacle_spawn_rate = 3;
		Terrain._obstacle_spawn_rate_fluctuate = 1.5f;
		Terrain._ditch_size = 5;
		Terrain._ditch_size_fluctuation = 1;
		Terrain._ent_object = ent;
		GroundPool = Pool("GroundPool", terrain, 8, Piece("Ground", "Ground", GroundLayer, new Vector2(10, 2), 0, false));
		ObstaclePool = Pool("ObstaclePool", terrain, 2, Piece("Log", "Untagged", 0, new Vector2(1, 1), 1.5f, true));
		// _object_list[0] is the log passed to Pool just above. The script goes on that inactive
		// prefab, and Engine.Instantiate copies a script's public fields, so each copy made that
		// way has a slowdown factor of 0.25.
		ObstaclePool._object_list[0].AddComponent<Obstacle>()._slowdown_factor = 0.25f;
		Terrain._terrain_pool_object = GroundPool.gameObject;
		Terrain._obstacle_pool_object = ObstaclePool.gameObject;
		Terrain._curved_right_pool = Pool("CurvedRightPool", terrain, 2, Piece("GroundRightEdge", "Ground", GroundLayer, new Vector2(10, 2), 0, false));
		Terrain._curved_left_pool = Pool("CurvedLeftPool", terrain, 2, Piece("GroundLeftEdge", "Ground", GroundLayer, new Vector2(10, 2), 0, false));

		GameObject stars = Child("Stars", Root, 0, 0);
		StarPool = Pool("StarPool", stars, 6, Star("SlowStar", 1), Star("FastStar", 2));
		stars.AddComponent<StarSpawner>()._star_pool = StarPool;
		BackTerrain = Sprite("BackTerrain", Root, 0, 0);
		BackTerrain.AddComponent<backterrain_mover>();

		Marker = Child("DistanceMarker", Root, 0, 1);
		Marker.layer = MarkerLayer;
		Marker.AddComponent<Rigidbody2D>().isKinematic = true;
		BoxCollider2D marker_box = Marker.AddComponent<BoxCollider2D>();
		marker_box.size = new Vector2(0.5f, 2);
		marker_box.isTrigger = true;
		Marker.AddComponent<DistanceMarker>();
		Marker.AddComponent<TerrainMover>();

		GameObject music = Child("Music", Root, 0, 0);
		AudioSource music_source = Sound(music, "music", 60);
		// Sound leaves playOnAwake false, so both flags are set here, before GameRoot turns on.
		// AudioSource.OnEnable plays when playOnAwake is set, and Play fixes the end time from
		// loop at that moment: looping gives an end of double.MaxValue instead of 60 s after the
		// start.
		music_source.loop = true;
		music_source.playOnAwake = true;
		music_source.volume = 0.8f;
		Music = music.AddComponent<InGameSound>();

		GameObject tap_text = Child("TapText", Root, 4, 5);
		tap_text.AddComponent<MeshRenderer>();
		TapText = tap_text.AddComponent<TapText>();
		Distance = Player._distance_label = Child("DistanceLabel", Root, 0, 0).AddComponent<UILabel>();
		Distance.gameObject.SetActive(false);
		StartButton = Child("StartButton", Root, 0, 0);
		StartButton.AddComponent<ButtonStartGame>()._game_root = Root;

		Popup = Child("GameOverPopup", Root, 0, 0);
		// The popup starts inactive, and the score labels and Retry button are created under it,
		// so none of them is active in the hierarchy until the popup is shown.
		Popup.SetActive(false);
		YourScore = Player._yourscore_label = Child("YourScore", Popup, 0, 0).AddComponent<UILabel>();
		BestScore = Player._highscore_label = Child("BestScore", Popup, 0, 0).AddComponent<UILabel>();
		RetryButton = Child("RetryButton", Popup, 0, 0);
		RetryButton.AddComponent<ButtonRetryGame>()._game_root = Root;
		Child("PopupOnDeath", Root, 0, 0).AddComponent<ShowPopupOnDeath>()._popup = Popup;

		// Engine.Wake sends Awake and OnEnable only to objects active in the hierarchy, so every
		// script above gets them here, after all its fields are set.
		Root.SetActive(true);
	}

	/// <summary>A button press as NGUI's event camera sends it: OnPress down, then up.</summary>
	public static void Press(GameObject button)
	{
		// Both messages go out in the same call with no frame between them, so the button sees a
		// full press and release before the driver's next Engine.Frame.
		button.SendMessage("OnPress", true);
		button.SendMessage("OnPress", false);
	}

	static GameObject Child(string name, GameObject parent, float x, float y)
	{
		GameObject go = new GameObject(name);
		go.transform.position = new Vector3(x, y, 0);
		// Position is given before parenting. With a null parent the object stays at the top
		// level, which Piece and Star use for their prefabs.
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	static GameObject Sprite(string name, GameObject parent, float x, float y)
	{
		GameObject go = Child(name, parent, x, y);
		go.AddComponent<SpriteRenderer>();
		return go;
	}

	static AudioSource Sound(GameObject go, string clip, float seconds)
	{
		AudioSource source = go.AddComponent<AudioSource>();
		source.playOnAwake = false;
		// lengthSamples is seconds × 44100 at 44100 Hz mono, so the clip lasts the given seconds:
		// 0.3 gives 13230 samples and 0.3 s. playOnAwake is off so the source stays silent when
		// GameRoot activates.
		source.clip = AudioClip.Create(clip, (int)(seconds * 44100), 1, 44100, false);
		return source;
	}

	static FootstepSounds Steps(GameObject go)
	{
		FootstepSounds steps = go.AddComponent<FootstepSounds>();
		// After AddComponent<FootstepSounds> the object must already hold an AudioSource, since
		// this line dereferences it. Turning off playOnAwake keeps that source silent at
		// activation.
		go.GetComponent<AudioSource>().playOnAwake = false;
		// Three clips of 4410 samples at 44100 Hz, 0.1 s each.
		for (int i = 0; i < 3; i++) steps._clips.Add(AudioClip.Create("step" + i, 4410, 1, 44100, false));
		steps._start_clip_rotation_time = 0.3f;
		steps._pitch_lower_bound = 0.9f;
		steps._pitch_upper_bound = 1.1f;
		return steps;
	}

	/// <summary>A pooled piece, kept inactive as a prefab: it scrolls with the ground and goes back to its pool.</summary>
	static GameObject Piece(string name, string tag, int layer, Vector2 size, float y, bool trigger)
	{
		GameObject go = Sprite(name, null, 0, y);
		// Inactive and parentless so the prefab itself never runs its scripts; Engine.Copy carries
		// this inactive flag into each copy.
		go.SetActive(false);
		go.tag = tag;
		go.layer = layer;
		BoxCollider2D box = go.AddComponent<BoxCollider2D>();
		box.size = size;
		box.isTrigger = trigger;
		go.AddComponent<XDRecycableObject>();
		go.AddComponent<OffscreenCheck>();
		go.AddComponent<TerrainMover>();
		return go;
	}

	static GameObject Star(string name, float speed)
	{
		GameObject go = Sprite(name, null, 0, 0);
		go.SetActive(false);
		go.AddComponent<XDRecycableObject>();
		go.AddComponent<OffscreenCheck>()._recycle_on_reset = false;
		go.AddComponent<StarMover>()._speed = speed;
		return go;
	}

	static XDVaryingGameObjectPool Pool(string name, GameObject parent, int count, params GameObject[] prefabs)
	{
		XDVaryingGameObjectPool pool = Child(name, parent, 0, 0).AddComponent<XDVaryingGameObjectPool>();
		pool._individual_spawn_count = count;
		// Prefabs keep the order given, so index 0 is the first argument; the obstacle setup in
		// the constructor relies on that.
		pool._object_list.AddRange(prefabs);
		return pool;
	}
}
