/*
 * Runs one level and exposes itself as the static inst that other scripts read and call. It plays
 * the ready/go intro, trims the stone layout down to amountStone, hides items in some of the
 * remaining stones, and keeps spawning monsters while tempMonster is under maxMonster. Update
 * counts the shown score up and slides the GUI panels toward their places for the intro, pause,
 * fail and pass states. Counters such as tempStone, tempMonster and getCrystal change through the
 * public methods, and Mission reads them each frame; LevelPassed keeps the best crystal count in
 * Single and saves it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LevelInitial : MonoBehaviour
{
	[System.Serializable]
	public class ItemList
	{
		public int amountItem;
		public GameObject objItem;
	}
	public ItemList[] _itemList = new ItemList[1];

	[System.NonSerialized]
	public bool lvPassed;
	[System.NonSerialized]
	public bool lvPaused;
	[System.NonSerialized]
	public bool lvFaild;

	public static LevelInitial inst;

	[System.Serializable]
	public class MonsterInit
	{
		public int percentAlien;
		public string name;
		[System.NonSerialized]
		public int killCount;
	}
	public MonsterInit[] _Monster = new MonsterInit[1];

	public int LEVELSTATE;
	[System.NonSerialized]
	public PlayerController pc;

	public int amountStone;
	public GameObject rootStone;

	public Transform rootRespawnPoint;
	public float respawnCoolDownTime = 5f;
	public int maxMonster;
	public int minMonster;

	private Transform[] tempList;
	private GameObject[] Monsters;
	private List<Transform> stoneList = new List<Transform>();
	private GameObject[] Stones;

	private int score;
	private float dalta = 5f;
	private int lastPIndex;
	[System.NonSerialized]
	public int tempScore;
	[System.NonSerialized]
	public int tempStone;
	[System.NonSerialized]
	public int tempMonster;
	[System.NonSerialized]
	public int getCrystal;
	[System.NonSerialized]
	public int atkBoss;

	private bool tween;
	private bool respawnING;

	private GameObject ready, go, blackBG;
	private GUIText guiScore;
	private Transform guiMission, guiState, guiFaild, guiPassed, guiPuase;
	
	[System.NonSerialized]
	public bool countTime = true;
	[System.NonSerialized]
	public float timeCount;
	[System.NonSerialized]
	public float keyPerChance;
	public float keyChance = 1.25f;

	private Transform[] respawnPoint;
	[System.NonSerialized]
	public bool findKey;
	private bool endRandomKey;
	
	void Awake ()
	{
		// Set in Awake so that scripts reading LevelInitial.inst in their own Start find it.
		inst 	= GetComponent<LevelInitial>();
		ready	= transform.Find("Ready").gameObject;
		go		= transform.Find("Go").gameObject;
		blackBG = transform.Find("BlackBG").gameObject;
		ready.SetActive(false);
		go.SetActive(false);
		StartCoroutine("StartGame");
	}
	
	void Start ()
	{
		guiMission 	= GameObject.Find("GUI-Mission").transform;
		guiState 	= GameObject.Find("GUI-State").transform;
		guiFaild	= GameObject.Find("GUI-Failed").transform;
		guiPassed	= GameObject.Find("GUI-Passed").transform;
		guiPuase	= GameObject.Find("GUI-Puased").transform;
		guiScore 	= guiState.Find("AmountScore").guiText;

		// Element 0 is the root itself, so only indices from 1 up are spawn points; Respawn and
		// RandomPoint never use 0.
		respawnPoint = rootRespawnPoint.GetComponentsInChildren<Transform>();
		pc = GameObject.FindWithTag("Player").GetComponent<PlayerController>();
		
		if (rootStone != null) {
			tempList = rootStone.GetComponentsInChildren<Transform>();
			// Starts at 1 to skip rootStone itself.
			for (int i = 1; i < tempList.Length; i ++) { stoneList.Add(tempList[i]); }
			// Destroys random stones until amountStone remain: with 12 child stones and
			// amountStone 8, tempList.Length is 13 and the loop runs 13-8-1 = 4 times.
			for (int i = 0; i < (tempList.Length-amountStone-1); i ++) {
				int id = Random.Range(0, stoneList.Count);
				GameObject s = stoneList[id].gameObject;
				stoneList.RemoveAt(id);
				Destroy(s);
			}
		}
		// keyPerChance is a chance out of 10000 that UpdateStone multiplies by keyChance after
		// each roll, set up so that the n-th roll for n remaining stones is a sure hit. With n = 4
		// and keyChance 1.25: 10000/2.441 = 4096, times 1.25 = 5120, then 6400, 8000, 10000.
		keyPerChance = 10000f / Mathf.Pow(keyChance, stoneList.Count);
		keyPerChance = keyPerChance * keyChance;
		
		// Each item goes into a different random stone, which is then dropped from stoneList so it
		// gets no second item; the item amounts must not add up to more than the stones left.
		foreach (ItemList invi in _itemList){
			if (invi.amountItem!=0) {
				for (int i = 0; i < invi.amountItem; i ++){
					int r = Random.Range(0, stoneList.Count);
					stoneList[r].gameObject.SendMessage("GetItem", invi.objItem, SendMessageOptions.DontRequireReceiver);
					stoneList.RemoveAt(r);
				}
			}
		}
		
		// Fills points 1 to minMonster at start, skipping indices past the last spawn point;
		// lastPIndex ends at minMonster so RandomPoint avoids that point next.
		for (int i = 0; i < minMonster; ++i) {
			if ((i + 1) < respawnPoint.Length) {
				Respawn(i+1, RandomMonster());
			}
			lastPIndex = i + 1;
		}
	}
	
	void Update ()
	{
		// Only one cooldown runs at a time, because respawnING blocks a new one until the current
		// spawn is done.
		if (tempMonster < maxMonster && !respawnING) { StartCoroutine("RespawnCoolDown"); }

		if (countTime) { timeCount += Time.deltaTime; }
		
		if (guiScore != null) { 
			// The shown score climbs 5 per frame and stops at the score. TotalScore jumps it straight
			// to score.
			if (tempScore < score) { tempScore += 5; if (tempScore > score) { tempScore = score; } }
			guiScore.text = tempScore.ToString(); 
		}
		
		// Each panel covers a Time.deltaTime*dalta share of its remaining distance per frame,
		// easing out toward the target; at 60 fps with dalta 5 that is about 8% per frame.
		if (tween) {
			guiState.position 	= Vector3.Lerp(guiState.position, new Vector3(guiState.position.x, 0, guiState.position.z), Time.deltaTime * dalta);
			guiMission.position = Vector3.Lerp(guiMission.position, new Vector3(guiMission.position.x, -0.01f, guiMission.position.z), Time.deltaTime * dalta);
			guiPuase.position 	= Vector3.Lerp(guiPuase.position, new Vector3(1, guiPuase.position.y, guiPuase.position.z), Time.deltaTime * dalta);
		}
		if (lvFaild) {
			guiState.position 	= Vector3.Lerp(guiState.position, new Vector3(guiState.position.x, 0.5f, guiState.position.z), Time.deltaTime * dalta);
			guiFaild.position 	= Vector3.Lerp(guiFaild.position, new Vector3(0, guiFaild.position.y, guiFaild.position.z), Time.deltaTime * dalta);
			guiMission.position = Vector3.Lerp(guiMission.position, new Vector3(guiMission.position.x, 0.3f, guiMission.position.z), Time.deltaTime * dalta);
		}
		if (lvPassed) {
			guiState.position 	= Vector3.Lerp(guiState.position, new Vector3(guiState.position.x, 0.5f, guiState.position.z), Time.deltaTime * dalta);
			guiPassed.position 	= Vector3.Lerp(guiPassed.position, new Vector3(0, guiPassed.position.y, guiPassed.position.z), Time.deltaTime * dalta);
			guiMission.position = Vector3.Lerp(guiMission.position, new Vector3(guiMission.position.x, 0.3f, guiMission.position.z), Time.deltaTime * dalta);
		}
		if (lvPaused) {
			guiPuase.position 	= Vector3.Lerp(guiPuase.position, new Vector3(0, guiPuase.position.y, guiPuase.position.z), Time.deltaTime * dalta * 1.5f);
			guiState.position 	= Vector3.Lerp(guiState.position, new Vector3(guiState.position.x, 0.5f, guiState.position.z), Time.deltaTime * dalta);
			guiMission.position = Vector3.Lerp(guiMission.position, new Vector3(guiMission.position.x, 0.3f, guiMission.position.z), Time.deltaTime * dalta);
		}
		if (lvFaild || lvPassed || lvPaused) {
			if (!blackBG.activeSelf) { blackBG.SetActive(true); }
		}
		else { if(blackBG.activeSelf) { blackBG.SetActive(false); } }
	}
	
	IEnumerator RespawnCoolDown ()
	{
		respawnING = true;
		yield return new WaitForSeconds(respawnCoolDownTime);
		Respawn(RandomPoint(), RandomMonster());
		respawnING = false;
	}
	
	public void UpdateStone ()
	{
		tempStone ++;
		
		if (!endRandomKey) {
			// Rolls 1 to 10000 once per broken stone until the key is found; the odds rise after
			// every roll, reaching 10000 as traced in Start.
			int i = Random.Range(1, 10001);
			if (i <= Mathf.FloorToInt(keyPerChance) && !findKey) {
				findKey = true;
				endRandomKey = true;
			}
			keyPerChance = keyPerChance * keyChance;
		}
	}

	public void UpdateEnemy (int num)
	{
		tempMonster += num;
	}

	public void ScoreUp (int s)
	{
		score += s;
		// Capped at 99999.
		if (score > 99999) { score = 99999; }
	}

	public IEnumerator StartGame ()
	{
		lvPaused = false;
		ready.SetActive(true);
		// With timeScale at 0.005, the 0.006 s scaled wait lasts about 1.2 real seconds while
		// Ready is shown.
		Time.timeScale = 0.005f;
		yield return new WaitForSeconds(0.006f);
		ready.SetActive(false);
		Time.timeScale = 1f;
		go.SetActive(true);
		yield return new WaitForSeconds(0.5f);
		go.SetActive(false);
		// tween slides the HUD into place for 1.5 seconds.
		tween = true;
		yield return new WaitForSeconds (1.5f);
		tween = false; 
		yield return 0;
	}

	public IEnumerator PlayGame ()
	{
		// Resumes from pause by restoring the time scale and running the same 1.5 second HUD slide
		// again.
		lvPaused = false;
		Time.timeScale = 1f;
		tween = true;
		yield return new WaitForSeconds (1.5f);
		tween = false;
	}
	
	public void LevelFaild ()
	{
		lvFaild = true;
		blackBG.SetActive(true);
		if (GameObject.Find("Sound") != null) { 
			GameObject so = GameObject.Find("Sound");
			so.audio.clip = guiFaild.audio.clip;
			so.audio.loop = false;
			so.audio.Play();
		}
	}

	public IEnumerator LevelPassed ()
	{
		Single single = Single.Instance();
		lvPassed = true;
		blackBG.SetActive(true);
		guiPassed.BroadcastMessage("GetScore", score, SendMessageOptions.DontRequireReceiver);
		yield return new WaitForSeconds(1f);
		if (GameObject.Find("Sound") != null) { 
			GameObject so = GameObject.Find("Sound");
			so.audio.clip = guiPassed.audio.clip;
			so.audio.loop = false;
			so.audio.Play();
		}
		// After a one second pause, up to three crystals are revealed half a second apart.
		if (getCrystal>=1) {
			guiPassed.BroadcastMessage("GetC", 1, SendMessageOptions.DontRequireReceiver);
		}
		yield return new WaitForSeconds(0.5f);
		if (getCrystal>=2) {
			guiPassed.BroadcastMessage("GetC", 2, SendMessageOptions.DontRequireReceiver);
		}
		yield return new WaitForSeconds(0.5f);
		if (getCrystal>=3) {
			guiPassed.BroadcastMessage("GetC", 3, SendMessageOptions.DontRequireReceiver);
		}
		// haveCrystal is indexed by LEVELSTATE-1 and only ever raised, so a replay with fewer
		// crystals keeps the best result.
		if (getCrystal>single.haveCrystal[LEVELSTATE-1]) {
			single.haveCrystal[LEVELSTATE-1] = getCrystal;
		}
		single.Writer();
		yield return 0;
	}

	public void Respawn (int PIndex, int AIndex)
	{
		// PIndex indexes respawnPoint directly, so it must lie between 1 and Length-1; AIndex
		// picks the _Monster entry whose name is loaded from Resources.
		if (respawnPoint.Length!=0 ) {
			Instantiate(Resources.Load("CFXM_GroundAura"), new Vector3(respawnPoint[PIndex].position.x, 0.1f, respawnPoint[PIndex].position.z), Quaternion.identity);
			Instantiate(Resources.Load<GameObject>(_Monster[AIndex].name), 
				new Vector3(respawnPoint[PIndex].position.x, 0f, respawnPoint[PIndex].position.z), respawnPoint[PIndex].rotation);
		}
	}

	/// <summary>
	/// Picks a monster by percentage weight: with percentAlien 70 and 30, rolls 0 to 69 give 0 and
	/// rolls 70 to 99 give 1. If the weights add up to less than 100, a roll past the total returns
	/// 0.
	/// </summary>
	public int RandomMonster ()
	{
		int j = 0;
		int i = 0;
		int id = Random.Range(0,100);
		for (int p = 0; p < _Monster.Length; ++p) {
			if (id <= j + _Monster[p].percentAlien - 1) {
				i = p;
				break;
			}
			else {
				j += _Monster[p].percentAlien;
			}
		}
		return i;
	}
	
	/// <summary>
	/// Picks a random spawn point other than the last one used; respawnPoint needs the root plus at
	/// least two points, or the loop cannot exit.
	/// </summary>
	public int RandomPoint ()
	{
		int id = 0;
		do {
			id = Random.Range(1, respawnPoint.Length );
		} while (id == lastPIndex);
		lastPIndex = id;
		return lastPIndex;
	}

	public void TotalScore()
	{
		tempScore = score;
	}
	
	public void IncreaseCystal()
	{
		getCrystal ++;
	}
	
	public void CountTime()
	{
		// Stops the timer that TimeSet missions read.
		countTime = false;
	}
}
