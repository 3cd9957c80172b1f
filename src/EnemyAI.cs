/*
 * Aims and fires an enemy's guns at the object tagged Player. Five seconds after Start, the target
 * is looked up on the next Update. Bullets come from guns[0] while the range checker on child 2
 * reports inRange, and a rocket is tried every 20 seconds.
 */
#pragma warning disable 618,1591
using UnityEngine;

public class EnemyAI : UnityEngine.MonoBehaviour
{

	public UnityEngine.GameObject target;
	public UnityEngine.Transform bullet;
	public UnityEngine.Transform rocket;
	public UnityEngine.Transform[] guns;
	public float fireRate = 0.2f;
	public float fireTime;
	public float waitBeforeNextFire;
	private float nextFire;

	private bool assignWait;

	void Start()
	{
		Invoke("fireRocket", 20);
		Invoke("Assign", 5);
	}

	void Update()
	{
		if(assignWait)
		{
			target = GameObject.FindGameObjectWithTag("Player");
			assignWait = false;
		}

		// A new periodicFire starts every frame. Each one waits waitBeforeNextFire and fires only
		// if nextFire has passed, so fireRate sets the spacing: 0.2 gives at most five shots a
		// second.
		StartCoroutine("periodicFire");
	}

	void Assign()
	{
		assignWait = true;
	}

	void Fire()
	{
		nextFire = Time.time + fireRate;

		if(target.activeInHierarchy)
		{
			guns[0].LookAt(target.transform.position);
		}

		Transform clone = Instantiate(bullet, guns[0].GetChild(0).GetChild(0).position, guns[0].GetChild(0).GetChild(0).rotation) as Transform;
		clone.rigidbody.angularVelocity = Vector3.zero;

        StartCoroutine("wait");
		StartCoroutine("periodicFire");
	}

	public void fireRocket()
	{

			if(transform.GetChild(2).GetComponent<chkRange>().inRange)
			{
				if(target.activeInHierarchy)
				{
					transform.GetChild(0).GetChild(0).LookAt(target.transform.position);
				}
				Transform clone = Instantiate(rocket, transform.GetChild(0).GetChild(0).position, transform.GetChild(0).GetChild(0).rotation) as Transform;
				clone.rigidbody.angularVelocity = Vector3.zero;
			}
			// The rocket timer is rescheduled whether or not a rocket was fired.
			Invoke("fireRocket", 20);

	}

	System.Collections.IEnumerator periodicFire()
	{
		yield return new WaitForSeconds(waitBeforeNextFire);
		if(transform.GetChild(2).GetComponent<chkRange>().inRange && Time.time > nextFire)
			Fire();
	}

	System.Collections.IEnumerator wait()
	{
		yield return new WaitForSeconds(fireTime);
		// Stops every running periodicFire started by name, fireTime seconds after a shot.
		StopCoroutine("periodicFire");
	}


}
