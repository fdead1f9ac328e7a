/*
 * Runs a boss fight as numbered steps, each started as a BOSSWORK coroutine. Odd steps lower the
 * boss and spawn switches, and even steps raise it and spawn an enemy wave. Switches report
 * through ThunderCount, and once all have reported, Damage takes one hp and starts the next step.
 * After an enemy wave, Update waits for LevelInitial.inst.tempMonster to reach 0 before starting
 * the next step. Grid movement comes from Rotation, Move and LateUpdate, and it stays off until
 * step 7 turns on moveOn. When hp reaches 0, Damage plays the death and StateClear passes control
 * to LevelInitial.
 */
using UnityEngine;
using System.Collections;

[RequireComponent(typeof(SphereCollider))]
[RequireComponent(typeof(Rigidbody))]
public class BossScript : MonoBehaviour {

	/// <summary>
	/// Damage takes one point per completed switch phase. With the default 4, the switch steps 1,
	/// 3, 5 and 7 bring it to 0, so the fight ends after step 7.
	/// </summary>
	public int hp = 4;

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

	public Transform barArea;
	public Transform rootRespawnPoint;
	/// <summary>
	/// Filled by GetComponentsInChildren, which puts rootRespawnPoint's own Transform at index 0.
	/// The spawn code therefore reads from index 1 up, and RespawnEnemy needs at least five
	/// entries.
	/// </summary>
	private Transform[] respawnPoint;
	public int score;

	/// <summary>
	/// While set, Update eases the boss height toward 10 for up or 0.25 for down. BOSSWORK sets and
	/// clears these flags around each Down animation.
	/// </summary>
	public bool up = false;
	public bool down = false;

	public bool canCrossStone;
	public bool findPlayer;

	/// <summary>
	/// Number of switches in the current phase that have not reported yet. RespawnSwitch sets it
	/// and ThunderCount counts it down.
	/// </summary>
	private int thuderCount = 0;
	/// <summary>
	/// The step BOSSWORK last started. Both Damage and Update advance by starting curStep+1.
	/// </summary>
	private int curStep = 0;

	float startTime;
	float journeyLength;

	Vector3 curPos;
	Vector3 toPos;

	bool Walking = false;
	private bool checkMonster = false;

	Collider collider;
	Transform t;
	Transform p;
	Animation a;
	Vector3 rotDirection;
	Vector3 moveDirection;
	
	Ray ray;
	RaycastHit hit;
	public LayerMask lm;

	/// <summary>
	/// The switches spawned in the current phase. A phase overwrites only slots 0 to num-1, and
	/// destroyed objects compare equal to null in Unity.
	/// </summary>
	Transform[] switchPoint = new Transform[4];

	/// <summary>
	/// Update reapplies colliderOn to the collider every frame, so the disable here lasts only
	/// until the first Update. moveOn is forced off so the boss stays put until step 7.
	/// </summary>
	void Start () 
	{
		respawnPoint = rootRespawnPoint.GetComponentsInChildren<Transform>();
		collider = GetComponent<Collider> ();
		collider.enabled = false;
		t = GetComponent<Transform>();
		p = GameObject.FindGameObjectWithTag("Player").GetComponent<Transform>();
		a = GetComponent<Animation>();
		
		moveDirection = t.TransformDirection(Vector3.forward);
		IdleOn = controllIdleOn;
		moveOn = false;
		StartCoroutine("BOSSWORK",1);
	}

