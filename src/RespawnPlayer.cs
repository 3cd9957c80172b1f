/// <summary>
/// On "SpawnPoint": brings the dead player back here with its starting health.
/// </summary>
public class RespawnPlayer : UnityEngine.MonoBehaviour
{
	private UnityEngine.GameObject player;

	/// <summary>
	/// Called while the player is still active, so it can still be found by its tag.
	/// </summary>
	public void rotine ()
	{
		this.player = UnityEngine.GameObject.FindWithTag("Player");
		this.StartCoroutine(this.respawn());
	}

	private System.Collections.IEnumerator respawn ()
	{
		yield return new UnityEngine.WaitForSeconds(3.0f);
		this.player.transform.position = this.transform.position;
		this.player.transform.rotation = this.transform.rotation;
		var damage = this.player.GetComponent<Damage>();
		damage.health = damage.rememberHealth;
		damage.flagOnce = true;
		this.player.SetActive(true);
		UnityEngine.GameObject.Find("Canvas").transform.GetChild(0).gameObject.SetActive(true);
	}
}
