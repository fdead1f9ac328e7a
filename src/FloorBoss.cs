/*
 * Eases the floor's material toward a reddish tint for half a second, then back to its starting
 * color for half a second, and repeats this one-second cycle.
 */
using UnityEngine;

public class FloorBoss : MonoBehaviour {
	float timeDelay;
	Color mainColor;

	void Start () {
		mainColor = renderer.material.color;
	}


	void Update () {
		timeDelay += Time.deltaTime;

		if(timeDelay <= 0.5f) {
			renderer.material.color = Color.Lerp(renderer.material.color,new Color(1,0.5f,0.5f,1),0.1f);
		}
		else if(timeDelay <= 1f) {
			renderer.material.color = Color.Lerp(renderer.material.color,mainColor,0.1f);
		}
		else {
			timeDelay = 0;
		}
	}
}
