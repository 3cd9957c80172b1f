/// <summary>
/// On "UIController": switches the view between the car's camera and the gun camera.
/// </summary>
public class fire : UnityEngine.MonoBehaviour
{
	public UnityEngine.GameObject carCamera;
	public UnityEngine.GameObject gunCamera;
	// True while the gun camera is the view.
	public bool changeCam;

	public void gunCam ()
	{
		this.changeCam = !this.changeCam;
		this.gunCamera.SetActive(this.changeCam);
		this.carCamera.SetActive(!this.changeCam);
	}
}