	/// <summary>
	/// Each call runs one step and then ends. The next step is started by Damage after a switch
	/// step or by Update after an enemy step. A step number outside 1 to 7 only yields once.
	/// </summary>
	public IEnumerator BOSSWORK(int step) {
		curStep = step;
		if(step == 1) {
			down = true;
			a.Play("Down");

			// During this wait Update lerps the boss down toward height 0.25.
			yield return new WaitForSeconds(2f);
			a.Play("Call");

			down = false;
			yield return new WaitForSeconds(a["Call"].length);
			// The switches appear one Call length after Call starts, and Attack2 follows one more
			// Call length later.
			RespawnSwitch(1);

			yield return new WaitForSeconds(a["Call"].length);
			a.CrossFade("Attack2",0.5f);

		} else if(step == 2) {
			up = true;
			a.Play("Down");

			yield return new WaitForSeconds(2f);
			up = false;
			RespawnEnemy(1);

			yield return new WaitForSeconds(2f);
			// From now on, Update polls the enemy count and starts the next step when it reads 0.
			checkMonster = true;

		} else if(step == 3) {
			// Steps 3, 5 and 7 start by raising barArea, spawning CrystalDestroy and sending Boom
			// to the player before the switch phase.
			barArea.SendMessage("UpOn",SendMessageOptions.DontRequireReceiver);

			yield return new WaitForSeconds(3f);
			down = true;
			a.Play("Down");

			yield return new WaitForSeconds(2f);
			Instantiate(Resources.Load("CrystalDestroy"), t.position, Quaternion.identity);
			yield return new WaitForSeconds(0.25f);
			Boom ();
			yield return new WaitForSeconds (0.5f);
			a.Play("Call");

			down = false;
			yield return new WaitForSeconds(a["Call"].length);
			RespawnSwitch(2);
			
			yield return new WaitForSeconds(a["Call"].length);
			a.CrossFade("Attack2",0.5f);

		} else if(step == 4) {
			up = true;
			a.Play("Down");

			yield return new WaitForSeconds(2f);
			up = false;
			RespawnEnemy(2);

			yield return new WaitForSeconds(2f);
			checkMonster = true;

		} else if(step == 5) {
			barArea.SendMessage("UpOn",SendMessageOptions.DontRequireReceiver);

			yield return new WaitForSeconds(3f);
			down = true;
			a.Play("Down");

			yield return new WaitForSeconds(2f);
			Instantiate(Resources.Load("CrystalDestroy"), t.position, Quaternion.identity);
			yield return new WaitForSeconds(0.25f);
			Boom ();
			yield return new WaitForSeconds (0.5f);
			
			a.Play("Call");

			down = false;
			yield return new WaitForSeconds(a["Call"].length);
			RespawnSwitch(3);
			
			yield return new WaitForSeconds(a["Call"].length);
			a.CrossFade("Attack2",0.5f);

		} else if(step == 6) {
			up = true;
			a.Play("Down");
			
			yield return new WaitForSeconds(2f);
			up = false;
			RespawnEnemy(3);
			
			yield return new WaitForSeconds(2f);
			checkMonster = true;

		} else if(step == 7) {
			barArea.SendMessage("UpOn",SendMessageOptions.DontRequireReceiver);

			yield return new WaitForSeconds(3f);
			down = true;
			a.Play("Down");

			yield return new WaitForSeconds(2f);
			Instantiate(Resources.Load("CrystalDestroy"), t.position, Quaternion.identity);
			yield return new WaitForSeconds(0.25f);
			Boom ();
			yield return new WaitForSeconds (0.5f);
			a.Play("Call");

			down = false;
			yield return new WaitForSeconds(a["Call"].length);
			RespawnSwitch(4);
			
			yield return new WaitForSeconds(a["Call"].length);
			a.CrossFade("Attack2",0.5f);

			// Setting toPos to the current position makes LateUpdate pick a first one-unit step as
			// soon as the boss faces moveDirection.
			startTime = Time.time;
			curPos = t.position;
			toPos = curPos;

			moveOn = true;
			rotOn = true;

		}
		yield return 0;
	}

	/// <summary>
	/// DontRequireReceiver means no error is raised when the player has no Boom handler.
	/// </summary>
	public void Boom() {
		p.SendMessage("Boom", SendMessageOptions.DontRequireReceiver);
	}

