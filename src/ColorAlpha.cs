/*
 * Lerps the GUI texture's alpha toward 1 from 0 or, with fadein set, toward 0, starting after one
 * second, and loads the Start scene once three seconds have passed.
 */
using UnityEngine;

public class ColorAlpha : MonoBehaviour {
	
	public bool fadein;	
	private Color c;
	private GUITexture gT;
	private float count;

	void Awake(){
		gT = guiTexture;
		c = gT.color;
		if (!fadein){
			c.a=0;
			gT.color = c;
		}	
	}

	// Use this for initialization
	void Start () {		
		count=0;
		if(!fadein){
			c.a=1;
		} else {
			c.a=0;
		}	
	}
	
	void Update(){
		count += Time.deltaTime;
		
		if (count >= 1f){
		gT.color = Color.Lerp (gT.color, c, 0.5f * Time.deltaTime);
		}
		
		if (count >= 3){
			Application.LoadLevel("Start");
		}
	}
	
}
