using UnityEngine;

/// <summary>
/// A switch the boss calls; the player stepping on it reports once to the boss.
/// </summary>
public class Switch : MonoBehaviour {
	Transform boss;
	bool pressed;

	/// <summary>
	/// Broadcast by BossScript.RespawnSwitch right after the switch is spawned.
	/// </summary>
	public void SetBoss (Transform t) {
		boss = t;
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Player" && !pressed) {
			pressed = true;
			boss.GetComponent<BossScript>().ThunderCount();
		}
	}

	public void DestoryThis () {
		Destroy(gameObject);
	}
}
