/*
 * Steers an object through the children of a waypoint transform in order, looping back to the
 * first, and ends the game when it hits one of three named police cars. Update moves it forward
 * and turns it toward the current waypoint, OnTriggerEnter advances the index, and a police-car
 * collision stores a result, disables this script and loads GameOver after one second.
 */
#pragma warning disable 618,1591
public class AI : UnityEngine.MonoBehaviour
{
	public float speed;
	public UnityEngine.Transform waypoints;
    /// <summary>
    /// Static, so every AI instance reads and advances the same waypoint index; Start resets it to
    /// 0.
    /// </summary>
    public static int i;
	private bool flag;
	private float rotation_speed = 1500;

	private void Start ()
	{
		UnityEngine.MonoBehaviour.print("waypoints childs count " + this.waypoints.childCount);
		this.StartCoroutine("wait_and_look");
		AI.i = 0;
	}

	private void Update ()
	{
		this.transform.Translate(UnityEngine.Vector3.forward * UnityEngine.Time.deltaTime * this.speed);
		// Turn limit of 2 radians per second; with deltaTime 0.02 the heading moves at most 0.04
		// radians this frame.
		var max = 2 * UnityEngine.Time.deltaTime;
		var target = this.waypoints.GetChild(AI.i).position - this.transform.position;
		var dir = UnityEngine.Vector3.RotateTowards(this.transform.forward, target, max, 100);
		this.transform.rotation = UnityEngine.Quaternion.LookRotation(dir);
	}

	private void OnTriggerEnter (UnityEngine.Collider col)
	{
		if (col.gameObject.tag == "waypoints")
		{
			AI.i++;
			UnityEngine.MonoBehaviour.print(AI.i);
			// With 4 waypoints the index runs 1, 2, 3, then reaching 4 resets it to 0.
			if (this.waypoints.childCount == AI.i)
            {
                AI.i = 0;
            }
		}
	}

	private void OnCollisionEnter (UnityEngine.Collision col)
	{
		if (col.gameObject.name == "PoliceCar1" || col.gameObject.name == "PoliceCar2" || col.gameObject.name == "PoliceCar3")
        {
            col.gameObject.GetComponent<UnityEngine.Rigidbody>().drag = 5000;
            UnityEngine.MonoBehaviour.print("Game Over");
            UnityEngine.MonoBehaviour.print(col.gameObject);
            UnityEngine.Handheld.Vibrate();
            UnityEngine.PlayerPrefs.SetInt("cond", 2);
            this.GetComponent<AI>().enabled = false;
            this.StartCoroutine("wait_load");
        }
	}

	private System.Collections.IEnumerator wait_and_look ()
	{
		yield return new UnityEngine.WaitForSeconds(1.1f);
		if (this.flag)
        {
            this.flag = false;
        }
        else
        {
            this.flag = true;
        }
		this.StartCoroutine("wait_and_look");
	}

	private System.Collections.IEnumerator wait_load ()
	{
		yield return new UnityEngine.WaitForSeconds(1.0f);
		UnityEngine.Application.LoadLevel("GameOver");
	}

}
