// Stand-in for the AdMob glue (an ad service, not rebuilt): it prints the banner and the interstitial
// that a person would see; the interstitial closes at once, and its close is handed to the result scene.
using System;
using UnityEngine;

public class AdmobController : MonoBehaviour {

	public ResultSceneManager _resultScene;

	public void viewBanner() {
		Console.WriteLine("banner: shown");
	}

	public void hideBanner() {
		Console.WriteLine("banner: hidden");
	}

	public void InterstitialBannerView() {
		Console.WriteLine("interstitial: shown");
		Console.WriteLine("interstitial: closed");
		_resultScene.PopBannerRecived();
	}
}
