// A stand-in for the ad service's plug-in: no ads are fetched; the banner's state is printed.
using UnityEngine;

public class AdMobPlugin : MonoBehaviour {
	public static AdMobPlugin Instance;

	public bool showing;

	// The plug-in's object lives on across scenes.
	void Awake () {
		Instance = this;
		DontDestroyOnLoad(gameObject);
	}

	public void Show () {
		showing = true;
		System.Console.WriteLine("Ad banner shown");
	}

	public void Hide () {
		showing = false;
		System.Console.WriteLine("Ad banner hidden");
	}
}
