using UnityEngine;

/// <summary>
/// The player's state that the HUD, the hammer and the ice floor read, and the hearts it loses.
/// </summary>
public class PlayerController : MonoBehaviour {
	public bool berserkOn;
	public float berserkTime;
	public int berserkIndex;
	public bool sAttackCan;
	public bool iceFloor;

	// The player comes into a stage with full hearts.
	void Start () {
		Single.Instance().StatusClear();
	}

	/// <summary>
	/// Broadcast by enemies, the boss and lightning: takes one heart, and at none the stage fails.
	/// </summary>
	public void GetDamage () {
		Single single = Single.Instance();
		single._hp--;
		if (single._hp == 0) {
			LevelInitial.inst.LevelFaild();
		}
	}
}
