/*
 * Makes a crystal icon that pops in when GetC names its cIndex. Awake sizes the inset for screen
 * width against a 1096-pixel layout. Start records that size and collapses the inset to zero, and
 * Update grows it back through scale. Outside a sub-map it overshoots by 10 pixels for half a
 * second, then settles; inside one it only grows to size.
 */
using UnityEngine;
using System.Collections;

public class GetCrystal : MonoBehaviour {
	public int cIndex;
	public bool inSubMap;
	bool tweenOn,tweenOn2;
	float tempX,tempY;
	public GUITexture gTexture;
	private float ratioW;
	private float ratioH;
	private float fixScaleW;
	private float fixScaleH;

	void Awake () {
		gTexture = guiTexture;
		ratioW = gTexture.pixelInset.width/1096f;
		ratioH = gTexture.pixelInset.height/1096f;
		fixScaleW = ratioW * Screen.width;
		fixScaleH = ratioH * Screen.width;
		gTexture.pixelInset = new Rect(-fixScaleW/2,-fixScaleH/2,fixScaleW,fixScaleH);
	}

	void Start () {
		tempX = gTexture.pixelInset.width;
		tempY = gTexture.pixelInset.height;
		gTexture.pixelInset = new Rect(0,0,0,0);
	}
	
	// Update is called once per frame
	Vector2 scale = new Vector2();
	void Update () {
		if(!inSubMap) {
			if(tweenOn) {
				// The 10-pixel overshoot gives the pop before tweenOn2 eases back to the recorded
				// size more slowly.
				scale = Vector2.Lerp(scale, new Vector2(tempX+10,tempY+10),Time.deltaTime * 10);
				gTexture.pixelInset = new Rect(-scale.x/2,-scale.y/2,scale.x,scale.y);
			}
			if(tweenOn2) {
				scale = Vector2.Lerp(scale, new Vector2(tempX,tempY),Time.deltaTime * 3);
				gTexture.pixelInset = new Rect(-scale.x/2,-scale.y/2,scale.x,scale.y);
			}
		}
		else {
			if(tweenOn) {
				scale = Vector2.Lerp(scale, new Vector2(tempX,tempY),Time.deltaTime * 10);
				gTexture.pixelInset = new Rect(-scale.x/2,-scale.y/2,scale.x,scale.y);
			}
		}
	}

	public IEnumerator CrystalShow (int index) {
		// Other indices do nothing, so broadcasting GetC for 1 up to n reveals only the crystals
		// whose cIndex falls in that range.
		if(index == cIndex) {
			tweenOn = true;
			yield return new WaitForSeconds(0.5f);
			tweenOn = false;
			tweenOn2 = true;
			yield return 0;
		}
	}

	/// <summary>
	/// Collapses the inset to zero size.
	/// </summary>
	public void SetZero () {
		gTexture.pixelInset = new Rect(0,0,0,0);
	}

	public void GetC (int index) {
		StartCoroutine("CrystalShow",index);
	}
}
