// Stand-in for the AdMob plug-in's AdmobAd (an ad service, not rebuilt): no network; an interstitial asked
// for is ready at once, and each call writes a line to the engine stand-in's log.
public class AdmobAd
{
	static readonly AdmobAd instance = new AdmobAd();
	bool ready;

	public static AdmobAd Instance () => instance;

	public void LoadInterstitialAd (bool option)
	{
		ready = true;
		UnityEngine.Engine.Write("AdmobAd: interstitial requested (" + option + ")");
	}

	public void ShowInterstitialAd ()
	{
		UnityEngine.Engine.Write(ready ? "AdmobAd: interstitial shown" : "AdmobAd: no interstitial ready");
		ready = false;
	}
}
