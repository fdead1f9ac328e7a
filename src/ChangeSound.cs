/*
 * Gives the Sound object's AudioSource the looping clip ac and restarts it, but only when its clip
 * differs, so matching music keeps playing uninterrupted.
 */
using UnityEngine;

public class ChangeSound : MonoBehaviour {
	public AudioClip ac;
	private AudioSource audioSound;

	// Use this for initialization
	void Awake () {
		if (GameObject.Find("Sound") !=null){
		audioSound = GameObject.Find("Sound").GetComponent<AudioSource>();
		}
		if (audioSound != null && audioSound.clip!=ac){
			audioSound.clip=ac;
			audioSound.loop=true;
			audioSound.Play();
		}
		
	}
}
