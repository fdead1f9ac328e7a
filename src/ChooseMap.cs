/*
 * Acts as a map-select button that unlocks by the player's total crystal count, or, when
 * countCrystal is set, only shows that total. Start sums Single's haveCrystal entries, and test
 * forces the sum to 999. The result picks the lock or unlock visuals. A locked button ignores
 * presses, while an unlocked one plays the click, pulses its scale and loads mapName on release.
 */
using UnityEngine;

public class ChooseMap : MonoBehaviour {
	public string mapName;
	public int crystalUnLock;//水晶解鎖數量
	public GameObject crystal;
	public GameObject masterKey;
	public GameObject textCrystal;
	public GameObject nameMap;
	public bool countCrystal;//計算總水晶數
	public bool test;
	int tempCrystal;

	Color colorLock = new Color(0.25f,0.25f,0.25f,1);
	Color colorUnLock = new Color(0.5f,0.5f,0.5f,1);
	bool mLock = true;

	void Start () {
		Single single = Single.Instance();
		// tempCrystal starts at 0, so this is the plain sum; for example, entries 3, 2 and 0 give
		// 5.
		for(int i=0; i<single.haveCrystal.Length; i++) {
			tempCrystal = tempCrystal + single.haveCrystal[i];
		}
		if(test) {
			tempCrystal = 999;
		}
		if(!countCrystal) {//如果是地圖選擇地圖
			// Equality is enough to unlock: with crystalUnLock at 5 and a total of 5, the map
			// opens.
			if(tempCrystal >= crystalUnLock) {//如果總水晶數量大於解鎖數量
				//unlock
				mLock = false;
				guiTexture.color = colorUnLock;
				if(crystal != null) {
					crystal.SetActive(false);
				}
				if(masterKey != null) {
					masterKey.SetActive(false);
				}
				if(textCrystal != null) {
					textCrystal.SetActive(false);
				}
				if(nameMap != null) {
					nameMap.SetActive(true);
				}
			}
			else {
				mLock = true;
				guiTexture.color = colorLock;
				if(crystal != null) {
					crystal.SetActive(true);
				}
				if(masterKey != null) {
					masterKey.SetActive(true);
				}
				if(textCrystal != null) {
					textCrystal.SetActive(true);
				}
				if(nameMap != null) {
					nameMap.SetActive(false);
				}
			}
			// The rest scale is captured only in this branch, and Update reads it only when
			// countCrystal is false.
			temp = transform.localScale;
		}
		else {//如果是計算水晶
			// In counting mode the total goes to crystalText, and the mouse handlers do nothing.
			if(crystalText != null) {
				crystalText.text = tempCrystal.ToString();
			}
		}
	}

	bool tween;
	Vector3 temp;
	void Update () {
		if(!countCrystal) {
			if(tween) {
				transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x+0.005f,temp.y+0.005f,temp.z),Time.deltaTime*10);
			}
			else {
				transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x,temp.y,temp.z),Time.deltaTime*10);
			}
		}
	}

	void OnMouseDown() {
		if(!countCrystal && !mLock) {
			audio.mute = GameObject.Find("Sound").GetComponent<AudioSource>().mute;
			audio.Play();
			tween = true;
		}
	}

	void OnMouseUp() {
		tween = false;
		if(!countCrystal && !mLock) {
			Application.LoadLevel(mapName);
		}
	}

	public GUIText crystalText;
	public GUITexture guiTexture;
}
