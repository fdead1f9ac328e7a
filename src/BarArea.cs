using UnityEngine;
using System.Collections;

/// <summary>
/// The bar normally drifts toward y=-10, and UpOn raises it to y=0.
/// </summary>
public class BarArea : MonoBehaviour {
	
	private Transform t;
	private bool up;
	private bool down;
	
	// Use this for initialization
	void Start () {
		t = GetComponent<Transform>();
		up = false;
		down = true;
	}
	
	// Update is called once per frame
	void Update () {
		if (down){
			t.position=Vector3.Lerp(t.position, new Vector3(t.position.x,-10f,t.position.z), Time.deltaTime*0.5f);
		}
		if (up){
			t.position = Vector3.Lerp (t.position, new Vector3(t.position.x,0,t.position.z), Time.deltaTime*2);
		}
	}
	
	/// <summary>
	/// Open Bar
	/// </summary>	
	
	public IEnumerator UpOn(){		
		
		up = true;
		down = false;	
		yield return new WaitForSeconds(10);
		up = false;
		down = true;
		yield return 0;
	}
}
