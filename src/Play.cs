/*
 * Makes a resume button that accepts input only after ReadyOn. On release it starts LevelInitial's
 * PlayGame coroutine and StartTime. StartTime blocks further presses and broadcasts PauseOn(false)
 * to this object and its children. After half a second it broadcasts ReadyOn under guiState.
 */
using UnityEngine;
using System.Collections;

public class Play : MonoBehaviour {
	public Transform guiState;
	Transform t;
	bool ready;
	void Start () {
		t = transform;
		temp = transform.localScale;
	}
	bool tween2;
	Vector3 temp;
	float dalta = 5;
	void Update () {
		if(tween2) {
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x+0.01f,temp.y+0.01f,temp.z),Time.deltaTime*10);
		}
		else {
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x,temp.y,temp.z),Time.deltaTime*10);
		}
	}

	void OnMouseDown() {
		if(ready) {
			tween2 = true;
			audio.mute = GameObject.Find("Sound").GetComponent<AudioSource>().mute;
			audio.Play();
		}
	}

	void OnMouseUp() {
		if(ready) {
			tween2 = false;
			LevelInitial.inst.StartCoroutine("PlayGame");
			StartCoroutine("StartTime");
		}
	}

	public IEnumerator StartTime() {
		ready = false;
		BroadcastMessage("PauseOn",false,SendMessageOptions.DontRequireReceiver);
		// This wait counts scaled time, so it finishes only once timeScale is above zero.
		yield return new WaitForSeconds(0.5f);
		guiState.BroadcastMessage("ReadyOn",SendMessageOptions.DontRequireReceiver);

		yield return 0;
	}

	public void ReadyOn() {
		ready = true;
	}
}
