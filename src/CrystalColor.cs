/*
 * After ColorUp is first called, eases the renderer's first two materials toward colorSet[index]
 * every frame.
 */
using UnityEngine;

public class CrystalColor : MonoBehaviour {
	public Color[] colorSet = new Color[4];
	public float duration =0.5f;
	private int index;
	private bool colorActive;
	
	/// <summary>
	/// These assignments replace whatever colors were set in the Inspector.
	/// </summary>
	void Start(){
		colorSet[0]=new Color(0.254f,0.407f,0.827f);
		colorSet[1]=new Color(0.258f,1.000f,0.000f);
		colorSet[2]=Color.yellow;
		colorSet[3]=Color.red;
	}
	
	void Update () {
		
		if (colorActive){
		renderer.materials[0].color = Color.Lerp(renderer.materials[0].color, colorSet[index], duration * Time.deltaTime);
		renderer.materials[1].color = Color.Lerp(renderer.materials[1].color, colorSet[index], duration * Time.deltaTime);
		}
	}
	
	public void ColorUp(){
		colorActive = true;
		// The first call already moves index from 0 to 1, so colorSet[0] is never the target;
		// three calls reach red, and further calls stay there.
		if (index<3){
			index++;
		}
	}
}
