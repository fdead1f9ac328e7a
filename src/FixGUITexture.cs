/*
 * Resizes a GUITexture's pixel inset so its size keeps the same fraction of screen width that it
 * had of 1096 pixels. Awake stores the ratios, and Start applies them once.
 */
using UnityEngine;

public class FixGUITexture : MonoBehaviour {
	/*物件修正GUI合併方式
	 * 第一個是用這種方式，從中心點寬高延伸
	 * 第二個是用這種方式，如果設定為true會全部在螢幕裡面，不會被切斷，如果為false則請用原始檔*/
	public bool SkipPos = false;
	public GUITexture gTexture;
	private float ratioW;
	private float ratioH;
	private float fixScaleW;
	private float fixScaleH;
	
	void Awake () {
		if(!gTexture) {
			gTexture = gameObject.GetComponent<GUITexture>();
		}
		ratioW = gTexture.pixelInset.width/1096f;
		ratioH = gTexture.pixelInset.height/1096f;
	}
	
	void Start () {	
		fixScaleW = ratioW * Screen.width;
		// Height is also scaled by screen width, which keeps the aspect ratio; a 548x274 inset on
		// a 2192-wide screen becomes 1096x548.
		fixScaleH = ratioH * Screen.width;
		FixScale();
	}
	
	void Update () {
	}
	
	void FixScale () {
		// By default the rect is centred on its anchor; SkipPos keeps the existing x and y.
		if(!SkipPos) {
			gTexture.pixelInset = new Rect(-fixScaleW/2,-fixScaleH/2,fixScaleW,fixScaleH);
		}
		else {
			gTexture.pixelInset = new Rect(gTexture.pixelInset.x,gTexture.pixelInset.y
			                               ,fixScaleW,fixScaleH);
		}
	}
}
