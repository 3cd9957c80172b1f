// The start: builds the scenes in code (Scenes, which the tests reuse), plays a player's round through the
// engine stand-in, and prints what the scripts print and the state that results.
using UnityEngine;
using static System.Console;
using static Scenes;

// MenuScene resets the engine and returns the Menu behaviour; its main holds the four buttons at
// child indexes 0 to 3: Play, More games, Mute and Unmute.
var menu = MenuScene();
var buttons = menu.main;
Play(Step);
// Play is pressed and then released, More games is released, then Mute is released twice. The
// second touch at child 2's place can reach Unmute, one unit behind Mute, only if Mute has been
// hidden in the meantime.
foreach (var (button, phase) in new[] { (0, TouchPhase.Began), (0, TouchPhase.Ended), (1, TouchPhase.Ended), (2, TouchPhase.Ended), (2, TouchPhase.Ended) })
{
	Touch(menu, buttons.GetChild(button), phase);
	WriteLine("Touch at " + buttons.GetChild(button).name + " " + phase + ": Play alpha " + buttons.GetChild(0).GetComponent<SpriteRenderer>().color.a + ", loading " + menu.loading.gameObject.activeSelf + ", pause " + AudioListener.pause + ", volume " + AudioListener.volume + ", Mute shown " + buttons.GetChild(2).gameObject.activeSelf + ", audio " + PlayerPrefs.GetInt("audio"));
}
// Lets five seconds pass, the span after which the menu test expects the level load to be logged.
Play(5);
// answer 1 is No and 0 is Yes, in quit's child order from MenuScene, so the dialog is first closed
// and then answered with Yes.
for (var answer = 1; answer >= 0; answer--)
{
	Back();
	WriteLine("Back: quit dialog " + menu.quit.gameObject.activeSelf);
	Touch(menu, menu.quit.GetChild(answer), TouchPhase.Ended);
	WriteLine(menu.quit.GetChild(answer).name + ": quit dialog " + menu.quit.gameObject.activeSelf);
}
// A new MenuScene clears PlayerPrefs along with the scene, so audio is set after it and before the
// first frame, when Start can read it.
menu = MenuScene();
PlayerPrefs.SetInt("audio", 1);
Play(Step);
WriteLine("Menu started with audio 1: pause " + AudioListener.pause + ", volume " + AudioListener.volume + ", Mute shown " + menu.main.GetChild(2).gameObject.activeSelf);

RaceScene("");
// GameObject.Find sees only active objects, so the player and enemy are looked up now, while they
// are shown, and kept for the later reports.
var (player, enemy, car) = (GameObject.Find("Player1"), GameObject.Find("Enemy"), GameObject.Find("AICar"));
var canvas = GameObject.Find("Canvas").transform;
void Show (string when) => WriteLine(when + ": player shown " + player.activeSelf + " at " + player.transform.position + ", health " + player.GetComponent<Damage>().health + ", boost " + player.GetComponent<VehicleParent>().boost + ", bullets " + player.GetComponent<Damage>().bullet.GetComponent<ParticleSystem>().startColor + ", earnings " + PlayerPrefs.GetInt("gameEarning") + ", gun camera " + GameObject.Find("UIController").GetComponent<fire>().changeCam + ", HUD " + canvas.GetChild(0).gameObject.activeSelf + "; enemy shown " + enemy.activeSelf + ", health " + enemy.GetComponent<Damage>().health + ", takes " + enemy.GetComponent<Damage>().takenDamage + "; blasts " + Count("blast(Clone)"));
Play(Step);
var view = GameObject.Find("Viewport").GetComponent<Camera>();
WriteLine("Viewport: " + view.rect + ", orthographicSize " + view.orthographicSize);
Play(5.25f);
WriteLine("5 s: enemy target " + enemy.GetComponent<EnemyAI>().target + ", AI car at " + car.transform.position + " facing " + car.transform.forward);
// The enemy's child 2 is Range, since Turret and Gun are added first in RaceScene, so this tells
// its chkRange that the player came in.
enemy.transform.GetChild(2).gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
Play(15);
WriteLine("15 s in range: enemy bullets " + Count("enemyBullet(Clone)") + ", rockets " + Count("enemyRocket(Clone)"));
enemy.transform.GetChild(2).gameObject.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
Play(2);
WriteLine("2 s out of range: enemy bullets " + Count("enemyBullet(Clone)"));
// Each Hit makes a new object with that tag, which stays in the scene, and sends its contact to
// the target's behaviours.
Hit(player, "BulletEnemy");
Hit(enemy, "Bullet");
Show("Bullets hit");
foreach (var perk in new[] { "healthPerk", "bulletperk", "nitrousPerk" })
{
	player.SendMessage("OnTriggerEnter", GameObject.Find(perk).GetComponent<Collider>());
}
// FindGameObjectsWithTag counts only active objects, so this reports how many perks are still
// shown.
Show("Perks taken, perks left " + GameObject.FindGameObjectsWithTag("perk").Length);
Play(15);
Show("15 s later");
Hit(enemy, "Rocket");
Play(Step);
Show("Enemy hit by a rocket");
Play(3);
Show("3 s later");
// Two deaths in a row check that the player comes back more than once; each waits out the 3 s that
// RespawnPlayer's coroutine waits.
for (var death = 1; death <= 2; death++)
{
	Hit(player, "Rocket Enemy");
	Play(Step);
	Show("Player hit by a rocket");
	Play(3);
	Show("3 s later");
}
for (var i = 0; i < 3; i++)
{
	car.SendMessage("OnTriggerEnter", GameObject.Find("Route").transform.GetChild(AI.i).GetComponent<Collider>());
}
car.SendMessage("OnCollisionEnter", new Collision(player));
car.SendMessage("OnCollisionEnter", new Collision(GameObject.Find("PoliceCar1")));
Play(1);
WriteLine("Caught: police drag " + GameObject.Find("PoliceCar1").GetComponent<Rigidbody>().drag + ", cond " + PlayerPrefs.GetInt("cond") + ", AI enabled " + car.GetComponent<AI>().enabled + ", level " + Application.loadedLevelName);

