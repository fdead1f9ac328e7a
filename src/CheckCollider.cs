/*
 * Follows its grandparent's position and rotation and sets getCollider while a trigger overlaps
 * anything other than Player or Hammer.
 */
using UnityEngine;

public class CheckCollider : MonoBehaviour {
	public bool getCollider;
	private Transform t;
	
	public Collider temp;
	
	// Use this for initialization
	void Start () {		
		t = transform;		
	}
	
	
	void Update () {
		t.position = t.parent.parent.position;
		t.rotation = t.parent.parent.rotation;
		if (temp!=null){
			if (temp.tag!="Player"&&temp.tag!="Hammer"){
				getCollider=true;
			}
		}	else 	{
			getCollider=false;
		}
	}
	
	void OnTriggerStay(Collider other){
		temp = other;
	}
	
	/// <summary>
	/// Any exit clears temp even if another collider still overlaps; OnTriggerStay sets it again on
	/// the next physics step.
	/// </summary>
	void OnTriggerExit(Collider other){
		temp = null;
	}
}
