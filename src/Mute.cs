/*
 * Makes a sound toggle button. Start reads the shared "Sound" source's mute state, and each
 * release flips that state and writes it back. Update shows the matching icon and pulses the scale
 * while the button is pressed.
 */
using UnityEngine;

public class Mute : MonoBehaviour {
	public Texture sound;
	public Texture soundMute;

	bool mute;
	bool tween;
	Vector3 temp;

	AudioSource audioSound;

	void Start () {
		audioSound = GameObject.Find("Sound").GetComponent<AudioSource>();
		// Reading the shared state keeps the icon right when a scene loads with sound already
		// muted.
		mute = audioSound.mute;
		temp = transform.localScale;
	}

	void Update () {
		if(!mute) {
			guiTexture.texture = sound;
		}
		else {
			guiTexture.texture = soundMute;
		}

		if(tween) {
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x+0.01f,temp.y+0.01f,temp.z),Time.deltaTime*10);
		}
		else {
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x,temp.y,temp.z),Time.deltaTime*10);
		}
	}

	void OnMouseDown() {
		audio.Play();
		tween = true;
	}

	void OnMouseUp () {
		tween = false;
		mute = !mute;
		audioSound.mute = mute;
	}
}
