/// <summary>
/// On the player's car: the damage an enemy takes from its bullets, and its boost.
/// </summary>
public class VehicleParent : UnityEngine.MonoBehaviour
{
	public float bulletDamge;
	public float boost;
}
