using UnityEngine;

/// <summary>
/// Spawns a fire effect first at startTime seconds, then every deleyTime seconds after that.
/// </summary>
public class Firer : MonoBehaviour {
	public GameObject ptc_Fire;
	public float startTime;
	public float deleyTime;
	float timeCount;
	float nextTime;
	// Use this for initialization
	void Start () {
		nextTime = startTime;
	}
	
	// Update is called once per frame
	void Update () {
		timeCount += Time.deltaTime;

		if(timeCount >= startTime) {
			// With deleyTime at zero, nextTime never advances and a fire spawns every frame once
			// started.
			if(timeCount >= nextTime) {
				Instantiate(ptc_Fire, transform.position, ptc_Fire.transform.rotation);
				nextTime += deleyTime;
			}
		}
	}
}
