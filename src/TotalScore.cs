using UnityEngine;

/// <summary>
/// Clicking this object calls LevelInitial's TotalScore.
/// </summary>
public class TotalScore : MonoBehaviour {
	void OnMouseDown() {
		LevelInitial.inst.TotalScore();
	}
}
