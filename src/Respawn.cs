/// <summary>
/// On an enemy's root object: brings the killed enemy under it back with its starting health.
/// </summary>
public class Respawn : UnityEngine.MonoBehaviour
{
	public void rotine ()
	{
		this.StartCoroutine(this.respawn());
	}

	private System.Collections.IEnumerator respawn ()
	{
		Damage enemy = null;
		for (int i = 0; i < this.transform.childCount && enemy == null; i++)
		{
			enemy = this.transform.GetChild(i).GetComponent<Damage>();
		}
		yield return new UnityEngine.WaitForSeconds(3.0f);
		enemy.health = enemy.rememberHealth;
		enemy.flagOnce = true;
		enemy.gameObject.SetActive(true);
	}
}
