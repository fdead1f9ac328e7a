/*
 * Copies the text of gt onto this object's GUIText every frame.
 */
using UnityEngine;

public class CopyText : MonoBehaviour {
	public GUIText gt;

	void Update () {
		guiText.text = gt.text;
	}
}
