/// <summary>
/// On an enemy's range trigger (its child 2): whether the player is inside.
/// </summary>
public class chkRange : UnityEngine.MonoBehaviour
{
	public bool inRange;

	private void OnTriggerEnter (UnityEngine.Collider other)
	{
		if (other.tag == "Player")
		{
			this.inRange = true;
		}
	}

	private void OnTriggerExit (UnityEngine.Collider other)
	{
		if (other.tag == "Player")
		{
			this.inRange = false;
		}
	}
}
