/*
 * Shows one heart slot of the health bar, reloading its texture only when the shared hp value
 * changes.
 */
using UnityEngine;

public class GUIHeart : MonoBehaviour {
	
	public int heartIndex;
	
	private GUITexture guiTexture;
	private int tempHeart;

	void Start ()
	{
		guiTexture = GetComponent<GUITexture>();
	}

	void Update ()
	{
		if (tempHeart != Single.Instance()._hp) {
			tempHeart = Single.Instance()._hp;
			// An hp below heartIndex shows the empty heart.
			if (tempHeart < heartIndex) {
				guiTexture.texture = Resources.Load<Texture>("eHeart");
			} else {
				guiTexture.texture = Resources.Load<Texture>("Heart");
			}
		}
	}
}
