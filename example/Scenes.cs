/*
 * Builds the game's scenes in code. Register maps each scene name to a builder method. Menu and
 * Battle lay out objects with Make, Block and Unit, attaching components in a set order. Battle's
 * units share one shell and one corpse, so every gun fires the same shell.
 */
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The game's scenes, built in code from its scripts as the engine's scene files would lay them out.
/// Art is left out: every object is a blank placeholder.
/// </summary>
public static class Scenes
{
	public static void Register()
	{
		// These keys are the names Program.Do accepts after "load", and Program.Main loads "menu"
		// first.
		Engine.scenes["menu"] = Menu;
		Engine.scenes["battle"] = Battle;
		// Settings and Levels get empty builders, so loading them creates no objects.
		Engine.scenes["Settings"] = () => { };
		Engine.scenes["Levels"] = () => { };
	}

	static void Menu()
	{
		Make("Main Camera", null, new Vector3(0, 5, -10)).AddComponent<Camera>();
		GameObject cat = Make("cat", null, Vector3.zero);
		cat.AddComponent<AudioSource>().volume = 0.8f;
		cat.AddComponent<SetAudioVol>();
		cat.AddComponent<MenuCatScene>();
		GameObject gun = Make("gun", cat.transform, new Vector3(0, 1, 0));
		// The product applies the -45 degree tilt about x first, then the 90 degree turn about y.
		gun.transform.localRotation = Quaternion.AngleAxis(90, Vector3.up) * Quaternion.AngleAxis(-45, new Vector3(1, 0, 0));
		gun.AddComponent<Gun>().snariad = Shell();
		Make("link button", null, Vector3.zero).AddComponent<OpenURL>();
		GameObject ads = Make("ads", null, Vector3.zero);
		ads.AddComponent<MApplication>();
		AdsManager manager = ads.AddComponent<AdsManager>();
		manager.AdbuddizID = "adbuddiz-publisher-key";
		manager.BannerAndroidID = "admob-banner-id";
		manager.InterstitialAndroidID = "admob-interstitial-id";
	}

	// Ground from x = -20 to 20 with its top at y = 0, water past both edges, and the player's two units
	// with the computer's between them.
	static void Battle()
	{
		Make("Main Camera", null, new Vector3(0, 5, -10)).AddComponent<Camera>().gameObject.AddComponent<CameraFolTarget>();
		Make("GAMELogic", null, Vector3.zero).AddComponent<GAMELogic>();
		Make("Success 1", null, Vector3.zero).AddComponent<AudioSource>();
		// A centre of y = -1 with height 2 puts the top at 0, and width 40 spans x = -20 to 20.
		Block("ground", new Vector3(0, -1, 0), new Vector3(40, 2, 4));
		// This block covers x = -40 to -20 and has its top at y = -1, one unit below the ground's
		// top.
		Block("water", new Vector3(-30, -1.5f, 0), new Vector3(20, 1, 4)).AddComponent<Water>();
		Block("water", new Vector3(30, -1.5f, 0), new Vector3(20, 1, 4)).AddComponent<Water>();
		Transform canvas = Make("Canvas", null, Vector3.zero).AddComponent<Canvas>().transform;
		Make("aim control", canvas, Vector3.zero).AddComponent<AngryBatton>();
		GameMenu menu = Make("GameMenu", canvas, Vector3.zero).AddComponent<GameMenu>();
		menu.losePanel = Make("lose panel", menu.transform, Vector3.zero);
		menu.winPanel = Make("win panel", menu.transform, Vector3.zero);
		// The score is a child of the win panel, so it shows only when that panel does.
		menu.scoreText = Make("score", menu.winPanel.transform, Vector3.zero).AddComponent<Text>();
		Rigidbody shell = Shell();
		Transform corpse = Engine.Prefab("corpse").transform;
		Unit<PlayerControl>("Player 1", -10, shell, corpse);
		// The computer sits at x = 0, with a gap of 9 to each player, since units are 1 wide.
		Unit<EnemiesControl>("Computer", 0, shell, corpse);
		Unit<PlayerControl>("Player 2", 10, shell, corpse);
	}

	// A unit 1 wide and 2 high standing on the ground. Its body turns the gun to face -x, and a positive
	// BodyControl angle tilts the gun down.
	static void Unit<T>(string name, float x, Rigidbody shell, Transform corpse) where T : PlayerControl, new()
	{
		// A centre of y = 1 with height 2 puts the unit's base at y = 0, on the ground's top.
		GameObject unit = Block(name, new Vector3(x, 1, 0), new Vector3(1, 2, 1));
		unit.AddComponent<Rigidbody>();
		unit.AddComponent<Animator>();
		unit.AddComponent<TransControl>().trup = corpse;
		// T derives from PlayerControl, so Program.Show's GetComponent<PlayerControl>() finds it
		// on every unit, the computer's included.
		unit.AddComponent<T>();
		unit.AddComponent<MoveByFoots>().foots = new Transform[] {
			Make("foot", unit.transform, new Vector3(0, -1, 0)).transform,
			Make("foot", unit.transform, new Vector3(0, -1, 0)).transform };
		GameObject body = Make("body", unit.transform, Vector3.zero);
		// A -90 degree turn about y maps local +z to world -x, so the gun's z offset of 0.5 lands
		// at x - 0.5.
		body.transform.localRotation = Quaternion.AngleAxis(-90, Vector3.up);
		body.AddComponent<BodyControl>();
		Make("gun", body.transform, new Vector3(0, 0, 0.5f)).AddComponent<Gun>().snariad = shell;
		Make("camera target", unit.transform, new Vector3(0, 1, 0)).AddComponent<TransCamTarget>();
	}

	static Rigidbody Shell()
	{
		GameObject shell = Engine.Prefab("shell");
		shell.AddComponent<Collider>().size = Vector3.one * 0.2f;
		shell.AddComponent<Snariad>().vzriv = Engine.Prefab("explosion").transform;
		return shell.AddComponent<Rigidbody>();
	}

	static GameObject Block(string name, Vector3 position, Vector3 size)
	{
		GameObject go = Make(name, null, position);
		// The collider's size is the whole block's extent, centred on its position.
		go.AddComponent<Collider>().size = size;
		return go;
	}

	static GameObject Make(string name, Transform parent, Vector3 localPosition)
	{
		var go = new GameObject(name);
		// Parenting happens before positioning, so localPosition is relative to the parent.
		go.transform.SetParent(parent);
		go.transform.localPosition = localPosition;
		go.transform.localRotation = Quaternion.identity;
		return go;
	}
}
