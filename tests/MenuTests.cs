using System.Linq;
using UnityEngine;
using Xunit;
using static Scenes;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class MenuTests
{
	/// <summary>
	/// xUnit builds a new instance for each test, so every test starts from a freshly reset menu
	/// scene.
	/// </summary>
	readonly Menu menu = MenuScene();
	Transform Button (int index) => menu.main.GetChild(index);
	(bool, float, bool, int) Sound () => (AudioListener.pause, AudioListener.volume, Button(2).gameObject.activeSelf, PlayerPrefs.GetInt("audio"));

	[Fact]
	public void PlayDimsWhileTouchedThenLoadsVehicleSelectionAfterTheInterstitial ()
	{
		Touch(menu, Button(0), TouchPhase.Began);
		Assert.Equal(0.3f, Button(0).GetComponent<SpriteRenderer>().color.a);
		Touch(menu, Button(0), TouchPhase.Ended);
		Assert.Equal(Color.white, Button(0).GetComponent<SpriteRenderer>().color);
		Assert.True(menu.loading.gameObject.activeSelf);
		// 4.9375 s is 79 frames; the next step completes 5 s, the first moment at which a level
		// name is expected.
		Play(4.9375f);
		Assert.Equal("", Application.loadedLevelName);
		Play(Step);
		Assert.Equal(new[] { "AdmobAd: interstitial requested (True)", "AdmobAd: interstitial shown", "Application.LoadLevel: VehicleSelection", "AdmobAd: interstitial requested (False)" }, Engine.Log);
	}

	[Fact]
	public void MoreGamesOpensTheStorePage ()
	{
		Touch(menu, Button(1), TouchPhase.Ended);
		Assert.Equal("Application.OpenURL: https://play.google.com/store/apps/developer?id=JalbeRex", Engine.Log.Last());
	}

	[Fact]
	public void AMutedMenuStartsMutedAndTheTwoButtonsSwitchTheSound ()
	{
		PlayerPrefs.SetInt("audio", 1);
		Play(Step);
		Assert.Equal((true, 0f, false, 1), Sound());
		// With Mute hidden, a touch at its place reaches Unmute behind it.
		Touch(menu, Button(2), TouchPhase.Ended);
		Assert.Equal((false, 1f, true, 0), Sound());
		Touch(menu, Button(2), TouchPhase.Ended);
		Assert.Equal((true, 0f, false, 1), Sound());
	}

	[Fact]
	public void MuteActsOnlyWhileUnmutedAndUnmuteOnlyWhileMuted ()
	{
		Play(Step);
		PlayerPrefs.SetInt("audio", 1);
		Touch(menu, Button(2), TouchPhase.Ended);
		Assert.Equal((false, 1f, true, 1), Sound());
		PlayerPrefs.SetInt("audio", 0);
		Button(2).gameObject.SetActive(false);
		// Mute is hidden by hand so that the touch reaches Unmute; with audio at 0, the test
		// expects Unmute to change nothing.
		Touch(menu, Button(3), TouchPhase.Ended);
		Assert.Equal((false, 1f, false, 0), Sound());
	}

	[Fact]
	public void BackShowsTheQuitDialogWhoseNoClosesItAndYesQuits ()
	{
		Back();
		Assert.True(menu.quit.gameObject.activeSelf);
		Touch(menu, menu.quit.GetChild(1), TouchPhase.Ended);
		Assert.False(menu.quit.gameObject.activeSelf);
		Assert.DoesNotContain("Application.Quit", Engine.Log);
		Back();
		Touch(menu, menu.quit.GetChild(0), TouchPhase.Ended);
		Assert.Equal("Application.Quit", Engine.Log.Last());
	}

	[Fact]
	public void TheViewportFollowsItsCornersUnlessOneIsMissing ()
	{
		RaceScene("");
		var view = GameObject.Find("Viewport");
		var camera = view.GetComponent<Camera>();
		Play(Step);
		// Through Main Camera the corners (−5,2.5) and (5,−2.5) fall at pixels (160,360) and
		// (640,120); as fractions of 800×480 that is x 0.2, y 0.25, width 0.6 and height 0.5.
		Assert.Equal((new Rect(0.2f, 0.25f, 0.6f, 0.5f), 0.5f), (camera.rect, camera.orthographicSize));
		GameObject.Find("Top Left").transform.position = new Vector3(-5, 5, 0);
		Play(Step);
		Assert.Equal((new Rect(0.2f, 0.25f, 0.6f, 0.75f), 0.75f), (camera.rect, camera.orthographicSize));
		// With one corner gone, the rect that was reset by hand is expected to stay as it was set.
		view.GetComponent<UIViewport>().bottomRight = null;
		camera.rect = new Rect(0, 0, 1, 1);
		Play(Step);
		Assert.Equal(new Rect(0, 0, 1, 1), camera.rect);
	}
}