	/// <summary>
	/// Spawns four enemies at respawnPoint[1] through respawnPoint[4], with height fixed at 0.05.
	/// The first two use one prefab and the last two another, and num (1 to 3) picks the pair. Any
	/// other num spawns nothing.
	/// </summary>
	public void RespawnEnemy(int num) {
		if(num == 1) {
			for(int i=0; i<4; i++) {
				if(i<2) {
					Instantiate(Resources.Load<GameObject>("Triceratop"), new Vector3(respawnPoint[i+1].position.x,0.05f,respawnPoint[i+1].position.z), Quaternion.identity);
				} else {
					Instantiate(Resources.Load<GameObject>("Rapter"), new Vector3(respawnPoint[i+1].position.x,0.05f,respawnPoint[i+1].position.z), Quaternion.identity);
				}
			}
		} else if(num == 2) {
			for(int i=0; i<4; i++) {
				if(i<2) {
					Instantiate(Resources.Load<GameObject>("T-Rex"), new Vector3(respawnPoint[i+1].position.x,0.05f,respawnPoint[i+1].position.z), Quaternion.identity);
				} else {
					Instantiate(Resources.Load<GameObject>("Terosaurs"), new Vector3(respawnPoint[i+1].position.x,0.05f,respawnPoint[i+1].position.z), Quaternion.identity);
				}
			}
		} else if(num == 3) {
			for(int i=0; i<4; i++) {
				if(i<2) {
					Instantiate(Resources.Load<GameObject>("Alien01"), new Vector3(respawnPoint[i+1].position.x,0.05f,respawnPoint[i+1].position.z), Quaternion.identity);
				} else {
					Instantiate(Resources.Load<GameObject>("Alien02"), new Vector3(respawnPoint[i+1].position.x,0.05f,respawnPoint[i+1].position.z), Quaternion.identity);
				}
			}
		}
	}

	/// <summary>
	/// num must be 0 to 4, because switchPoint has four slots. For example, num 2 places switches
	/// at points 1 and 2, passes each the boss Transform via SetBoss and sets thuderCount to 2.
	/// </summary>
	public void RespawnSwitch(int num) {
		for(int i=0; i<num; i++) {
			GameObject sw = Instantiate(Resources.Load<GameObject>("SwitchRoot"),new Vector3(respawnPoint[i+1].position.x,0.05f,respawnPoint[i+1].position.z), Quaternion.identity) as GameObject;
			sw.BroadcastMessage("SetBoss",t,SendMessageOptions.DontRequireReceiver);
			
			switchPoint[i] = sw.transform;
			
		}
		thuderCount = num;
	}
	
	/// <summary>
	/// One call per switch report. After RespawnSwitch(3), the third call reaches 0. It then spawns
	/// Thunderbolt with the prefab's rotation, starts Damage and sends DestoryThis to each recorded
	/// switch. Further calls push the count below 0 without triggering again.
	/// </summary>
	public void ThunderCount() {
		thuderCount--;
		if(thuderCount == 0){
			Instantiate(Resources.Load("Thunderbolt"), t.position, Resources.Load<Transform>("Thunderbolt").rotation);
			StartCoroutine("Damage");

			foreach(Transform sp in switchPoint) {
				if(sp != null) {
					sp.BroadcastMessage("DestoryThis", SendMessageOptions.DontRequireReceiver);
				}
			}
		}
	}

	public IEnumerator Damage() {
		
		// hp is checked only after the 0.5 second pause, so the hit reaction shows before the next
		// step or the death starts.
		BroadcastMessage("HitDamage", SendMessageOptions.DontRequireReceiver);
		hp--;
		
		LevelInitial.inst.atkBoss++;
		
		yield return new WaitForSeconds (0.5f);

		// With hp left, the next odd step was already counted by curStep, so curStep+1 is the
		// enemy phase that follows.
		if(hp>0) {
			StartCoroutine("BOSSWORK", curStep+1);
		} else {
			moveOn = false;
			rotOn = false;
			// ClampForever holds the last Die frame instead of looping.
			a["Die"].wrapMode = WrapMode.ClampForever;
			a.Play("Die",PlayMode.StopSameLayer);

			yield return new WaitForSeconds (a["Die"].length/2);
			// Mutes this audio source to match the source on the object named Sound.
			audio.mute=GameObject.Find("Sound").GetComponent<AudioSource>().mute;
			audio.Play();
			StartCoroutine("StateClear");
			
			Instantiate(Resources.Load("Boom"), new Vector3(t.position.x,2.5f,t.position.z), Quaternion.identity);

			yield return new WaitForSeconds (a["Die"].length/2);
			
			LevelInitial.inst.ScoreUp(score);
			// Hides the child named Boss rather than destroying this object, so this script keeps
			// existing.
			t.FindChild("Boss").gameObject.SetActive(false);
		}

		yield return 0;
	}
	
	/// <summary>
	/// WaitForSeconds uses scaled time, so 0.3 seconds at a timeScale of 0.1 lasts about 3 real
	/// seconds. Normal speed then runs for 2.5 seconds before LevelPassed starts.
	/// </summary>
	private IEnumerator StateClear() {

		LevelInitial.inst.StartCoroutine("CountTime");
		
		Time.timeScale = 0.1f;
		yield return new WaitForSeconds(0.3f);
		Time.timeScale = 1.0f;
		yield return new WaitForSeconds(2.5f);
		
		LevelInitial.inst.StartCoroutine("LevelPassed");
		yield return 0;
	}

