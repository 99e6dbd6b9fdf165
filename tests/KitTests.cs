using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>The kit's components and the helper scripts, each on a small host setup such as a scene would hold.</summary>
public class KitTests
{
	/// <summary>
	/// xUnit builds a new instance for every test, so this runs before each one. The fixed seed
	/// makes any random choice repeat from run to run.
	/// </summary>
	public KitTests()
	{
		Engine.Reset();
		UnityEngine.Random.seed = 7;
	}

	/// <summary>
	/// Runs seconds * 60 frames of 1/60 s each, rounded rather than cast so that float error cannot
	/// drop a frame: Play(0.15f) runs 9 frames and Play(2.4f) runs 144.
	/// </summary>
	static void Play(float seconds)
	{
		for (int i = 0; i < (int)Math.Round(seconds * 60); i++) Engine.Frame(1 / 60f);
	}

	/// <summary>A click at a screen point: the button goes down for a frame, then up.</summary>
	static void Click(float x, float y)
	{
		// The press and the release each get a frame of their own, so the down and the up arrive
		// in separate updates.
		Engine.SetMouse(true, new Vector3(x, y, 0));
		Engine.Frame(1 / 60f);
		Engine.SetMouse(false, new Vector3(x, y, 0));
		Engine.Frame(1 / 60f);
	}

	/// <summary>The main camera at the origin: on the 800 x 480 screen it sees x -8.33 to 8.33, y -5 to 5.</summary>
	static Camera MainCamera()
	{
		GameObject go = new GameObject("Main Camera");
		go.tag = "MainCamera";
		go.transform.position = new Vector3(0, 0, -10);
		return go.AddComponent<Camera>();
	}

	/// <summary>
	/// The tests add components to such an object, fill in their fields, and then call
	/// SetActive(true).
	/// </summary>
	static GameObject Inactive(string name, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.SetActive(false);
		if (parent != null) go.transform.parent = parent.transform;
		return go;
	}

	/// <summary>
	/// The 2 x 2 collider spans one unit either side of (x, y) and is added before T. In
	/// MainCamera's view, a Box at (0, -3) covers screen y 48 to 144, so Click(400, 96) hits it.
	/// </summary>
	static T Box<T>(GameObject go, float x, float y) where T : Component
	{
		go.transform.position = new Vector3(x, y, 0);
		go.AddComponent<BoxCollider2D>().size = new Vector2(2, 2);
		return go.AddComponent<T>();
	}

	/// <summary>
	/// An inactive object carrying XDRecycableObject, which the pool tests hand to a pool as the
	/// thing it copies.
	/// </summary>
	static GameObject Prefab(string name)
	{
		GameObject prefab = Inactive(name);
		prefab.AddComponent<XDRecycableObject>();
		return prefab;
	}

	/// <summary>
	/// The clip has seconds * 1000 samples on one channel at 1000 Hz, so its length in seconds is
	/// the given value: Clip("loop", 2) lasts 2 s.
	/// </summary>
	static AudioClip Clip(string name, float seconds)
	{
		return AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
	}

