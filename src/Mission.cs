/*
 * Tracks one of the level's missions, chosen by the 1-based INDEXMISSION, against the current
 * level's entry in Single's MSL list. Start reads the mission type, target and stored clear flag
 * and picks the icon. Update then polls the matching counter on LevelInitial.inst each frame,
 * shows how much is left, and marks the mission true or false. Once cleared, it writes the flag
 * back to Single, adds a crystal through LevelInitial, and stops processing.
 */
using UnityEngine;

public class Mission : MonoBehaviour
{
	public int INDEXMISSION;
	[System.NonSerialized]
	public bool missionClear;

	private int levelIndex;
	private MISSION missionName;
	private float amountRequest;
	private float receivedRequest;
	private GUITexture guiTexture;
	public GUIText text;
	private GUITexture trueClear, falseClear;
	private bool endProcess;
	
	public Texture[] GUIMission = new Texture[0];
	
	void Start ()
	{
		trueClear = transform.FindChild("True").GetComponent<GUITexture>();
		falseClear = transform.FindChild("False").GetComponent<GUITexture>();
		if (text==null) { text = transform.FindChild("Text").GetComponent<GUIText>(); }
		falseClear.enabled = false;
		trueClear.enabled = false;
		guiTexture = GetComponent<GUITexture>();
		// LEVELSTATE is 1-based, so level 1 reads MSL[0].
		levelIndex = LevelInitial.inst.LEVELSTATE-1;
		if (Single.Instance().MSL[levelIndex] != null) {
			missionName = Single.Instance().MSL[levelIndex].MSD[INDEXMISSION-1].missionName;
			amountRequest = Single.Instance().MSL[levelIndex].MSD[INDEXMISSION-1].amountRequest;
			missionClear = Single.Instance().MSL[levelIndex].MSD[INDEXMISSION-1].missionClear;
		}
		// Each mission type maps to a fixed slot of GUIMission, up to index 12 for AtkBoss.
		switch (missionName) {
		case MISSION.TimeSet :
			guiTexture.texture = GUIMission[0]; break;
		case MISSION.ScoreSet :
			guiTexture.texture = GUIMission[1]; break;
		case MISSION.DestroyStone :
			guiTexture.texture = GUIMission[2]; break;
		case MISSION.KillMon01 :
			guiTexture.texture = GUIMission[3]; break;
		case MISSION.KillMon02 :
			guiTexture.texture = GUIMission[4]; break;
		case MISSION.KillMon03 :
			guiTexture.texture = GUIMission[5]; break;
		case MISSION.KillMon04 :
			guiTexture.texture = GUIMission[6]; break;
		case MISSION.KillMon05 :
			guiTexture.texture = GUIMission[7]; break;
		case MISSION.KillMon06 :
			guiTexture.texture = GUIMission[8]; break;
		case MISSION.KillMon07 :
			guiTexture.texture = GUIMission[9]; break;
		case MISSION.KillMon08 :
			guiTexture.texture = GUIMission[10]; break;
		case MISSION.KillMon09 :
			guiTexture.texture = GUIMission[11]; break;
		case MISSION.AtkBoss :
			guiTexture.texture = GUIMission[12]; break;
		}
	}
	
	void Update ()
	{
		if (!endProcess)
		{
			if (!missionClear) 
			{
				// The KillMon cases read only _Monster[0] or _Monster[1], alternating between
				// them, so the odd-indexed ones need at least two _Monster entries.
				switch (missionName) {
				case MISSION.TimeSet :
					receivedRequest = LevelInitial.inst.timeCount;
					break;
				case MISSION.ScoreSet :
					receivedRequest = LevelInitial.inst.tempScore;
					break;
				case MISSION.DestroyStone :
					receivedRequest = LevelInitial.inst.tempStone;
					break;
				case MISSION.KillMon01 :
					receivedRequest = LevelInitial.inst._Monster[0].killCount;
					break;
				case MISSION.KillMon02 :
					receivedRequest = LevelInitial.inst._Monster[0].killCount;
					break;
				case MISSION.KillMon03 :
					receivedRequest = LevelInitial.inst._Monster[1].killCount;
					break;
				case MISSION.KillMon04 :
					receivedRequest = LevelInitial.inst._Monster[0].killCount;
					break;
				case MISSION.KillMon05 :
					receivedRequest = LevelInitial.inst._Monster[1].killCount;
					break;
				case MISSION.KillMon06 :
					receivedRequest = LevelInitial.inst._Monster[0].killCount;
					break;
				case MISSION.KillMon07 :
					receivedRequest = LevelInitial.inst._Monster[1].killCount;
					break;
				case MISSION.KillMon08 :
					receivedRequest = LevelInitial.inst._Monster[0].killCount;
					break;
				case MISSION.KillMon09 :
					receivedRequest = LevelInitial.inst._Monster[1].killCount;
					break;
				case MISSION.AtkBoss :
					receivedRequest = LevelInitial.inst.atkBoss;
					break;
				}
				
				// TimeSet is judged the other way round: finishing under amountRequest seconds
				// clears it, and it fails as soon as the time passes the target during play. Other
				// missions clear once their counter reaches the target and fail only if the level
				// ends short of it.
				if (LevelInitial.inst.lvPassed){
					
					if (missionName == MISSION.TimeSet) {
						if (receivedRequest < amountRequest) { missionClear = true; }
					} else {
						if (receivedRequest >= amountRequest) { missionClear = true; }
						if (receivedRequest < amountRequest) { falseClear.enabled = true; }
					}
					
				} else {
					
					if (missionName != MISSION.TimeSet) {
						if (receivedRequest >= amountRequest) { missionClear = true; }
					} else {
						if (receivedRequest > amountRequest) { falseClear.enabled = true; }
					}
				}
				
				if (falseClear.enabled){
					text.gameObject.SetActive(false);
				} else {
					// Shows what is left, rounded up: a 60 second target with 12.3 seconds elapsed
					// shows 48.
					text.text = Mathf.CeilToInt(amountRequest - receivedRequest).ToString();
				}
			} else {
				// A mission already marked clear in Single reaches this branch on the first frame,
				// so it still adds a crystal; endProcess stops any later frame from adding
				// another.
				text.gameObject.SetActive(false);
				trueClear.enabled = true;
				Single.Instance().MSL[levelIndex].MSD[INDEXMISSION-1].missionClear = true;
				LevelInitial.inst.IncreaseCystal();
				endProcess = true;
			}
		}
	}
}