	void Update () 
	{
		// Only enemy steps set checkMonster. It is cleared before the next step starts, so that
		// step is started only once.
		if(checkMonster) {
			if(LevelInitial.inst.tempMonster == 0) {
				checkMonster = false;
				StartCoroutine("BOSSWORK", curStep+1);
			}
		}
		EnableCollider ();
		if(rotOn) {
			Rotation (); 
		}
		// Move runs only once rotation has finished. Unity's Vector3 == allows a tiny tolerance,
		// and RotateTowards lands exactly on its target on the last turn step.
		if(rotDirection == moveDirection && moveOn) {
			Move ();
		}
		if(up) {
			// Each frame covers 2.5 * deltaTime of the remaining gap, which is about 4% at 60 fps.
			// The height therefore approaches 10 without a set end time.
			t.position = Vector3.Lerp(t.position, new Vector3(t.position.x, 10f, t.position.z), 2.5f * Time.deltaTime);
		}
		if(down) {
			t.position = Vector3.Lerp(t.position, new Vector3(t.position.x, 0.25f, t.position.z), 2.5f * Time.deltaTime);
		}
	}
	
	// 좌, 우 랜덤(x)
	void CheckWay() {
		bool rightBlocked = false;
		bool leftBlocked = false;

		//Right
		ray = new Ray(new Vector3(t.position.x, 0.5f, t.position.z), t.right);
		// Blocked when the ray hits a wall, or a stone this unit cannot cross.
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
		
		// Runs when at least one of back, right or left is open.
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
	/// Acts only when the boss stands exactly on toPos and faces moveDirection. It then chooses the
	/// next one-unit leg.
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
			// A second ray reaching 10 units looks for the player. When the first hit is the
			// player and the front is open, the random turn is skipped and the boss keeps heading
			// straight.
			if(findPlayer && Physics.Raycast(ray, out hit, 10f, lm) && hit.transform.tag == "Player" && !frontBlocked) {
				canEnemyDetect = true;
			}
			
			if(!frontBlocked){ //frontBlocked == false
				if(!canEnemyDetect) { //canEnemyDetect == false
					CheckWay();
				}
				curPos = t.position;
				// Transform axes are unit length, so journeyLength is normally 1.
				toPos = curPos + moveDirection;
				journeyLength = Vector3.Distance(curPos, toPos);
			} else {
				if(CheckWay2()) {
					curPos = t.position;
					toPos = curPos + moveDirection;
					journeyLength = Vector3.Distance(curPos, toPos);
				}
			}		
		}
	}
	
	/// <summary>
	/// Walking is false at the start of a leg, so startTime is stamped once. The position is then
	/// Lerp(curPos, toPos, elapsed * moveSpeed / journeyLength), which clamps at 1 and lands
	/// exactly on toPos. For example, with moveSpeed 1 and length 1, the boss is halfway after 0.5
	/// seconds.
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
			
			bool enemyAhead = false;
			ray = new Ray(new Vector3(t.position.x, 0.5f, t.position.z), t.forward);
			if(Physics.Raycast(ray, out hit, 1f, lm)) {
				if(hit.transform.tag == "Enemy") {
					enemyAhead = true;
				} 
			}

			// An enemy within one unit ahead reverses the leg. The old start becomes the target
			// and the current spot becomes the start. Walking is cleared so timing restarts once
			// Rotation has turned the boss around.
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
		// Turns at most rotationSpeed degrees per second, 1000 by default. The large magnitude
		// limit lets the vector's length change freely, including from the initial zero vector.
		rotDirection = Vector3.RotateTowards(rotDirection, moveDirection, rotationSpeed * Mathf.Deg2Rad * Time.deltaTime, 100.0F);
		t.rotation = Quaternion.LookRotation(rotDirection);
	}

	void EnableCollider () {
		collider.enabled = colliderOn;
	}

	void OnTriggerEnter (Collider other) {
		if(other.tag == "Player") {
			other.gameObject.BroadcastMessage("GetDamage", SendMessageOptions.DontRequireReceiver);
		}
	}
}
