/*
 * Damages the player on trigger contact for only half a second, after which cEnable turns the
 * collider off.
 */
using UnityEngine;

public class LightingBolt : MonoBehaviour {

	void Start ()
	{
		Invoke("cEnable", 0.5f);
	}
	
	void Update ()
	{
	
	}
	
	void OnTriggerEnter (Collider other)
	{
		if (other.tag == "Player") {
			other.gameObject.BroadcastMessage("GetDamage", SendMessageOptions.DontRequireReceiver);
		}
	}
	
	void cEnable ()
	{
		collider.enabled = false;
	}
}
