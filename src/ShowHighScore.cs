/*
 * Compares a finished level's score with the stored best for LevelInitial's current level. It
 * either shows a new-record message and saves the score, or shows the existing best.
 */
using UnityEngine;

public class ShowHighScore : MonoBehaviour {
	GUIText gText;
	int score;
	Single single;

	float curTime;
	bool boolean = true;

	void Start () {
		single = Single.Instance();
		gText = GetComponent<GUIText>();
	}

	public void GetScore (int s) {
		score = s;
		// LEVELSTATE is 1-based, and only a strictly higher score replaces the record.
		if(score > single.highScore[LevelInitial.inst.LEVELSTATE-1]) {
			gText.text = " !! NEW HIGH SCORE !!";
			single.highScore[LevelInitial.inst.LEVELSTATE-1] = score;
		}
		else {
			gText.text = "HIGH SCORE : " + single.highScore[LevelInitial.inst.LEVELSTATE-1];
		}
	}
}