RaceScene("sudden");
(player, enemy, canvas) = (GameObject.Find("Player1"), GameObject.Find("Enemy"), GameObject.Find("Canvas").transform);
// Earnings are set after RaceScene, whose reset would clear them, and before the first frame.
PlayerPrefs.SetInt("gameEarning", 1500);
Play(Step);
Hit(player, "Rocket Enemy");
Play(Step);
Show("Sudden race, player hit by a rocket");
// Canvas child 13 holds Panel, whose child Earnings carries the Text that the sudden test expects
// to read $1000, which is 1500 less a 500 loss.
WriteLine("Car camera " + player.transform.GetChild(0).gameObject.activeSelf + ", Canvas 11 " + canvas.GetChild(11).gameObject.activeSelf + ", text " + canvas.GetChild(13).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text + ", TotalEarning " + PlayerPrefs.GetInt("TotalEarning"));
Play(3);
Show("3 s later");
WriteLine("End panel " + canvas.GetChild(14).gameObject.activeSelf + ", canvas camera " + GameObject.Find("CanvasCamera").transform.GetChild(0).gameObject.activeSelf);

/// <summary>The scenes the scripts expect, built in code, and the host's touches and contacts.</summary>
public static class Scenes
{
	/// <summary>
	/// A power of two, so summing it in float is exact: Play(5) runs exactly 80 frames and
	/// Play(4.9375) runs 79.
	/// </summary>
	public const float Step = 1 / 16f;

	public static void Play (float seconds)
	{
		// One frame is run for each started step, so a duration that is not a multiple of Step is
		// rounded up: Play(0.1) gives two frames.
		for (var t = 0f; t < seconds; t += Step)
		{
			Engine.Frame(Step);
		}
	}

	/// <summary>
	/// Searches the whole scene list, inactive objects included, unlike GameObject.Find.
	/// </summary>
	public static int Count (string name) => Engine.Scene.FindAll(g => g.name == name).Count;

	/// <summary>A frame with Back (Escape) held.</summary>
	public static void Back ()
	{
		Input.keys.Add(KeyCode.Escape);
		Engine.Frame(Step);
		Input.keys.Clear();
	}

	/// <summary>A frame with one finger on the button in the given phase.</summary>
	public static void Touch (Menu menu, Transform button, TouchPhase phase)
	{
		// With the menu camera at (0,0,−10), size 5 and an 800×480 screen, one unit is 48 pixels
		// around the centre (400,240). So Play at (0,2,0) maps to (400,336), and ScreenPointToRay
		// turns that back into a ray from (0,2,−10) along +z.
		var point = menu.Camra.WorldToScreenPoint(button.position);
		Input.touches = new[] { new UnityEngine.Touch { position = new Vector2(point.x, point.y), phase = phase } };
		Engine.Frame(Step);
		Input.touches = new UnityEngine.Touch[0];
	}

	/// <summary>A contact of the object with a new one of the given tag.</summary>
	public static void Hit (GameObject target, string tag) => target.SendMessage("OnCollisionEnter", new Collision(Make(tag, null, tag)));

	public static GameObject Make (string name, Transform parent = null, string tag = "Untagged")
	{
		var made = new GameObject(name) { tag = tag };
		if (parent != null)
		{
			made.transform.parent = parent;
		}
		return made;
	}

	static GameObject At (GameObject made, float x, float y, float z)
	{
		made.transform.position = new Vector3(x, y, z);
		return made;
	}

	/// <summary>An object with a Rigidbody that is kept out of the scene, as a prefab is.</summary>
	static Transform Prefab (string name, string tag)
	{
		var made = Make(name, null, tag);
		made.AddComponent<Rigidbody>();
		// Taken off the scene list so it never updates or gets found; copies made by Instantiate
		// go through the GameObject constructor, so they enter the scene named with (Clone).
		Engine.Scene.Remove(made);
		return made.transform;
	}