	/// <summary>
	/// Swaps Console.Out for a StringWriter so that text from Debug.Log, which writes to the
	/// console, can be checked. The finally puts the old writer back even if act throws.
	/// </summary>
	static string Output(Action act)
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut(output);
		try { act(); }
		finally { Console.SetOut(console); }
		return output.ToString();
	}

	[Fact]
	public void ButtonCallsDownThenUpWithWhetherTheReleaseIsOverIt()
	{
		MainCamera();
		XDButton button = Box<XDButton>(new GameObject("Button"), 0, 0);
		List<string> calls = new List<string>();
		XDButton.SetDownCallback(() => calls.Add("down"), "Button");
		XDButton.SetUpCallback(over => calls.Add("up " + over), button.gameObject);
		Engine.Frame(1 / 60f);
		Click(400, 240);
		// Screen point (10, 10) is world point (-8.1, -4.8), which is off the box at the origin,
		// so this click adds nothing to calls.
		Click(10, 10);
		Engine.SetTouches(new Touch { fingerId = 3, position = new Vector2(400, 240), phase = TouchPhase.Began });
		Engine.Frame(1 / 60f);
		// Finger 4 never pressed the button, so its release is not reported. Only finger 3's later
		// release, away from the button, gives "up False".
		Engine.SetTouches(new Touch { fingerId = 4, position = new Vector2(400, 240), phase = TouchPhase.Ended });
		Engine.Frame(1 / 60f);
		Engine.SetTouches(new Touch { fingerId = 3, position = new Vector2(10, 10), phase = TouchPhase.Ended });
		Engine.Frame(1 / 60f);
		Assert.Equal(new[] { "down", "up True", "down", "up False" }, calls);
	}

	[Fact]
	public void VaryingPoolHandsOutACopyAndTakesItBackThroughRecycleMe()
	{
		GameObject host = Inactive("Pool");
		XDVaryingGameObjectPool pool = host.AddComponent<XDVaryingGameObjectPool>();
		pool._object_list.Add(Prefab("Rock"));
		pool._object_list.Add(Prefab("Tree"));
		host.SetActive(true);
		List<GameObject> recycled = new List<GameObject>();
		pool.SetRecycleCallback(recycled.Add);

		GameObject copy = pool.GetGameObject(new Vector3(3, 4, 0));
		Assert.True(copy.activeSelf);
		Assert.EndsWith("(Clone)", copy.name);
		Assert.Equal(3, copy.transform.position.x);
		Assert.Same(host.transform, copy.transform.parent);

		copy.GetComponent<XDRecycableObject>().RecycleMe();
		Assert.False(copy.activeSelf);
		Assert.Equal(new[] { copy }, recycled);
		// Emptied, it grows by one copy of each prefab.
		HashSet<GameObject> handed = new HashSet<GameObject>();
		for (int i = 0; i < 3; i++) handed.Add(pool.GetGameObject(Vector3.zero));
		// Three distinct objects show that no copy was handed out twice.
		Assert.Equal(3, handed.Count);
	}

	[Fact]
	public void PoolGrowsByItsExtensionAndTakesCopiesBack()
	{
		GameObject host = Inactive("Pool");
		XDGameObjectPool pool = host.AddComponent<XDGameObjectPool>();
		pool._object_prefab = Prefab("Crate");
		pool._extend_by = 2;
		host.SetActive(true);
		GameObject first = pool.GetGameObject(new Vector3(1, 2, 0));
		Assert.True(first.activeSelf);
		Assert.Equal(2, first.transform.position.y);
		GameObject second = pool.GetGameObject(Vector3.zero), third = pool.GetGameObject(Vector3.zero);
		// The copies live as children of the pool's host, and three requests leave exactly three
		// of them.
		Assert.Equal(3, host.transform._children.Count);
		first.GetComponent<XDRecycableObject>().RecycleMe();
		Assert.False(first.activeSelf);
		// A recycled copy is handed out again before any new one is made. RecycleGameObject below
		// does the same as the copy's own RecycleMe.
		Assert.Same(first, pool.GetGameObject(Vector3.zero));
		pool.RecycleGameObject(third);
		Assert.Same(third, pool.GetGameObject(Vector3.zero));
	}

	[Fact]
	public void GunFiresSpreadBurstsAtItsTargetOnly()
	{
		// The test looks for fired bullets under this object's transform.
		GameObject bullets = new GameObject("BulletPool");
		GameObject bullet = Inactive("Bullet");
		bullet.AddComponent<XDBullet>();
		GameObject host = Inactive("Gun");
		XDGun gun = host.AddComponent<XDGun>();
		gun._projectile_object = bullet;
		gun._bullets_per_burst = 3;
		gun._arc_angle = 40;
		gun._rate_of_fire = 2;
		gun._damage = 7;
		gun._headshot_chance = 100;
		gun._range = 5;
		host.SetActive(true);
		// Half a second with no target fires nothing.
		Play(0.5f);
		Assert.Empty(RunnerTests.Active(bullets.transform));
		GameObject target = new GameObject("Target");
		target.transform.position = new Vector3(10, 0, 0);
		gun.FireAt(target);
		Engine.Frame(1 / 60f);
		List<XDBullet> shots = RunnerTests.Active(bullets.transform).Select(b => b.GetComponent<XDBullet>()).ToList();
		// The target lies straight along +x, so the 40 degree arc split over 3 bullets gives
		// headings of -20, 0 and 20 degrees.
		Assert.Equal(new[] { -20.0, 0, 20 }, shots.Select(b => Math.Round(Math.Atan2(b._direction.y, b._direction.x) * 180 / Math.PI, 2)).OrderBy(a => a));
		Assert.All(shots, b => Assert.True(b._damage_on_impact == 7 && b._will_headshot_on_collision));
		Play(0.15f);
		// Nine frames after firing, the first bullet is 3 units from the origin. Nine more would
		// carry it past the 5-unit range, and by then every bullet is gone.
		Assert.Equal(3, shots[0].transform.position.magnitude, 0);
		Play(0.15f);
		Assert.Empty(RunnerTests.Active(bullets.transform));
		gun._headshot_chance = 0;
		// By 0.55 s after the first burst, a new burst of three is out, made with the lowered
		// headshot chance.
		Play(0.25f);
		shots = RunnerTests.Active(bullets.transform).Select(b => b.GetComponent<XDBullet>()).ToList();
		Assert.Equal(3, shots.Count);
		Assert.All(shots, b => Assert.False(b._will_headshot_on_collision));
		// With no target the gun stops firing, and the earlier bullets leave range within the
		// second.
		gun.Target = null;
		Play(1);
		Assert.Empty(RunnerTests.Active(bullets.transform));
	}

	[Fact]
	public void GameOverPopupHidesShowsAndAnswersItsButtons()
	{
		MainCamera();
		// Draws the labels that are checked below.
		new GameObject("Debug").AddComponent<XDOnScreenDebug>();
		// A static field, so it is cleared first; otherwise a callback left by an earlier test
		// would answer the click.
		XDGameOverPopup._reset_game_callback = null;
		GameObject host = Inactive("GameOver");
		XDGameOverPopup popup = host.AddComponent<XDGameOverPopup>();
		popup._play_again_button = Box<XDButton>(Inactive("PlayAgain", host), 0, 0).gameObject;
		popup._main_menu_button = Box<XDButton>(Inactive("MainMenu", host), 0, -3).gameObject;
		// The buttons are switched on while the host is still off, so they show whenever the host
		// does.
		popup._play_again_button.SetActive(true);
		popup._main_menu_button.SetActive(true);
		host.SetActive(true);
		Engine.Frame(1 / 60f);
		// After its first frame the popup has hidden itself.
		Assert.False(host.activeSelf);
		XDGameOverPopup.Display();
		Assert.True(host.activeSelf);
		XDGameOverPopup.Hide();
		Assert.False(host.activeSelf);
		XDGameOverPopup.Display();
		Engine.Frame(1 / 60f);
		// With no reset callback set, the play-again button writes a label instead.
		Click(400, 240);
		Assert.Contains(Engine.Labels, l => l.StartsWith("In Reset game stub"));
		int resets = 0;
		XDGameOverPopup._reset_game_callback = () => resets++;
		Click(400, 240);
		Assert.Equal(1, resets);
		// Screen y 96 is world y -3, which is the center of the main-menu button.
		Click(400, 96);
		Assert.Equal("MainMenu", Application.loadedLevelName);
	}

	[Fact]
	public void PopupManagerShowsHidesAndWiresPopupsByName()
	{
		MainCamera();
		GameObject shop = Inactive("Shop");
		Box<XDButton>(Inactive("Buy", shop), 0, 0).gameObject.SetActive(true);
		GameObject host = Inactive("Popups");
		host.AddComponent<XDPopupManager>()._popup_prefabs.AddRange(new[] { shop, Inactive("Pause") });
		host.SetActive(true);
		// The host holds one copy of each popup, in list order, named like its prefab without
		// "(Clone)", and all inactive at first.
		Assert.Equal(new[] { "Shop", "Pause" }, host.transform._children.Select(t => t.gameObject.name));
		Assert.Empty(RunnerTests.Active(host.transform));
		Assert.True(XDPopupManager.DisplayPopup("Shop"));
		Assert.False(XDPopupManager.DisplayPopup("Nope"));
		Assert.Equal("Shop", RunnerTests.Active(host.transform).Single().name);
		int downs = 0;
		bool? up = null;
		// The first overload takes the press and the second takes the release, with whether it
		// ended over the button. An unknown button gives false.
		Assert.True(XDPopupManager.RegisterButtonCallback("Shop", "Buy", () => downs++));
		Assert.True(XDPopupManager.RegisterButtonCallback("Shop", "Buy", over => up = over));
		Assert.False(XDPopupManager.RegisterButtonCallback("Shop", "Sell", () => downs++));
		Engine.Frame(1 / 60f);
		Click(400, 240);
		Assert.Equal(1, downs);
		Assert.True(up);
		XDPopupManager.HidePopup("Shop");
		Assert.Empty(RunnerTests.Active(host.transform));
	}

	[Fact]
	public void ScoreCountsSecondsAndPointsUntilStopped()
	{
		GameObject host = Inactive("Score");
		TextMesh text = host.AddComponent<TextMesh>();
		host.AddComponent<XDScoreCounter>()._score_per_second = 2;
		host.SetActive(true);
		Play(2.4f);
		XDScoreCounter.AddScore(5);
		Engine.Frame(1 / 60f);
		// About 2.4 s at 2 points a second has counted 4, not 4.8, and the 5 added points make 9.
		Assert.Equal("Score: 9", text.text);
		XDScoreCounter.StopScoreing();
		// Once stopped, the score stays at 9 through another second.
		Play(1);
		Assert.Equal(9, XDScoreCounter.GetScore());
		XDScoreCounter.Reset();
		Assert.Equal(0, XDScoreCounter.GetScore());
	}

	[Fact]
	public void OnScreenDebugDrawsMessagesForTheirLifetimeAndSurvivesLoads()
	{
		new GameObject("Debug").AddComponent<XDOnScreenDebug>();
		// Each call also writes its text to the console as one line.
		string logged = Output(() => { XDOnScreenDebug.Log("short", 0.5f); XDOnScreenDebug.PrintLine("long", 2); });
		Assert.Equal("short\nlong\n", logged);
		// The messages are still drawn after a level load, so the debug object is kept across it.
		Application.LoadLevel("Next");
		Engine.Frame(1 / 60f);
		Assert.Contains("short", Engine.Labels);
		Assert.Contains("long", Engine.Labels);
		// One second in, the 0.5 s message is gone and the 2 s one stays; at 2.1 s, both are gone.
		Play(1);
		Assert.DoesNotContain("short", Engine.Labels);
		Assert.Contains("long", Engine.Labels);
		Play(1.1f);
		Assert.DoesNotContain("long", Engine.Labels);
	}

	[Fact]
	public void NetLogPostsTheMessageToItsAddress()
	{
		// Port 0 makes the system pick a free port. The listener is stopped at once so that
		// HttpListener can take that port.
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		int port = ((IPEndPoint)free.LocalEndpoint).Port;
		free.Stop();
		HttpListener listener = new HttpListener();
		listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
		listener.Start();
		// Serves one request on another thread and reports its method, path and body.
		Task<string> received = Task.Run(() =>
		{
			HttpListenerContext context = listener.GetContext();
			string body = new StreamReader(context.Request.InputStream).ReadToEnd();
			context.Response.Close();
			return context.Request.HttpMethod + " " + context.Request.Url.AbsolutePath + " " + body;
		});
		XDNetLog log = new GameObject("NetLog").AddComponent<XDNetLog>();
		log._ip = "http://127.0.0.1";
		log._port = port.ToString();
		Engine.Frame(1 / 60f);
		XDNetLog.Log("hello there");
		// The message is posted to the /log path as a url-encoded form field, so the space becomes
		// "+".
		Assert.Equal("POST /log message=hello+there", received.Result);
		listener.Stop();
	}

	[Fact]
	public void LoadSceneLoadsAndOnlyPersistentObjectsSurvive()
	{
		new GameObject("Kept").AddComponent<XDMakePersistent>();
		new GameObject("Other");
		GameObject loader = Inactive("Loader");
		loader.AddComponent<XDLoadScene>()._name = "Level2";
		loader.SetActive(true);
		// One frame lets the loader run and the queued destroys take effect, after which
		// GameObject.Find no longer finds the destroyed objects.
		Engine.Frame(1 / 60f);
		Assert.Equal("Level2", Application.loadedLevelName);
		Assert.NotNull(GameObject.Find("Kept"));
		Assert.Null(GameObject.Find("Other"));
		Assert.Null(GameObject.Find("Loader"));
	}

	[Fact]
	public void AnchorsAndViewportsPlaceThingsOnTheScreen()
	{
		MainCamera();
		// Builds an anchor at (1, 1), parents it if asked, lets one frame clamp it, and returns
		// its world position.
		Func<XDScreenAnchor.ClampingOptions, GameObject, Vector3> anchor = (option, parent) =>
		{
			XDScreenAnchor a = new GameObject("Anchor").AddComponent<XDScreenAnchor>();
			a.transform.position = new Vector3(1, 1, 0);
			if (parent != null) a.transform.parent = parent.transform;
			a._clamp_option = option;
			Engine.Frame(1 / 60f);
			return a.transform.position;
		};
		Assert.Equal("(8.33, 5.00, 0.00)", anchor(XDScreenAnchor.ClampingOptions.Top_Right, null).ToString());
		// Side options move one axis only: Left keeps y at 1, and Bottom keeps x at 1.
		Assert.Equal("(-8.33, 1.00, 0.00)", anchor(XDScreenAnchor.ClampingOptions.Left, null).ToString());
		Assert.Equal("(1.00, -5.00, 0.00)", anchor(XDScreenAnchor.ClampingOptions.Bottom, null).ToString());
		Assert.Equal("(0.00, 0.00, 0.00)", anchor(XDScreenAnchor.ClampingOptions.Center, null).ToString());
		GameObject ui = new GameObject("UICamera");
		ui.transform.position = new Vector3(100, 0, 0);
		ui.AddComponent<Camera>();
		// Under a camera at x 100 the right edge is 100 + 8.33, so the anchor clamps to the view
		// of the camera above it.
		Assert.Equal(108.33f, anchor(XDScreenAnchor.ClampingOptions.Right, ui).x, 2);

		GameObject host = Inactive("Viewport");
		UIViewport viewport = host.AddComponent<UIViewport>();
		viewport.topLeft = new GameObject("TopLeft").transform;
		viewport.topLeft.position = new Vector3(-4.1667f, 2.5f, 0);
		viewport.bottomRight = new GameObject("BottomRight").transform;
		viewport.bottomRight.position = new Vector3(4.1667f, -2.5f, 0);
		// The corners sit a quarter of the view in from each edge: x gives (-4.17 + 8.33) / 16.67
		// = 0.25 and y gives (-2.5 + 5) / 10 = 0.25, with a width and height of 0.5. The test adds
		// no Camera, yet the host has one afterwards.
		host.SetActive(true);
		Engine.Frame(1 / 60f);
		Rect rect = host.GetComponent<Camera>().rect;
		Assert.Equal("0.25 0.25 0.5 0.5", string.Join(" ", new[] { rect.x, rect.y, rect.width, rect.height }.Select(v => Math.Round(v, 3))));
		Assert.Equal(0.5f, host.GetComponent<Camera>().orthographicSize, 3);
	}

	[Fact]
	public void SmallSettersRotateScaleSortAndSpeedUp()
	{
		// The first DPIScale meets a 1280 x 720 screen and the second an 800 x 480 one, which give
		// scales of 2 and 1.
		Engine.SetScreen(1280, 720);
		GameObject wide = new GameObject("Wide");
		wide.AddComponent<DPIScale>();
		Engine.Frame(1 / 60f);
		Engine.SetScreen(800, 480);
		GameObject narrow = new GameObject("Narrow");
		narrow.AddComponent<DPIScale>();
		XDIsoRotation iso = new GameObject("Iso").AddComponent<XDIsoRotation>();
		GameObject sparks = new GameObject("Sparks");
		sparks.AddComponent<ParticleSystem>();
		Renderer renderer = sparks.AddComponent<Renderer>();
		sparks.AddComponent<XDSetSortLayer>()._layer_num = 3;
		Renderer plain = new GameObject("Plain").AddComponent<Renderer>();
		plain.gameObject.AddComponent<XDSetSortLayer>();
		GameObject runner = new GameObject("Runner");
		runner.AddComponent<Animation>();
		AnimSpeed speed = runner.AddComponent<AnimSpeed>();
		speed._animation = "Run";
		speed._speed = 2;
		// This frame's console output is kept so the particle-system warning can be checked.
		string log = Output(() => Engine.Frame(1 / 60f));
		Assert.Equal(2, wide.transform.localScale.x);
		Assert.Equal(1, narrow.transform.localScale.x);
		Assert.Equal("(0.41, 0.58, 0.71)", (iso.transform.rotation * new Vector3(0, 0, 1)).ToString());
		Assert.Equal("Ship 3", renderer.sortingLayerName + " " + renderer.sortingOrder);
		// A renderer without a particle system keeps the Default layer and logs a warning.
		Assert.Equal("Default", plain.sortingLayerName);
		Assert.Contains("without a particle system", log);
		Assert.Equal(2, runner.GetComponent<Animation>()["Run"].speed);
		Assert.Equal(UISlicedSprite.Type.Tiled, new GameObject("Tiles").AddComponent<UITiledSprite>().type);
	}

	[Fact]
	public void SoundChainPlaysItsClipsBackToBack()
	{
		XDSoundChain chain = Inactive("Chain").AddComponent<XDSoundChain>();
		chain._clips.Add(new XDSoundClip { _clip = Clip("intro", 1) });
		chain._clips.Add(new XDSoundClip { _clip = Clip("loop", 2), _loopable = true });
		chain._clips.Add(new XDSoundClip { _clip = Clip("outro", 1) });
		chain.gameObject.SetActive(true);
		List<AudioSource> sources = null;
		Func<string> playing = () => string.Join(" ", sources.Where(s => s.isPlaying).Select(s => s.clip.name));
		// These frames are long. After 0.5 s the intro plays. At 1.5 s its 1 s has ended and the
		// loop plays. At 3.5 s the loop goes on, and the outro, started when the loop's first 2 s
		// ended, plays beside it. At 4.5 s the outro has ended.
		Engine.Frame(0.5f);
		// The chain's AudioSources exist only after the first frame, so they are read then.
		sources = chain.gameObject._components.OfType<AudioSource>().ToList();
		Assert.Equal("intro", playing());
		Engine.Frame(1);
		Assert.Equal("loop", playing());
		Engine.Frame(2);
		Assert.Equal("loop outro", playing());
		Engine.Frame(1);
		Assert.Equal("loop", playing());
	}

	[Fact]
	public void LogSmashPlaysItsSoundAtTheCameraOnContact()
	{
		MainCamera();
		// The barricade's box spans y -1 to 1 and has no Rigidbody2D. The falling log's 1-unit
		// trigger box reaches it once the log's center drops to about 1.5, roughly 0.32 s into the
		// fall.
		Box<LogSmash>(new GameObject("Barricade"), 0, 0)._smash_sound = Clip("smash", 0.5f);
		GameObject log = new GameObject("Log");
		log.transform.position = new Vector3(0, 2, 0);
		log.AddComponent<Rigidbody2D>();
		log.AddComponent<BoxCollider2D>().isTrigger = true;
		Play(0.5f);
		GameObject shot = GameObject.Find("One shot audio");
		// The one-shot sound stands at the main camera's position, z -10.
		Assert.Equal(-10, shot.transform.position.z);
		Assert.True(shot.GetComponent<AudioSource>().isPlaying);
		// Once the 0.5 s clip has played, its object is gone.
		Play(0.5f);
		Assert.Null(GameObject.Find("One shot audio"));
	}

	[Fact]
	public void SmallBehavioursKillPushAndOpenLinks()
	{
		MainCamera();
		new GameObject("Doomed").AddComponent<XDTimedKillSelf>()._time_to_death = 0.5f;
		GameObject saw = new GameObject("Saw");
		saw.AddComponent<Rigidbody2D>().gravityScale = 0;
		saw.AddComponent<SawFriction>()._air_friction = 3;
		Box<LinkButton>(new GameObject("Link"), 0, 0)._link = "http://127.0.0.1/about";
		// 0.4 s is short of the 0.5 s lifetime, and 0.6 s is past it.
		Play(0.4f);
		Assert.NotNull(GameObject.Find("Doomed"));
		Play(0.2f);
		Assert.Null(GameObject.Find("Doomed"));
		// With gravity off, the velocity after 0.6 s is -1.8, which is -3 per second times 0.6 s.
		Assert.Equal(-1.8f, saw.GetComponent<Rigidbody2D>().velocity.x, 1);
		Assert.Contains("OpenURL http://127.0.0.1/about", Output(() => Click(400, 240)));
	}

	[Fact]
	public void BroadcastTestLogsWhenTheGameStarts()
	{
		GameObject root = new GameObject("GameRoot");
		new GameObject("Listener").transform.parent = root.transform;
		root.transform.FindChild("Listener").gameObject.AddComponent<broadcast_test>();
		// BroadcastMessage reaches the child's component through the root's tree.
		Assert.Equal("The game is starting!\n", Output(() => root.BroadcastMessage("OnGameStart")));
	}

	[Fact]
	public void SignInWrapperAnswersLoggedOutAndPlayerInfoKeepsFirstValues()
	{
		// Nothing has been initialised, so each check answers false and there is no player info.
		Assert.False(XDFacebookWrap.HasInit() || XDFacebookWrap.HasLoggedIn() || XDFacebookWrap.IsPopup());
		Assert.Null(XDFacebookWrap.GetPlayerInfo());
		FBPlayerInfo info = new FBPlayerInfo { _profile = new Dictionary<string, object>() };
		Assert.Equal(string.Empty, info.GetFirstName());
		info.CaceInfo("first_name", "Ann");
		// A second value for the same key is ignored, so the first name stays Ann.
		info.CaceInfo("first_name", "Bob");
		info.CaceInfo("age", 30);
		Assert.Equal("Ann", info.GetFirstName());
		Assert.Equal(30, info.GetInfoByKey("age"));
		Assert.Null(info.GetInfoByKey("town"));
	}
}
