/*
 * Handles a page button. Pressing it plays the click sound, using the mute state of the shared
 * "Sound" source, and grows the button slightly. Releasing a close button shows the ad and sends
 * Disable upward. Any other button hides the ad and loads the scene index last passed to GetIndex.
 */
using UnityEngine;

public class ButtonInPage : MonoBehaviour {
	public bool BTNclose;
	bool tween;
	Vector3 temp;

	int index;
	void Start () {
		temp = transform.localScale;
	}
	
	// Update is called once per frame
	void Update () {
		if(tween) {
			// Each frame closes 10 times deltaTime of the remaining gap, which is a tenth at 100
			// fps, so the scale eases toward its target.
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x+0.01f,temp.y+0.01f,temp.z),Time.deltaTime*10);
		}
		else {
			transform.localScale = Vector3.Lerp(transform.localScale,new Vector3(temp.x,temp.y,temp.z),Time.deltaTime*10);
		}
	}

	void OnMouseDown() {
		audio.mute = GameObject.Find("Sound").GetComponent<AudioSource>().mute;
		audio.Play();
		tween = true;
	}

	void OnMouseUp () {
		tween = false;

		if(BTNclose) {
			if(AdMobPlugin.Instance) {
				AdMobPlugin.Instance.Show();
			}
			SendMessageUpwards("Disable",SendMessageOptions.DontRequireReceiver);//把物件關起來回到上一頁
		}
		else {
			if(AdMobPlugin.Instance) {
				AdMobPlugin.Instance.Hide();
			}
			if(index == 1) {
				// For index 1, the "Tutorial 1" scene loads instead of scene 1 while the first
				// high score entry is still 0.
				if(Single.Instance().highScore[0] == 0) {
					Application.LoadLevel("Tutorial 1");
				}
				else {
					Application.LoadLevel(index);
				}
			}
			else {
				Application.LoadLevel(index);
			}

		}
	}

	/// <summary>
	/// ChooseSubMap broadcasts its level index here before it enables the mission page.
	/// </summary>
	public void GetIndex (int i) {
		index = i;
	}
}
