/*
 * Tracks health for the player and for enemies, applies damage from collisions and perk pickups,
 * and handles death. Update checks health each frame. The first time health falls to zero, it
 * spawns the blast and then either ends a sudden-death run, respawns the player, or rewards the
 * player and respawns the enemy. Earnings live in PlayerPrefs under gameEarning. An enemy's
 * takenDamage is raised by setTakenDamage and by the bullet perk.
 */
#pragma warning disable 618,1591
public class Damage : UnityEngine.MonoBehaviour
{
	public float health;
	[UnityEngine.HideInInspector]
	public float rememberHealth;
	public UnityEngine.Transform blast;
	private UnityEngine.GameObject temp;
	private UnityEngine.GameObject tempPlayer;
	private UnityEngine.GameObject[] tempEnemys;
	public UnityEngine.Transform bullet;
	private UnityEngine.GameObject canvas;
	[UnityEngine.HideInInspector]
	public bool flagOnce = true;
	[UnityEngine.HideInInspector]
	public float takenDamage = 5;


	private void Start ()
	{
		this.canvas = UnityEngine.GameObject.Find("Canvas");
		this.rememberHealth = this.health;
		this.StartCoroutine(this.setTakenDamage());
	}

	/// <summary>
	/// After five seconds an enemy takes on the player's bullet damage in place of the default of 5,
	/// keeping any bullet perk bonus already added.
	/// </summary>
	private System.Collections.IEnumerator setTakenDamage ()
	{
		yield return new UnityEngine.WaitForSeconds(5.0f);
		if (this.transform.tag == "Enemy")
        {
            this.tempPlayer = UnityEngine.GameObject.FindWithTag("Player");
            // Example: bulletDamge 8 gives 5 + 8 - 5 = 8; if the bullet perk already raised it to
            // 10, the result is 13.
            this.takenDamage += this.tempPlayer.GetComponent<VehicleParent>().bulletDamge - 5;
        }
	}

