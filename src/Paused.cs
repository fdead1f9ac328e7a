/*
 * Makes a pause button. On release, if no pause is in progress, it flags LevelInitial as paused
 * and runs StopTime. StopTime broadcasts PauseOn(true) under guiPuase, waits 0.75 seconds,
 * broadcasts ReadyOn, and only then sets Time.timeScale to 0. ready stays false until a ReadyOn
 * call, which blocks repeated pauses.
 */
using UnityEngine;
using System.Collections;

public class Paused : MonoBehaviour {
	public Transform guiPuase;
	float dalta = 5;
	bool tween;
	Transform t;
	bool ready = true;
	void Start () {
		t = transform;
		temp = transform.localScale;
	}

	bool tween2;
	Vector3 temp;


	void Update () {
		if(tween2) {
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x+0.01f,temp.y+0.01f,temp.z),Time.deltaTime*10);
		}
		else {
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x,temp.y,temp.z),Time.deltaTime*10);
		}
	}

	void OnMouseDown() {
		audio.mute = GameObject.Find("Sound").GetComponent<AudioSource>().mute;
		audio.Play();
		tween2 = true;
	}

	void OnMouseUp() {
		tween2 = false;
		if(ready) {
			LevelInitial.inst.lvPaused = true;
			StartCoroutine("StopTime");
		}
	}



	public IEnumerator StopTime() {
		ready = false;
		guiPuase.BroadcastMessage("PauseOn",true,SendMessageOptions.DontRequireReceiver);
		// The wait comes before timeScale is zeroed, because WaitForSeconds counts scaled time and
		// would never finish afterward.
		yield return new WaitForSeconds(0.75f);
		tween = false;
		guiPuase.BroadcastMessage("ReadyOn",SendMessageOptions.DontRequireReceiver);

		Time.timeScale = 0;
		yield return 0;
	}

	public void ReadyOn() {
		ready = true;
	}
}