	/// <summary>main holds Play, More games, Mute and Unmute (behind Mute); quit holds Yes and No.</summary>
	public static Menu MenuScene ()
	{
		Engine.Reset();
		var main = Make("main").transform;
		var quit = Make("quit").transform;
		// Tuples are parent, name, x, y, z. Unmute shares Mute's x and y one unit further from the
		// camera, so a ray meets Mute first while Mute is active. Yes and No sit one unit nearer
		// the camera.
		var buttons = new[] { (main, "Play", 0, 2, 0), (main, "More games", 0, 0, 0), (main, "Mute", 0, -2, 0), (main, "Unmute", 0, -2, 1), (quit, "Yes", -2, 0, -1), (quit, "No", 2, 0, -1) };
		foreach (var (parent, name, x, y, z) in buttons)
		{
			At(Make(name, parent), x, y, z).AddComponent<SpriteRenderer>().gameObject.AddComponent<BoxCollider>();
		}
		quit.gameObject.SetActive(false);
		var menu = Make("Menu").AddComponent<Menu>();
		menu.Camra = At(Make("Camera"), 0, 0, -10).AddComponent<Camera>();
		menu.main = main;
		menu.quit = quit;
		menu.loading = Make("loading").transform;
		menu.loading.gameObject.SetActive(false);
		return menu;
	}

	public static void RaceScene (string raceType)
	{
		Engine.Reset();
		PlayerPrefs.SetString("RaceType", raceType);
		At(Make("Main Camera", null, "MainCamera"), 0, 0, -10).AddComponent<Camera>();
		var player = Make("Player1", null, "Player");
		player.AddComponent<Collider>();
		var damage = player.AddComponent<Damage>();
		damage.health = 100;
		damage.blast = Prefab("blast", "Untagged");
		damage.bullet = Prefab("bullet", "Bullet");
		damage.bullet.gameObject.AddComponent<ParticleSystem>();
		player.AddComponent<VehicleParent>().bulletDamge = 10;
		var ui = Make("UIController").AddComponent<fire>();
		ui.carCamera = Make("CarCamera", player.transform);
		ui.gunCamera = Make("GunCamera");
		ui.carCamera.AddComponent<Camera>();
		ui.gunCamera.AddComponent<Camera>();
		ui.gunCamera.SetActive(false);
		Make("cartrailerjoint").AddComponent<CharacterJoint>().gameObject.AddComponent<Rigidbody>();
		var canvas = Make("Canvas").transform;
		for (var i = 0; i < 15; i++)
		{
			Make("Canvas " + i, canvas);
		}
		Make("Earnings", Make("Panel", canvas.GetChild(13)).transform).AddComponent<UnityEngine.UI.Text>();
		canvas.GetChild(14).gameObject.SetActive(false);
		Make("End Camera", Make("CanvasCamera").transform).SetActive(false);
		At(Make("SpawnPoint"), 0, 0, -50).AddComponent<RespawnPlayer>();
		var enemy = At(Make("Enemy", Make("Enemy Base").AddComponent<Respawn>().transform, "Enemy"), 0, 0, 30);
		// Children are added in the order Turret, Gun, Range, giving the indexes 0, 1 and 2.
		// Positions are absolute, so Launcher at (0,2,30) and Muzzle at (0,1,28) are where the
		// tests expect rockets and bullets to appear.
		At(Make("Launcher", Make("Turret", enemy.transform).transform), 0, 2, 30);
		var gun = Make("Gun", enemy.transform).transform;
		At(Make("Muzzle", Make("Barrel", gun).transform), 0, 1, 28);
		Make("Range", enemy.transform).AddComponent<chkRange>();
		enemy.AddComponent<Damage>().health = 20;
		enemy.GetComponent<Damage>().blast = damage.blast;
		var gunner = enemy.AddComponent<EnemyAI>();
		gunner.guns = new[] { gun };
		gunner.bullet = Prefab("enemyBullet", "BulletEnemy");
		gunner.rocket = Prefab("enemyRocket", "Rocket Enemy");
		foreach (var perk in new[] { "healthPerk", "bulletperk", "nitrousPerk" })
		{
			Make(perk, null, "perk").AddComponent<Collider>();
		}
		var route = Make("Route").transform;
		for (var i = 0; i < 3; i++)
		{
			// Waypoints sit at x −50, 0 and 50, 100 units ahead, each with a trigger collider.
			At(Make("Waypoint " + i, route, "waypoints"), 50 * i - 50, 0, 100).AddComponent<Collider>();
		}
		var car = Make("AICar").AddComponent<AI>();
		car.speed = 10;
		car.waypoints = route;
		Make("PoliceCar1").AddComponent<Rigidbody>();
		var view = Make("Viewport");
		view.AddComponent<Camera>();
		view.AddComponent<UIViewport>().topLeft = At(Make("Top Left"), -5, 2.5f, 0).transform;
		view.GetComponent<UIViewport>().bottomRight = At(Make("Bottom Right"), 5, -2.5f, 0).transform;
	}
}
