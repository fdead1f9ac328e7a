/*
 * Copies the mute state of the Sound object's AudioSource on wake.
 */
using UnityEngine;

public class MuteAwake : MonoBehaviour {

	void Awake ()
	{
		audio.mute = GameObject.Find("Sound").GetComponent<AudioSource>().mute;
	}

	void Update ()
	{

	}
}
