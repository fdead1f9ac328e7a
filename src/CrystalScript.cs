/*
 * A hammer hit destroys the crystal with sound, animation and particles, tells the hammer's
 * hierarchy the stage is cleared, and runs a short slow-motion clear sequence.
 */
using UnityEngine;
using System.Collections;

public class CrystalScript : MonoBehaviour {
	public GameObject ptcDestroy;


	void  OnTriggerEnter ( Collider  other  ){
		if(other.tag == "Hammer"){
			// Disabling the trigger first keeps later hammer contacts from starting the clear
			// sequence again.
			collider.enabled=false;
			audio.mute=GameObject.Find("Sound").GetComponent<AudioSource>().mute;
			audio.Play();
			animation.Play("DestroyCrystal");
			Instantiate(ptcDestroy, transform.position, transform.rotation);		
		    other.SendMessageUpwards("StateClear", SendMessageOptions.DontRequireReceiver);
		    StartCoroutine("StateClear");
		} // end if tag == Hammer
	}  // end OnTriggerEnter
	
	
	IEnumerator StateClear(){
		LevelInitial.inst.StartCoroutine("CountTime");
		// WaitForSeconds runs on scaled time, so 0.4 s at a scale of 0.1 lasts about 4 real
		// seconds.
		Time.timeScale =0.1f;
		yield return new WaitForSeconds(0.4f);
		Time.timeScale =1;
		LevelInitial.inst.StartCoroutine("LevelPassed");

		// Every object tagged Enemy, including its children, receives StateClear.
		foreach (GameObject enemy in GameObject.FindGameObjectsWithTag("Enemy")){
		enemy.BroadcastMessage("StateClear", SendMessageOptions.DontRequireReceiver);
		}
		yield return 0;
	}
	
}
