/*
 * Makes a trigger zone that marks the player as standing on ice. While the player is inside,
 * Update sets PlayerController.iceFloor each frame, and leaving clears it. The entry sound plays
 * only if the player was not already on ice and this object has a clip.
 */
using UnityEngine;

public class IceFloor : MonoBehaviour {
	Collider player;//取碰撞叫player
	bool WorkOn;
	Vector3 moveDirect;//定義移動的方向
	
	PlayerController pc;
	void OnTriggerEnter (Collider other) {//產生碰撞時
		if(other.tag == "Player") {
			//在物體上方位置發現player時
			if(pc == null) {
				//找到Player裡的Script
				pc = other.gameObject.GetComponent<PlayerController>();
			}
			if(!pc.iceFloor && a != null) {
				a.mute = GameObject.Find("Sound").GetComponent<AudioSource>().mute;
				a.Play();
			}
			WorkOn = true;
		}
	}
	
	void OnTriggerExit (Collider other) {
		if(other.tag == "Player") {
		//player離開時
			WorkOn = false;
			pc.iceFloor = false;
		}
	}
	
	float tempSpeed;

	AudioSource a;

	void Start () {
		// a stays null without a clip, which turns off the entry sound.
		if(audio.clip != null) {
			a = audio;
		}
	}
	
	void Update () {
		if(WorkOn) {
			pc.iceFloor = true;
		}
	}
}
