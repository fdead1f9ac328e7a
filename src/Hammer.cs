/*
 * Trigger hitbox that sends GetDamage to enemies it touches and clears the player's sAttackCan
 * flag when it touches a wall.
 */
using UnityEngine;

public class Hammer : MonoBehaviour {

	private PlayerController p;

	void Start ()
	{
		p = GameObject.FindGameObjectWithTag("Player").GetComponent<PlayerController>();
	}

	void Update ()
	{

	}
	
	void OnTriggerEnter (Collider other) {
		if (other.tag == "Enemy") {
			other.BroadcastMessage("GetDamage", SendMessageOptions.DontRequireReceiver);
		}
		if (other.tag == "Wall") {
			p.sAttackCan = false;
		}
	}
}
