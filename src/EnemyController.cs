/*
 * Moves an enemy one grid unit at a time with the same Rotation, Move and LateUpdate scheme as the
 * boss, and adds a Walk animation and an idle pause when its way is blocked. Start registers the
 * enemy with LevelInitial through UpdateEnemy(1), and Respawn keeps its collider off for the first
 * 2 seconds. GetDamage, also reached through Boom, lowers hp and freezes movement through
 * StopByTime. On death it reports UpdateEnemy(-1), adds to the kill count unless LEVELSTATE is 76,
 * adds score and destroys the object.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(Rigidbody))]
[RequireComponent(typeof(SphereCollider))]
public class EnemyController : MonoBehaviour {
	
	/// <summary>
	/// Index into LevelInitial.inst._Monster whose killCount this enemy raises when it dies.
	/// </summary>
	public int indexMonsterInLevel;
	public int hp = 1;

	public float moveSpeed = 1.0f;
	public float rotationSpeed = 1000.0f;
	
	public bool moveOn = true;
	public bool rotOn = true;
	public bool colliderOn = true;
	public bool controllIdleOn = true;

	public float smooth = 5.0f;
	int index = -1;

	private bool IdleOn = true;
	private bool searchWay = true;
	
	public int score;
	public bool canCrossStone;
	public bool findPlayer;
	
	public GameObject ptcEnemy;
	public GameObject ptcHitEnemy;

	float startTime;
	float journeyLength;

	Vector3 curPos;
	Vector3 toPos;

	bool Walking = false;

	Collider collider;
	Transform t;
	Animation a;
	Vector3 rotDirection;
	Vector3 moveDirection;
	
	Ray ray;
	RaycastHit hit;
	public LayerMask lm;
	
	void Start () 
	{
		collider = GetComponent<Collider> ();
		collider.enabled = false;
		t = GetComponent<Transform>();
		a = GetComponent<Animation>();

		moveDirection = t.TransformDirection(Vector3.forward);
		IdleOn = controllIdleOn;

		LevelInitial.inst.UpdateEnemy (1);

		// With toPos equal to the start position, LateUpdate picks the first leg once the enemy
		// faces moveDirection.
		curPos = t.position;
		toPos = curPos;

		// Respwan 및 Invisibility 시간
		StartCoroutine("Respawn");
	}	

	/// <summary>
	/// Same order as the boss: the collider, then rotation, then movement once facing matches.
	/// </summary>
	void Update () 
	{
		EnableCollider ();
		if(rotOn) {
			Rotation (); 
		}
		if(rotDirection == moveDirection && moveOn) {
			Move ();
		}
	}

	// 좌, 우 랜덤(x)
	void CheckWay() {
		bool rightBlocked = false;
		bool leftBlocked = false;

		//Right
		ray = new Ray(new Vector3(t.position.x, 0.5f, t.position.z), t.right);
		if(Physics.Raycast(ray, out hit, 1f,lm)) {
			if((hit.transform.tag == "Stone" && !canCrossStone) || hit.transform.tag == "Wall") {
				rightBlocked = true;
			} 
		}

		//Left
		ray = new Ray(new Vector3(t.position.x, 0.5f, t.position.z), t.right*-1f);
		if(Physics.Raycast(ray, out hit, 1f,lm)) {
			if((hit.transform.tag == "Stone" && !canCrossStone) || hit.transform.tag == "Wall") {
				leftBlocked = true;
			} 
		}

		if(!rightBlocked || !leftBlocked) {
			if(Random.Range(0,2)==1) {
				if(!rightBlocked && !leftBlocked) {
					if(Random.Range(0,2)==0) {
						moveDirection = t.right;
					} else {
						moveDirection = t.right*-1;
					}	
				} else if(!rightBlocked) {
					moveDirection = t.right;
				} else if(!leftBlocked) {
					moveDirection = t.right*-1;
				}		
			}
		}
	}

	//뒤, 좌, 우 랜덤(x)
	bool CheckWay2() {
		bool rightBlocked = false;
		bool leftBlocked = false;
		bool backBlocked = false;

		//Back
		ray = new Ray(new Vector3(t.position.x, 0.5f, t.position.z), t.forward*-1f);

		if(Physics.Raycast(ray, out hit, 1f,lm)) {
			if((hit.transform.tag == "Stone" && !canCrossStone) || hit.transform.tag == "Wall") {
				backBlocked = true;
			} 
		}

		//Right
		ray = new Ray(new Vector3(t.position.x, 0.5f, t.position.z), t.right);

		if(Physics.Raycast(ray, out hit, 1f,lm)) {
			if((hit.transform.tag == "Stone" && !canCrossStone) || hit.transform.tag == "Wall") {
				rightBlocked = true;
			} 
		}

		//Left
		ray = new Ray(new Vector3(t.position.x, 0.5f, t.position.z), t.right*-1f);
		if(Physics.Raycast(ray, out hit, 1f,lm)) {
			if((hit.transform.tag == "Stone" && !canCrossStone) || hit.transform.tag == "Wall") {
				leftBlocked = true;
			} 
		}

		if(!rightBlocked || !leftBlocked || !backBlocked) {
			if(!rightBlocked && !leftBlocked && !backBlocked) {
				int rand = Random.Range(0,3);
				if(rand == 0) {
					moveDirection = t.right;
				} else if(rand == 1) {
					moveDirection = t.right*-1f;
				} else if(rand == 2) {
					moveDirection = t.forward*-1f;
				}
			} else if(!rightBlocked && !leftBlocked) {
				if(Random.Range(0,2)==0) {
					moveDirection = t.right*-1f;
				} else {
					moveDirection = t.right;
				}	
			} else if(!rightBlocked && !backBlocked){
				if(Random.Range(0,2)==0) {
					moveDirection = t.forward*-1f;
				} else {
					moveDirection = t.right;
				}	
			} else if(!leftBlocked && !backBlocked){
				if(Random.Range(0,2)==0) {
					moveDirection = t.forward*-1f;
				} else {
					moveDirection = t.right*-1f;
				}	
			}  else if(!rightBlocked) {
				moveDirection = t.right;
			} else if(!leftBlocked) {
				moveDirection = t.right*-1f;
			} else if(!backBlocked) {
				moveDirection = t.forward*-1f;
			}
			return true;
		} else {
			// 뒤, 좌, 우 모두 막혀있을 때, 후퇴
			moveDirection = t.forward*-1f;
			return false;
		}			
	}
	/// <summary>
	/// Unlike the boss, a blocked front also starts IdleWork when controllIdleOn is set, even if
	/// CheckWay2 found a new way. The enemy pauses for one Idle length before turning.
	/// </summary>
	void LateUpdate() {
		
		if(t.position == toPos && rotDirection == moveDirection) {
			Walking = false;
			
			bool frontBlocked = false;
			bool canEnemyDetect = false;
			
			//Front
			ray = new Ray(new Vector3(t.position.x, 0.5f, t.position.z), t.forward);
			if(Physics.Raycast(ray, out hit, 1f, lm)) {
				if((hit.transform.tag == "Stone" && !canCrossStone) || hit.transform.tag == "Wall") {
					frontBlocked = true;
				} 
			}
			if(findPlayer && Physics.Raycast(ray, out hit, 10f, lm) && hit.transform.tag == "Player" && !frontBlocked) {
				canEnemyDetect = true;
			}
			
			if(!frontBlocked){ //frontBlocked == false
				if(!canEnemyDetect) { //canEnemyDetect == false
					CheckWay();
				}
				curPos = t.position;
				toPos = curPos + moveDirection;
				journeyLength = Vector3.Distance(curPos, toPos);
			} else {
				if(CheckWay2()) {
					curPos = t.position;
					toPos = curPos + moveDirection;
					journeyLength = Vector3.Distance(curPos, toPos);
				}
				if(controllIdleOn) {
					StartCoroutine("IdleWork");
				}
			}		
		}
	}

	/// <summary>
	/// Timing matches the boss's Move. Walk playback speed follows moveSpeed, so the steps match
	/// the travel rate.
	/// </summary>
	void Move() 
	{
		if (!Walking) {
			startTime = Time.time;
		}
		if (t.position != toPos) {
			Walking = true;
			float distCovered = (Time.time - startTime) * moveSpeed;
			float fracJourney = distCovered / journeyLength;
			t.position = Vector3.Lerp(curPos, toPos, fracJourney);
			
			a[ "Walk" ].speed = moveSpeed;
			a.CrossFade("Walk",0.5f);

			bool enemyAhead = false;
			ray = new Ray(new Vector3(t.position.x, 0.5f, t.position.z), t.forward);
			if(Physics.Raycast(ray, out hit, 1f, lm)) {
				if(hit.transform.tag == "Enemy") {
					enemyAhead = true;
				} 
			}
			
			if(enemyAhead){
				Walking = false;
				moveDirection = t.forward*-1f;
				toPos = curPos;
				curPos = t.position;
				journeyLength = Vector3.Distance(curPos, toPos);
			}
		}
	}

	void Rotation () {
		rotDirection = Vector3.RotateTowards(rotDirection, moveDirection, rotationSpeed * Mathf.Deg2Rad * Time.deltaTime, 100.0F);
		t.rotation = Quaternion.LookRotation(rotDirection);
	}	

	/// <summary>
	/// Stopping rotation as well means the new heading chosen by CheckWay2 is applied only after
	/// Idle finishes.
	/// </summary>
	IEnumerator IdleWork() {
		moveOn = false;
		rotOn = false;

		a.Play("Idle",PlayMode.StopAll);
		yield return new WaitForSeconds (a["Idle"].length);

		moveOn = true;
		rotOn = true;
		yield return 0;
	}

	void EnableCollider () {
		collider.enabled = colliderOn;
	}

	void OnTriggerEnter (Collider other) {
		if(other.tag == "Player") {
			other.gameObject.BroadcastMessage("GetDamage", SendMessageOptions.DontRequireReceiver);
		}
	}

	/// <summary>
	/// Freezes for sec, then restarts the leg from the current spot toward the same toPos with a
	/// fresh startTime, so the Lerp resumes without a jump. For example, if the enemy was frozen
	/// halfway, journeyLength becomes 0.5 and the leg ends 0.5/moveSpeed seconds later.
	/// </summary>
	public IEnumerator StopByTime (float sec) {
		moveOn = false;
		rotOn = false;

		yield return new WaitForSeconds (sec);
		
		moveOn = true;
		rotOn = true;

		curPos = t.position;
		startTime = Time.time;
		journeyLength = Vector3.Distance(curPos, toPos);
		yield return 0;
	}

	/// <summary>
	/// Setting hp to 1 makes the next GetDamage kill the enemy, whatever its hp was.
	/// </summary>
	public void Boom() {
		hp = 1;
		StartCoroutine ("GetDamage");
	}

	public IEnumerator GetDamage () {
		audio.mute = GameObject.Find("Sound").GetComponent<AudioSource>().mute;
		audio.Play();
		Instantiate(ptcHitEnemy, t.position, ptcHitEnemy.transform.rotation);
		hp--;

		BroadcastMessage("HitDamage", SendMessageOptions.DontRequireReceiver);
		// Stopping IdleWork keeps it from turning movement back on during the hit freeze.
		StopCoroutine ("IdleWork");
		// The collider stays off until the hit reaction ends, so one contact cannot deal repeated
		// damage.
		colliderOn = false;

		if(hp <= 0) {
			LevelInitial.inst.UpdateEnemy (-1);
			
			if(LevelInitial.inst.LEVELSTATE != 76) {
				LevelInitial.inst._Monster[indexMonsterInLevel].killCount++;
			}
			// The freeze lasts 1.5 seconds longer than Die, while Destroy comes after one Die
			// length, so movement never resumes.
			StartCoroutine("StopByTime", a["Die"].length + 1.5f);
			a["Die"].wrapMode = WrapMode.ClampForever;
			a.Play("Die",PlayMode.StopSameLayer);

			yield return new WaitForSeconds (a["Die"].length/2);
			Instantiate(ptcEnemy, t.position, ptcEnemy.transform.rotation);

			yield return new WaitForSeconds (a["Die"].length/2);

			LevelInitial.inst.ScoreUp(score);
			Destroy (this.gameObject);

		} else {			
			// The freeze ends 0.1 seconds after Hit finishes. Two seconds after Hit, the collider
			// turns back on.
			StartCoroutine("StopByTime", a["Hit"].length + 0.1f);
			a["Hit"].wrapMode = WrapMode.Once;
			a.Play("Hit");

			yield return new WaitForSeconds (a["Hit"].length);
			BroadcastMessage("unDieOn", SendMessageOptions.DontRequireReceiver);
			startTime = Time.time;

			yield return new WaitForSeconds(2f);
			colliderOn = true;
		}
		yield return 0;
	}

	/// <summary>
	/// Broadcasts unDieOn to the children and keeps the collider off for 2 seconds after spawning.
	/// </summary>
	public IEnumerator Respawn () {
		colliderOn = false;
		BroadcastMessage("unDieOn", SendMessageOptions.DontRequireReceiver);

		yield return new WaitForSeconds(2f);
		colliderOn = true;
		yield return 0;
	}

	/// <summary>
	/// Disabling the component stops Update and LateUpdate, so colliderOn is no longer applied to
	/// the collider. Coroutines that are already running keep going.
	/// </summary>
	public void StateClear () {
		colliderOn = false;
		enabled = false;
	}
}
