/*
 * Drives a race scene frame by frame and checks the AI car's route, its capture by a police car,
 * the enemy's targeting and firing, hits, perks, and the deaths and returns of both sides. Each
 * test gets a new instance whose constructor rebuilds the scene, keeps the three main objects and
 * runs one frame so that every Start has run.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

public class RaceTests
{
	readonly GameObject player, enemy, car;

	public RaceTests ()
	{
		RaceScene("");
		(player, enemy, car) = (GameObject.Find("Player1"), GameObject.Find("Enemy"), GameObject.Find("AICar"));
		Play(Step);
	}

	float Health (GameObject target) => target.GetComponent<Damage>().health;

	[Fact]
	public void TheAiCarDrivesTurningTowardTheWaypointAndLoopsTheRoute ()
	{
		// One frame at speed 10 moves 10 × 1/16 = 0.625 along +z. A forward x of −0.1247 is −sin
		// 0.125, a 0.125-radian turn toward the first waypoint at x −50.
		Assert.Equal(new Vector3(0, 0, 0.625f), car.transform.position);
		Assert.Equal(-0.1247f, car.transform.forward.x, 4);
		for (var i = 1; i <= 3; i++)
		{
			car.SendMessage("OnTriggerEnter", GameObject.Find("Route").transform.GetChild(i - 1).GetComponent<Collider>());
			Assert.Equal(i % 3, AI.i);
		}
	}

	[Fact]
	public void OnlyAPoliceCarCatchesTheAiCarAndEndsTheGame ()
	{
		var police = GameObject.Find("PoliceCar1");
		car.SendMessage("OnCollisionEnter", new Collision(player));
		car.SendMessage("OnCollisionEnter", new Collision(police));
		Assert.Equal(new[] { "Game Over", "PoliceCar1 (UnityEngine.GameObject)", "Handheld.Vibrate" }, Engine.Log.Skip(1));
		Assert.Equal((5000f, 2, false), (police.GetComponent<Rigidbody>().drag, PlayerPrefs.GetInt("cond"), car.GetComponent<AI>().enabled));
		var at = car.transform.position;
		// 0.9375 s and one step add up to one second, the expected delay before GameOver is
		// loaded.
		Play(0.9375f);
		Assert.Equal("", Application.loadedLevelName);
		Play(Step);
		Assert.Equal(("GameOver", at), (Application.loadedLevelName, car.transform.position));
		foreach (var name in new[] { "PoliceCar2", "PoliceCar3" })
		{
			police.name = name;
			police.GetComponent<Rigidbody>().drag = 0;
			car.SendMessage("OnCollisionEnter", new Collision(police));
			Assert.Equal(5000, police.GetComponent<Rigidbody>().drag);
		}
	}

	[Fact]
	public void TheEnemyTargetsThePlayerAndFiresOnlyWhileItIsInRange ()
	{
		// With the constructor's step this reaches 4.9375 + 0.0625 = 5 s with no target yet; the
		// next 0.125 s is expected to bring one.
		Play(4.9375f);
		Assert.Null(enemy.GetComponent<EnemyAI>().target);
		Play(0.125f);
		Assert.Same(player, enemy.GetComponent<EnemyAI>().target);
		Play(15);
		Assert.Equal((0, 0), (Count("enemyBullet(Clone)"), Count("enemyRocket(Clone)")));
		enemy.transform.GetChild(2).gameObject.SendMessage("OnTriggerEnter", player.GetComponent<Collider>());
		Play(1);
		var bullets = Engine.Scene.FindAll(g => g.name == "enemyBullet(Clone)");
		Assert.Equal(4, bullets.Count);
		Assert.All(bullets, b => Assert.Equal(new Vector3(0, 1, 28), b.transform.position));
		Play(19);
		Assert.Equal(new Vector3(0, 2, 30), GameObject.Find("enemyRocket(Clone)").transform.position);
		enemy.transform.GetChild(2).gameObject.SendMessage("OnTriggerExit", player.GetComponent<Collider>());
		var count = Count("enemyBullet(Clone)");
		Play(2);
		Assert.Equal(count, Count("enemyBullet(Clone)"));
	}

	[Fact]
	public void BulletsAndRocketsHitThePlayerAndTheEnemy ()
	{
		Hit(player, "BulletEnemy");
		Hit(player, "Bullet");
		Hit(enemy, "Bullet");
		// A Bullet-tagged hit is expected to leave the player's health alone. Before the 5 s mark
		// a Bullet takes 5 from the enemy (20 to 15); after it, 10 (15 to 5).
		Assert.Equal((95f, 15f), (Health(player), Health(enemy)));
		Play(5);
		Hit(enemy, "Bullet");
		Assert.Equal(5, Health(enemy));
		Hit(enemy, "Rocket");
		Hit(player, "Rocket Enemy");
		Assert.Equal((0f, 0f), (Health(player), Health(enemy)));
	}

	[Fact]
	public void PerksAddHealthBulletDamageForFifteenSecondsAndBoostThenDisappear ()
	{
		Play(5);
		foreach (var perk in new[] { "healthPerk", "bulletperk", "nitrousPerk" })
		{
			player.SendMessage("OnTriggerEnter", GameObject.Find(perk).GetComponent<Collider>());
		}
		var bullet = player.GetComponent<Damage>().bullet.GetComponent<ParticleSystem>();
		// Expected right after the three perks: health 100 + 30, red bullets, 15 damage per bullet
		// and boost 0.5.
		Assert.Equal((130f, Color.red, 15f, 0.5f), (Health(player), bullet.startColor, enemy.GetComponent<Damage>().takenDamage, player.GetComponent<VehicleParent>().boost));
		Assert.Empty(GameObject.FindGameObjectsWithTag("perk"));
		// 14.9375 + 0.0625 = 15 s, so the bullet perk's effect is expected to end exactly on the
		// next step.
		Play(14.9375f);
		Assert.Equal(15, enemy.GetComponent<Damage>().takenDamage);
		Play(Step);
		Assert.Equal((Color.white, 10f), (bullet.startColor, enemy.GetComponent<Damage>().takenDamage));
		// Engine.Scene.Find is used because taken perks are expected to be hidden, and
		// GameObject.Find skips hidden objects.
		player.SendMessage("OnTriggerEnter", Engine.Scene.Find(g => g.name == "bulletperk").GetComponent<Collider>());
		Hit(player, "Rocket Enemy");
		Play(15);
		Assert.Equal((Color.white, 10f), (bullet.startColor, enemy.GetComponent<Damage>().takenDamage));
		// In a fresh scene the bullet perk is taken one frame in, before 5 s. The 15 damage is
		// expected to hold past the 5 s mark and drop back to 10 after 15 s more.
		RaceScene("");
		var early = GameObject.Find("Enemy").GetComponent<Damage>();
		Play(Step);
		GameObject.Find("Player1").SendMessage("OnTriggerEnter", GameObject.Find("bulletperk").GetComponent<Collider>());
		Play(5);
		Assert.Equal(15, early.takenDamage);
		Play(15);
		Assert.Equal(10, early.takenDamage);
	}

	[Fact]
	public void ThePlayerDiesAndRespawnsAtTheSpawnPointAgainAndAgain ()
	{
		var hud = GameObject.Find("Canvas").transform.GetChild(0).gameObject;
		Play(5);
		for (var death = 1; death <= 2; death++)
		{
			Hit(player, "Rocket Enemy");
			Play(Step);
			// Each death is expected to add one blast, lose 500 earnings, show the gun camera and
			// hide the player and the HUD.
			Assert.Equal((death, -500 * death, true, false, false), (Count("blast(Clone)"), PlayerPrefs.GetInt("gameEarning"), GameObject.Find("UIController").GetComponent<fire>().gunCamera.activeSelf, player.activeSelf, hud.activeSelf));
			Play(3);
			Assert.Equal((new Vector3(0, 0, -50), 100f, true, true), (player.transform.position, Health(player), player.activeSelf, hud.activeSelf));
		}
		Assert.Null(GameObject.Find("cartrailerjoint").GetComponent<CharacterJoint>());
	}

	[Fact]
	public void InASuddenRaceTheDeadPlayerStaysDownAndTheEndPanelShows ()
	{
		RaceScene("sudden");
		var player = GameObject.Find("Player1");
		Play(Step);
		var canvas = GameObject.Find("Canvas").transform;
		PlayerPrefs.SetInt("gameEarning", 1500);
		PlayerPrefs.SetInt("TotalEarning", 100);
		Hit(player, "Rocket Enemy");
		Play(Step);
		Assert.Equal("$1000", canvas.GetChild(13).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text);
		Assert.Equal((true, false, 1100), (player.activeSelf, player.transform.GetChild(0).gameObject.activeSelf, PlayerPrefs.GetInt("TotalEarning")));
		Assert.Equal(12, Enumerable.Range(0, 13).Count(i => !canvas.GetChild(i).gameObject.activeSelf));
		Play(3);
		// TotalEarning 1100 is the 100 set before plus the $1000 left after the 500 loss from
		// 1500, and it is not expected to grow again in the following 3 s.
		Assert.Equal((1, 1100), (Count("blast(Clone)"), PlayerPrefs.GetInt("TotalEarning")));
		Assert.Equal((false, true, true), (player.activeSelf, canvas.GetChild(14).gameObject.activeSelf, GameObject.Find("CanvasCamera").transform.GetChild(0).gameObject.activeSelf));
	}

	[Fact]
	public void AKilledEnemyPaysAndBoostsThenComesBack ()
	{
		Hit(enemy, "Rocket");
		Play(Step);
		Assert.Equal((1, 500, 1f, false), (Count("blast(Clone)"), PlayerPrefs.GetInt("gameEarning"), player.GetComponent<VehicleParent>().boost, enemy.activeSelf));
		Play(3);
		Assert.Equal((true, 20f), (enemy.activeSelf, Health(enemy)));
	}
}
