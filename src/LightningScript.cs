/*
 * Repeats every timeDely seconds: it warns with an ElectricityBall at a random child point, then
 * strikes that point with a Thunderbolt two seconds later.
 */
using UnityEngine;

public class LightningScript : MonoBehaviour {

	Transform[] lightningPoint;
	int random;
	
	public float timeDely = 15f;

	void Start ()
	{
		lightningPoint = GetComponentsInChildren<Transform>();
		Invoke("RandomPoint", timeDely);
	}

	void RandomPoint ()
	{
		// Index 0 is this object's own transform, so it is skipped.
		random = Random.Range(1, lightningPoint.Length);
		Instantiate(Resources.Load("ElectricityBall"), lightningPoint[random].position, lightningPoint[random].rotation);
		Invoke("Attack", 2f);
	}
	
	void Attack ()
	{
		Instantiate(Resources.Load("Thunderbolt"), lightningPoint[random].position, lightningPoint[random].rotation);
		Invoke("RandomPoint", timeDely);
	}
}
