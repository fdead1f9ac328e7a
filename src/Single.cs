using UnityEngine;

/// <summary>
/// The game's data, one per run: scores, crystals and missions of each stage, the unlock and the
/// player's hearts. Read and Writer keep them in PlayerPrefs.
/// </summary>
public class Single {
	[System.Serializable]
	public class MissionData {
		public MISSION missionName;
		public float amountRequest;
		public bool missionClear;
	}

	/// <summary>
	/// The three missions of one stage.
	/// </summary>
	[System.Serializable]
	public class MissionList {
		public MissionData[] MSD = new MissionData[3];
	}

	private static Single instance;

	public int[] highScore = new int[76];
	public int[] haveCrystal = new int[76];
	// Slot 0 is the unlock-all item.
	public int[] unlockState = new int[1];
	public int _hp = 3;
	// One entry per stage, null where a stage has no missions.
	public MissionList[] MSL = new MissionList[76];

	public static Single Instance () {
		if (instance == null) {
			instance = new Single();
		}
		return instance;
	}

	public void Read () {
		for (int i = 0; i < highScore.Length; i++) {
			highScore[i] = PlayerPrefs.GetInt("highScore" + i);
			haveCrystal[i] = PlayerPrefs.GetInt("haveCrystal" + i);
		}
		for (int i = 0; i < unlockState.Length; i++) {
			unlockState[i] = PlayerPrefs.GetInt("unlockState" + i);
		}
		for (int i = 0; i < MSL.Length; i++) {
			if (MSL[i] != null) {
				for (int j = 0; j < MSL[i].MSD.Length; j++) {
					MSL[i].MSD[j].missionClear = PlayerPrefs.GetInt("missionClear" + i + "-" + j) == 1;
				}
			}
		}
	}

	public void Writer () {
		for (int i = 0; i < highScore.Length; i++) {
			PlayerPrefs.SetInt("highScore" + i, highScore[i]);
			PlayerPrefs.SetInt("haveCrystal" + i, haveCrystal[i]);
		}
		for (int i = 0; i < unlockState.Length; i++) {
			PlayerPrefs.SetInt("unlockState" + i, unlockState[i]);
		}
		for (int i = 0; i < MSL.Length; i++) {
			if (MSL[i] != null) {
				for (int j = 0; j < MSL[i].MSD.Length; j++) {
					PlayerPrefs.SetInt("missionClear" + i + "-" + j, MSL[i].MSD[j].missionClear ? 1 : 0);
				}
			}
		}
		PlayerPrefs.Save();
	}

	/// <summary>
	/// Refills the player's hearts.
	/// </summary>
	public void StatusClear () {
		_hp = 3;
	}
}

/// <summary>
/// The kinds of mission a stage can set; Mission and MissionPage pick their icon in this order.
/// </summary>
public enum MISSION {
	TimeSet,
	ScoreSet,
	DestroyStone,
	KillMon01,
	KillMon02,
	KillMon03,
	KillMon04,
	KillMon05,
	KillMon06,
	KillMon07,
	KillMon08,
	KillMon09,
	AtkBoss
}
