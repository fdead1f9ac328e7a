/*
 * Drives a sliding mission panel for one stage. GetIndex stores a 1-based stage number. Enable
 * runs CheckStatus to fill the panel from Single's per-stage arrays at index-1, then shows BG and
 * slides the panel to x = 0. Disable hides BG and slides it back to x = 1. CheckStatus also
 * broadcasts SetZero and GetC to the components on this object and its children.
 */
using UnityEngine;

public class MissionPage : MonoBehaviour {
	public GUIText HighScore;
	
	public GUIText textStateIndex;
	public string[] setIndexState = new string[76];
	
	public GameObject BG;
	
	public Texture[] GUIMission = new Texture[0];
	public GUITexture [] missionTexture=new GUITexture[3];
	public GUIText[] missionText=new GUIText[3];
	
	private Transform t;
	
	/// <summary>
	/// 1-based stage number; every array read uses index-1, so it must be at least 1.
	/// </summary>
	private int index=1;
	private MISSION missionName;	
	private Single single;
	private bool active=false;

	// Use this for initialization
	void Start () {	
		t = transform;
		single = Single.Instance();
		
		BG.SetActive(active);	
		
		// The ad banner is shown only when the plugin instance exists.
		if (AdMobPlugin.Instance){
			AdMobPlugin.Instance.Show();
		}
	}

	void GetIndex(int i){
		index=i;
	}
	
	
	void Update () {
	    #region Move
		if (active){
			// A lerp factor of 5*deltaTime covers about 8% of the remaining distance per frame at
			// 60 fps, so the panel eases in rather than snapping.
			t.position = Vector3.Lerp(t.position, new Vector3(0,t.position.y,t.position.z), Time.deltaTime*5);
		}
			else {
				t.position = Vector3.Lerp(t.position, new Vector3(1,t.position.y,t.position.z), Time.deltaTime*5);
		}
		#endregion	
	}
	
	#region Method
	void CheckStatus(){
		textStateIndex.text=setIndexState[index-1];
		
		// Indicators are reset first so icons from a stage with more crystals don't linger; then
		// GetC is sent once per crystal, for example GetC(1) and GetC(2) for two crystals.
		BroadcastMessage("SetZero", SendMessageOptions.DontRequireReceiver);
		//  check how many crystal alreaded had then get alrealdy had	
		for (int j=1;j<=single.haveCrystal[index-1];j++){
			BroadcastMessage("GetC",j, SendMessageOptions.DontRequireReceiver);
		}
        //  High Score display
		if (single.highScore[index-1]!=0){
			// Reached only for a nonzero score; a zero score shows a single space.
			HighScore.text="HIGH SCORE : "+single.highScore[index-1].ToString();
		} else {
			HighScore.text=" ";
		}
				
		for (int i=0;i<missionTexture.Length;i++){                      // Change the mission spirte and text to its mission
			// A stage with no mission list leaves all three slots showing the previous textures
			// and texts.
			if (single.MSL[index-1]!=null){
			// Slot i reads mission i, so MSD needs at least as many entries as missionTexture has
			// slots, which is three by default.
			missionName=single.MSL[index-1].MSD[i].missionName;
			// GUIMission must hold 13 textures in this order: KillMon01 to KillMon09 use indices 3
			// to 11, AtkBoss uses 12, and each of those shows Kill Monster.
			switch (missionName){
			  case MISSION.TimeSet:
				missionTexture[i].texture=GUIMission[0];
				missionText[i].text="Clear stage in time";
				break;
			  case MISSION.ScoreSet:
				missionTexture[i].texture=GUIMission[1];
				missionText[i].text="Get Score "; 
				break;
			  case MISSION.DestroyStone:
				missionTexture[i].texture=GUIMission[2];
				missionText[i].text="Destroy Stone";
				break;
			   case MISSION.KillMon01:
				missionTexture[i].texture=GUIMission[3];
				missionText[i].text="Kill Monster";
				break;
			   case MISSION.KillMon02:
				missionTexture[i].texture=GUIMission[4];
				missionText[i].text="Kill Monster";
				break;
			   case MISSION.KillMon03:
				missionTexture[i].texture=GUIMission[5];
				missionText[i].text="Kill Monster";
				break;
			   case MISSION.KillMon04:
				missionTexture[i].texture=GUIMission[6];
				missionText[i].text="Kill Monster";
				break;
			   case MISSION.KillMon05:
				missionTexture[i].texture=GUIMission[7];
				missionText[i].text="Kill Monster";
				break;
			   case MISSION.KillMon06:
				missionTexture[i].texture=GUIMission[8];
				missionText[i].text="Kill Monster";
				break;
			   case MISSION.KillMon07:
				missionTexture[i].texture=GUIMission[9];
				missionText[i].text="Kill Monster";
				break;
			   case MISSION.KillMon08:
				missionTexture[i].texture=GUIMission[10];
				missionText[i].text="Kill Monster";
				break;
			   case MISSION.KillMon09:
				missionTexture[i].texture=GUIMission[11];
				missionText[i].text="Kill Monster";
				break;
			   case MISSION.AtkBoss:
				missionTexture[i].texture=GUIMission[12];
				missionText[i].text="Kill Monster";
				break;
			    }
			   }		
		}
	}
	#endregion
	
	#region mOnOff 
	
	/// <summary>
	/// The contents are refreshed before activation, so the panel is already filled as it slides
	/// in.
	/// </summary>
	public void Enable (){		
		CheckStatus();
		active=true;
		BG.SetActive(active);
	}
	
	
	/// <summary>
	/// Only hides BG and starts the slide out; the texts keep their last values.
	/// </summary>
	public void Disable (){
		active=false;
		BG.SetActive(active);
	}
	#endregion
}
