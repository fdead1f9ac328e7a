/*
 * Makes a button that plays the shared click and pulses its scale on press, then hides the ad,
 * resets timeScale to 1 and loads mapName on release.
 */
using UnityEngine;

public class ToSubMap : MonoBehaviour {
	public string mapName;
	bool tween;
	Vector3 temp;

	void Start () {
		temp = transform.localScale;
	}

	void Update () {
		if(tween) {
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x+0.01f,temp.y+0.01f,temp.z),Time.deltaTime*10);
		}
		else {
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x,temp.y,temp.z),Time.deltaTime*10);
		}
	}

	void OnMouseDown() {
		audio.mute = GameObject.Find("Sound").GetComponent<AudioSource>().mute;
		audio.Play();
		tween = true;
	}
	
	void OnMouseUp () {
		if(AdMobPlugin.Instance) {
			AdMobPlugin.Instance.Hide();
		}
		tween = false;
		// Restoring timeScale before loading keeps the new scene from starting frozen when this is
		// pressed while paused.
		Time.timeScale = 1;
		Application.LoadLevel(mapName);
	}
}
