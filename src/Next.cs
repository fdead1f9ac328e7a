/*
 * Makes a next-level button. Pressing it plays the click and enlarges the button. Releasing it
 * loads the next build index, or, from scene 9, loads "Credits" and switches the shared "Sound"
 * source to clip ac.
 */
using UnityEngine;

public class Next : MonoBehaviour {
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

	public AudioClip ac;

	void OnMouseUp () {
		tween = false;
		// Scene 9 counts as the last level; from any other scene n, the next scene is n+1.
		if(Application.loadedLevel == 9) {
			Application.LoadLevel("Credits");

			if(GameObject.Find("Sound") != null) {
				GameObject sound = GameObject.Find("Sound");
				sound.audio.clip = ac;
				sound.audio.Play();
			}
		}
		else {
			Application.LoadLevel(Application.loadedLevel+1);
		}
	}
}