	private void Update ()
	{
		if (this.health <= 0 && this.flagOnce)
		{
			this.flagOnce = false;
			UnityEngine.Object.Instantiate(this.blast, this.transform.position, this.transform.rotation);
			if (this.transform.tag == "Player")
			{
				var uiController = UnityEngine.GameObject.Find("UIController");
				UnityEngine.PlayerPrefs.SetInt("gameEarning", UnityEngine.PlayerPrefs.GetInt("gameEarning") - 500);
				if (!uiController.GetComponent<fire>().changeCam)
                {
                    uiController.GetComponent<fire>().gunCam();
                }
				// In sudden mode a death ends the run: the car's children and the first 12 canvas
				// children are hidden, canvas child 13 shows the earnings, and the earnings are
				// added to TotalEarning. Other modes respawn through SpawnPoint.
				if (UnityEngine.PlayerPrefs.GetString("RaceType") == "sudden")
				{
                    if (this.gameObject.name == "Player1")
                    {
                        UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("cartrailerjoint").GetComponent<UnityEngine.CharacterJoint>());
                        UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("cartrailerjoint").GetComponent<UnityEngine.Rigidbody>());
                    }
                    for (int i = 0; i < this.transform.childCount; i++)
                    {
                        this.transform.GetChild(i).gameObject.SetActive(false);
                    }
					for (int i = 0; i < 12; i++)
                    {
                        this.canvas.transform.GetChild(i).gameObject.SetActive(false);
                    }
                    this.canvas.transform.GetChild(13).GetChild(0).GetChild(0).GetComponent<UnityEngine.UI.Text>().text = "$" + UnityEngine.PlayerPrefs.GetInt("gameEarning");
                    UnityEngine.PlayerPrefs.SetInt("TotalEarning", UnityEngine.PlayerPrefs.GetInt("TotalEarning") + UnityEngine.PlayerPrefs.GetInt("gameEarning"));
                    // The player object stays active for three more seconds, until surv hides it.
                    this.StartCoroutine(this.surv());
				}
				else
				{
					var respawn = UnityEngine.GameObject.Find("SpawnPoint");
					respawn.GetComponent<RespawnPlayer>().rotine();
                    if (this.gameObject.name == "Player1")
                    {
                        UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("cartrailerjoint").GetComponent<UnityEngine.CharacterJoint>());
                        UnityEngine.Object.Destroy(UnityEngine.GameObject.Find("cartrailerjoint").GetComponent<UnityEngine.Rigidbody>());
                    }
					this.gameObject.SetActive(false);
					UnityEngine.GameObject.Find("Canvas").transform.GetChild(0).gameObject.SetActive(false);
				}
			}
			if (this.transform.tag == "Enemy")
			{
				UnityEngine.PlayerPrefs.SetInt("gameEarning", UnityEngine.PlayerPrefs.GetInt("gameEarning") + 500);
				this.transform.root.GetComponent<Respawn>().rotine();
				this.gameObject.SetActive(false);
				// An enemy kill resets any nitrous perk boost on the player back to 1.
				UnityEngine.GameObject.FindGameObjectWithTag("Player").GetComponent<VehicleParent>().boost = 1.0f;
			}
		}
	}

	private System.Collections.IEnumerator surv ()
	{
		yield return new UnityEngine.WaitForSeconds(3.0f);
		this.canvas.transform.GetChild(14).gameObject.SetActive(true);
		this.gameObject.SetActive(false);
		UnityEngine.GameObject.Find("CanvasCamera").transform.GetChild(0).gameObject.SetActive(true);
	}

	private void OnCollisionEnter (UnityEngine.Collision other)
	{
		// Players and other objects read different tags. The player takes a fixed 5 from
		// BulletEnemy and dies from Rocket Enemy. Other objects lose takenDamage from Bullet and
		// die from Rocket. A player ignores Bullet and Rocket.
		if (this.transform.tag == "Player")
		{
			if (other.transform.tag == "BulletEnemy")
            {
            	this.health -= 5;


            }
            else if (other.transform.tag == "Rocket Enemy")
            {
				this.health = 0;
            }
		}
		else if (other.transform.tag == "Bullet")
        {
			this.health -= this.takenDamage;
        }
        else if (other.transform.tag == "Rocket")
        {
            this.health = 0;
        }
	}

	private void OnTriggerEnter (UnityEngine.Collider other)
	{
		// Perks are matched by object name and deactivated on pickup, so each is collected once
		// while inactive.
		if (this.transform.tag == "Player" && other.tag == "perk")
		{
            if (other.name == "healthPerk")
			{
				other.gameObject.SetActive(false);
				this.health += 30;
			}
            else if (other.name == "bulletperk")
			{
				other.gameObject.SetActive(false);
				this.bullet.GetComponent<UnityEngine.ParticleSystem>().startColor = UnityEngine.Color.red;
				// Only enemies active at pickup are found and raised by 5; the same array is used
				// to lower them again.
				this.tempEnemys = UnityEngine.GameObject.FindGameObjectsWithTag("Enemy");
				for (var i = 0; i < this.tempEnemys.Length; i++)
				{
					this.tempEnemys[i].GetComponent<Damage>().takenDamage += 5;
				}
				// Runs on UIController, so the perk still ends if the player dies first.
				UnityEngine.GameObject.Find("UIController").GetComponent<fire>().StartCoroutine(this.endperk());
			}
            else if (other.name == "nitrousPerk")
            {
            	other.gameObject.SetActive(false);
            	this.GetComponent<VehicleParent>().boost += 0.5f;
            }
		}
	}

	private System.Collections.IEnumerator endperk ()
	{
		// After 15 seconds the bullet colour returns to white, and each enemy in tempEnemys loses
		// the 5 it gained.
		yield return new UnityEngine.WaitForSeconds(15);
		this.bullet.GetComponent<UnityEngine.ParticleSystem>().startColor = UnityEngine.Color.white;
		for (var i = 0; i < this.tempEnemys.Length; i++)
		{
			this.tempEnemys[i].GetComponent<Damage>().takenDamage -= 5;
		}
	}
}
