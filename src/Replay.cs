/*
 * Makes a restart button that reloads the current scene on release and sets timeScale back to 1.
 * If the last PauseOn it received was true, it also calls Single's StatusClear.
 */
using UnityEngine;

public class Replay : MonoBehaviour {
	bool paused;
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

	void OnMouseUp() {
		tween = false;
		Application.LoadLevel(Application.loadedLevel);
		if(paused) {
			Single.Instance().StatusClear();
		}
		// Restores the zero timeScale set by the pause button.
		Time.timeScale = 1;
	}

	public void PauseOn(bool pause) {
		paused = pause;
	}
}
