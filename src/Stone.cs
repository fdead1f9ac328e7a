using UnityEngine;

/// <summary>
/// A stone the hammer breaks: it is counted by the level and drops the item it was given.
/// </summary>
public class Stone : MonoBehaviour {
	GameObject item;

	/// <summary>
	/// Sent by LevelInitial.Start to the stones that hide an item.
	/// </summary>
	public void GetItem (GameObject obj) {
		item = obj;
	}

	void OnTriggerEnter (Collider other) {
		if (other.tag == "Hammer") {
			LevelInitial.inst.UpdateStone();
			if (item != null) {
				Instantiate(item, transform.position, Quaternion.identity);
			}
			Destroy(gameObject);
		}
	}
}
