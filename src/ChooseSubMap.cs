using UnityEngine;

/// <summary>
/// Makes a sub-level button. Start broadcasts GetC once for each crystal recorded for level index.
/// It locks the button when the previous level's high score is 0, unless letPass is set. Releasing
/// an unlocked button hides the ad and hands index to the mission page before enabling it.
/// </summary>
public class ChooseSubMap : MonoBehaviour {
	public int index;
	Single single;
	public GameObject crystal;
	public GameObject mlock;
	public bool pass;
	public bool letPass;

	public GUITexture bg;
	public Color c1;
	public Color c2;

	void Start () {
		single = Single.Instance();
		temp = transform.localScale;

		// index is 1-based, so level 1 reads haveCrystal[0]; a count of 2 sends GetC(1), then
		// GetC(2).
		for(int i=1; i<=single.haveCrystal[index-1]; i++) {
			BroadcastMessage("GetC",i,SendMessageOptions.DontRequireReceiver);
		}

		if(crystal != null && mlock != null) {
			bg.color = c1;
			crystal.SetActive(true);
			mlock.SetActive(false);
			pass = true;
			// Level 1 is never locked here; for index 3, the check reads highScore[1].
			if(index != 1 && single.highScore[index-2] == 0 && !letPass) {
				bg.color = c2;
				crystal.SetActive(false);
				mlock.SetActive(true);
				pass = false;
			}
		}

		missionPage = GameObject.FindWithTag("MissionPage").GetComponent<Transform>();
	}

	bool tween;
	Vector3 temp;
	void Update () {
		if(tween) {
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x+0.01f,temp.y+0.01f,temp.z),Time.deltaTime*10);
		}
		else {
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x,temp.y,temp.z),Time.deltaTime*10);
		}
	}

	void OnMouseDown() {
		if(pass) {
			audio.mute = GameObject.Find("Sound").GetComponent<AudioSource>().mute;
			audio.Play();
			tween = true;
		}
	}

	void OnMouseUp() {
		if(pass) {
			if(AdMobPlugin.Instance) {
				AdMobPlugin.Instance.Hide();
			}
			tween = false;
			// GetIndex is broadcast before Enable, so the page's buttons hold the index when they
			// appear.
			missionPage.BroadcastMessage("GetIndex",index,SendMessageOptions.DontRequireReceiver);
			missionPage.SendMessage("Enable",SendMessageOptions.DontRequireReceiver);
		}
	}

	Transform missionPage;
}
