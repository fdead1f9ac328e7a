/*
 * Shows the player's current berserk effect. Update watches PlayerController.berserkOn for
 * changes. When it turns on, the code loads the icon for berserkIndex and counts down from
 * berserkTime. When it turns off, the icon is cleared and the text hidden.
 */
using UnityEngine;

public class GUIBerserkStatus : MonoBehaviour {
	GUITexture guiTexture;
	PlayerController pc;

	public GUIText text;

	float timeCount;
	/// <summary>
	/// Starting true makes a first frame with berserk off count as a change, which hides the text.
	/// </summary>
	bool tempBerserkOn=true;

	void Start () {
		guiTexture = GetComponent<GUITexture>();
		pc = GameObject.FindWithTag("Player").GetComponent<PlayerController>();

		if(text == null) {
			text = transform.FindChild("Text").GetComponent<GUIText>();
		}
	}
	
	void Update () {
		if(tempBerserkOn != pc.berserkOn) {
			tempBerserkOn = pc.berserkOn;

			if(tempBerserkOn) {
				text.gameObject.SetActive(true);
				timeCount = pc.berserkTime;
				// Indices outside 0 to 4 leave the previous texture in place.
				switch(pc.berserkIndex) {
					case 0:
					guiTexture.texture = Resources.Load<Texture>("Berserk-BootsUp");
					break;
					case 1:
					guiTexture.texture = Resources.Load<Texture>("Berserk-BootsDown");
					break;
					case 2:
					guiTexture.texture = Resources.Load<Texture>("Berserk-SA");
					break;
					case 3:
					guiTexture.texture = Resources.Load<Texture>("Berserk-StopAttack");
					break;
					case 4:
					guiTexture.texture = Resources.Load<Texture>("Berserk-SwichWay");
					break;
					
					default:
					break;
				}
			}
			else {
				guiTexture.texture = null;
				text.gameObject.SetActive(false);
			}

		}

		if(text.gameObject.activeSelf) {
			timeCount -= Time.deltaTime;
			// Rounding up means 2.1 seconds left shows as 3.
			text.text = Mathf.CeilToInt(timeCount).ToString();
		}
	}
}
