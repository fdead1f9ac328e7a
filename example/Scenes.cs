/*
 * Builds in code the game's prefabs, blank art and scenes. Register fills Resources with prefabs
 * and textures through Host.RegisterResource, then registers one builder per scene with its build
 * index. Host runs a builder when its scene loads. The builder creates objects through the helpers
 * Obj, Picture, Text, Solid and Button and sets the scripts' public fields as the editor's
 * inspector would. Art and clips are cached by name in art, so each name gives one shared object
 * per run. Register must follow Host.Reset, which empties the resource and scene lists it fills.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The scenes, prefabs and blank art that the engine's editor would hold, built in code with the
/// names, tags and inspector values that the scripts look up.
/// </summary>
public static class Scenes {
	/// <summary>
	/// Shared by every scene, so two pictures with the same texture name hold the same Texture
	/// object.
	/// </summary>
	static Dictionary<string, UnityEngine.Object> art = new Dictionary<string, UnityEngine.Object>();

	public static void Register () {
		// Emptied so a new run builds fresh art instead of reusing objects from before Host.Reset.
		art.Clear();
		// These effect prefabs must be registered before Enemy and Stage run, because those read
		// them back with Resources.Load.
		foreach (string name in new[] { "CFXM_GroundAura", "ElectricityBall", "CrystalDestroy", "Boom", "HitEnemy", "EnemyDie", "Fire", "Item" }) {
			Host.RegisterResource(name, new GameObject(name));
		}
		// Arguments are the monster's index in the level, its hp and its score: a Rapter is slot 1
		// with 1 hp and 150 points.
		Enemy("Triceratop", 0, 2, 100);
		Enemy("Rapter", 1, 1, 150);
		Enemy("T-Rex", 0, 2, 200);
		Enemy("Terosaurs", 1, 1, 150);
		Enemy("Alien01", 0, 1, 200);
		Enemy("Alien02", 1, 1, 200);
		GameObject sw = new GameObject("SwitchRoot");
		sw.AddComponent<Switch>();
		Solid(sw, 0.5f);
		Host.RegisterResource("SwitchRoot", sw);
		GameObject bolt = new GameObject("Thunderbolt");
		bolt.AddComponent<LightingBolt>();
		Solid(bolt, 0.6f);
		Host.RegisterResource("Thunderbolt", bolt);
		// These go through Tex, so the same texture objects are both in the art cache and in
		// Resources.
		foreach (string name in new[] { "Heart", "eHeart", "Berserk-BootsUp", "Berserk-BootsDown", "Berserk-SA", "Berserk-StopAttack", "Berserk-SwichWay" }) {
			Host.RegisterResource(name, Tex(name));
		}
		// Build indexes are Logo 0, Start 10, Map1 11, Stage1 to Stage9 1 to 9 and Boss 76;
		// Game.Start's load of 0 builds Logo.
		Host.RegisterScene("Logo", 0, Logo);
		Host.RegisterScene("Start", 10, StartMenu);
		Host.RegisterScene("Map1", 11, Map1);
		for (int i = 1; i <= 9; i++) {
			// A fresh local per pass gives each lambda its own stage; capturing i, which the for
			// loop shares, would build Stage10 for every entry.
			int stage = i;
			Host.RegisterScene("Stage" + stage, stage, () => Stage(stage));
		}
		Host.RegisterScene("Boss", 76, Boss);
	}

	static T Art<T> (string name) where T : UnityEngine.Object, new() {
		// The first request for a name creates the asset with that name; later requests return the
		// same object.
		if (!art.ContainsKey(name)) { art[name] = new T { name = name }; }
		return (T)art[name];
	}

	static Texture Tex (string name) { return Art<Texture2D>(name); }
	static AudioClip Clip (string name) { return Art<AudioClip>(name); }

	static GameObject Obj (string name, GameObject parent = null, float x = 0, float y = 0, float z = 0) {
		GameObject go = new GameObject(name);
		if (parent != null) { go.transform.parent = parent.transform; }
		// Set after parenting, so x, y and z are relative to the parent.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GUITexture Picture (GameObject go, string texture, float width = 100, float height = 100) {
		GUITexture g = go.AddComponent<GUITexture>();
		g.texture = Tex(texture);
		// The inset centres the picture on the object: the default 100 by 100 gives Rect(-50, -50,
		// 100, 100).
		g.pixelInset = new Rect(-width / 2, -height / 2, width, height);
		return g;
	}

	static GUIText Text (GameObject go, string text) {
		GUIText t = go.AddComponent<GUIText>();
		t.text = text;
		return t;
	}

	static Collider Solid (GameObject go, float radius) {
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		return c;
	}

	/// <summary>
	/// A pressable GUI button with its click sound and script.
	/// </summary>
	static T Button<T> (string name, GameObject parent = null, float x = 0, float y = 0) where T : MonoBehaviour, new() {
		GameObject go = Obj(name, parent, x, y);
		// The button's texture has the same name as its object, so "Replay" shows the texture
		// "Replay".
		Picture(go, name);
		go.AddComponent<AudioSource>().clip = Clip("Click");
		return go.AddComponent<T>();
	}

	static void Enemy (string name, int indexInLevel, int hp, int score) {
		GameObject go = new GameObject(name);
		go.tag = "Enemy";
		EnemyController e = go.AddComponent<EnemyController>();
		e.indexMonsterInLevel = indexInLevel;
		e.hp = hp;
		e.score = score;
		e.lm = -1;
		go.AddComponent<Rigidbody>();
		Solid(go, 0.6f);
		go.AddComponent<Animation>();
		go.AddComponent<AudioSource>().clip = Clip("Hit");
		go.AddComponent<SkinnedMeshRenderer>().material.shader = Shader.Find("Diffuse");
		go.AddComponent<ShaderEnemy>();
		// Works only because Register has already registered EnemyDie and HitEnemy.
		e.ptcEnemy = (GameObject)Resources.Load("EnemyDie");
		e.ptcHitEnemy = (GameObject)Resources.Load("HitEnemy");
		// Registering takes the monster out of the scene, so it never wakes or updates; only its
		// copies do.
		Host.RegisterResource(name, go);
	}

	/// <summary>
	/// Stages 1 to 9 and the boss stage have three missions each.
	/// </summary>
	static Single.MissionList[] Missions () {
		// Slots are stage number minus one: slot 0 is Stage1, slots 1 to 8 are Stages 2 to 9 and
		// slot 75 is the boss (76); every other slot stays null.
		Single.MissionList[] list = new Single.MissionList[76];
		list[0] = Missions(MISSION.DestroyStone, 3, MISSION.ScoreSet, 100, MISSION.TimeSet, 60);
		for (int i = 1; i < 9; i++) { list[i] = Missions(MISSION.KillMon01, 2, MISSION.KillMon03, 1, MISSION.TimeSet, 90); }
		list[75] = Missions(MISSION.AtkBoss, 4, MISSION.ScoreSet, 500, MISSION.TimeSet, 180);
		return list;
	}

	static Single.MissionList Missions (MISSION m1, float a1, MISSION m2, float a2, MISSION m3, float a3) {
		Single.MissionList l = new Single.MissionList();
		// MissionList starts with three null entries, so all three are filled here.
		l.MSD[0] = new Single.MissionData { missionName = m1, amountRequest = a1 };
		l.MSD[1] = new Single.MissionData { missionName = m2, amountRequest = a2 };
		l.MSD[2] = new Single.MissionData { missionName = m3, amountRequest = a3 };
		return l;
	}

	static Texture[] MissionIcons () {
		// One texture per MISSION member in enum order, from "Mission-TimeSet" at 0 to
		// "Mission-AtkBoss" at 12, which is the order Mission and MissionPage index by.
		return Array.ConvertAll(Enum.GetNames(typeof(MISSION)), n => Tex("Mission-" + n));
	}

	static void Logo () {
		GameObject sound = Obj("Sound");
		AudioSource music = sound.AddComponent<AudioSource>();
		music.clip = Clip("Logo Music");
		music.loop = true;
		music.Play();
		sound.AddComponent<DontDestroy>();
		Obj("AdMob").AddComponent<AdMobPlugin>();
		Obj("MissionSetting").AddComponent<MissionSetting>()._SettingMission = Missions();
		GameObject logo = Obj("Logo");
		Picture(logo, "Logo");
		logo.AddComponent<ColorAlpha>();
	}

	static void StartMenu () {
		Obj("ChangeSound").AddComponent<ChangeSound>().ac = Clip("Menu Music");
		// Map1 needs 0 crystals to unlock and Map2 needs 12.
		MapButton("Map1", 0, -0.2f);
		MapButton("Map2", 12, 0.2f);
		GameObject count = Obj("CrystalCount", null, 0.4f, 0.9f);
		ChooseMap counter = count.AddComponent<ChooseMap>();
		// The same ChooseMap script, with countCrystal set, serves as the crystal counter.
		counter.countCrystal = true;
		counter.crystalText = Text(count, "0");
		GameObject mute = Button<Mute>("Mute", null, 0.9f, 0.9f).gameObject;
		mute.GetComponent<Mute>().sound = Tex("Sound");
		mute.GetComponent<Mute>().soundMute = Tex("SoundMute");
		mute.AddComponent<MuteAwake>();
		Button<CallMarket>("Buy", null, 0.8f, 0.1f);
		// Buy and Restore share one script; only the Restore flag tells them apart.
		Button<CallMarket>("Restore", null, 0.9f, 0.1f).Restore = true;
	}

	static void MapButton (string map, int unlock, float x) {
		ChooseMap m = Button<ChooseMap>(map, null, x, 0.5f);
		m.mapName = map;
		m.crystalUnLock = unlock;
		// The GUITexture and child objects are handed over through fields, so ChooseMap does not
		// need to search for them.
		m.guiTexture = m.GetComponent<GUITexture>();
		m.crystal = Obj("Crystal", m.gameObject);
		m.masterKey = Obj("MasterKey", m.gameObject);
		m.textCrystal = Obj("TextCrystal", m.gameObject);
		Text(m.textCrystal, unlock.ToString());
		m.nameMap = Obj("NameMap", m.gameObject);
		Text(m.nameMap, map);
	}

	static void Map1 () {
		Obj("ChangeSound").AddComponent<ChangeSound>().ac = Clip("Menu Music");
		// Buttons cover Stage1, Stage2, Stage9 and the boss (76); letPass is set only on the boss
		// button.
		int[] stages = { 1, 2, 9, 76 };
		for (int i = 0; i < stages.Length; i++) {
			ChooseSubMap s = Button<ChooseSubMap>("Stage" + stages[i], null, 0.2f * i, 0.5f);
			s.index = stages[i];
			s.letPass = stages[i] == 76;
			s.bg = s.GetComponent<GUITexture>();
			s.c1 = Color.white;
			s.c2 = new Color(0.3f, 0.3f, 0.3f);
			s.crystal = Obj("Crystal", s.gameObject);
			// Each stage button gets three crystal icons marked inSubMap; the page's icons below
			// are not.
			for (int c = 1; c <= 3; c++) { CrystalIcon(s.crystal, c, true); }
			s.mlock = Obj("Lock", s.gameObject);
			Picture(s.mlock, "Lock");
		}

		GameObject page = Obj("MissionPage", null, 1, 0);
		page.tag = "MissionPage";
		MissionPage p = page.AddComponent<MissionPage>();
		p.HighScore = Text(Obj("HighScore", page), "");
		p.textStateIndex = Text(Obj("StageName", page), "");
		// Index 75 is labelled "Boss" and every other index i reads "Stage i+1", so index 0 reads
		// "Stage 1".
		for (int i = 0; i < p.setIndexState.Length; i++) { p.setIndexState[i] = i == 75 ? "Boss" : "Stage " + (i + 1); }
		p.BG = Obj("BG", page);
		Picture(p.BG, "PageBG");
		p.GUIMission = MissionIcons();
		for (int i = 0; i < 3; i++) {
			GameObject slot = Obj("Slot" + (i + 1), page);
			p.missionTexture[i] = Picture(slot, "Slot");
			p.missionText[i] = Text(Obj("Text", slot), "");
			CrystalIcon(page, i + 1, false);
		}
		Button<ButtonInPage>("Play", page);
		Button<ButtonInPage>("Close", page).BTNclose = true;
		Button<ToSubMap>("Back", null, 0.1f, 0.1f).mapName = "Start";
	}

	static GetCrystal CrystalIcon (GameObject parent, int index, bool inSubMap) {
		GameObject go = Obj("Crystal" + index, parent);
		Picture(go, "CrystalIcon", 60, 60);
		GetCrystal g = go.AddComponent<GetCrystal>();
		g.cIndex = index;
		g.inSubMap = inSubMap;
		return g;
	}

	/// <summary>
	/// A stage: the level with its stones, respawn points and monsters, walls round a 9 x 9 floor,
	/// the player with the hammer, the crystal (but where the boss is) and the HUD panels. Stage 2
	/// also has the hazards.
	/// </summary>
	static LevelInitial Stage (int stage) {
		GameObject level = Obj("Level");
		LevelInitial li = level.AddComponent<LevelInitial>();
		li.LEVELSTATE = stage;
		Obj("Ready", level);
		Obj("Go", level);
		Obj("BlackBG", level);
		li.rootStone = Obj("Stones");
		for (int i = 0; i < 10; i++) {
			// i % 5 * 2 - 4 gives x of -4, -2, 0, 2, 4, and i / 5 * 4 - 2 gives z of -2 for Stone1
			// to Stone5 and 2 for Stone6 to Stone10.
			GameObject stone = Obj("Stone" + (i + 1), li.rootStone, i % 5 * 2 - 4, 0.5f, i / 5 * 4 - 2);
			stone.tag = "Stone";
			stone.AddComponent<Stone>();
			Solid(stone, 0.5f);
		}
		li.amountStone = 6;
		li.rootRespawnPoint = Obj("RespawnPoints").transform;
		Obj("Point1", li.rootRespawnPoint.gameObject, -3, 0, 3);
		Obj("Point2", li.rootRespawnPoint.gameObject, 3, 0, -3);
		Obj("Point3", li.rootRespawnPoint.gameObject, -3, 0, -4);
		// The names must match the monster prefabs registered by Enemy.
		li._Monster = new[] {
			new LevelInitial.MonsterInit { name = "Triceratop", percentAlien = 70 },
			new LevelInitial.MonsterInit { name = "Rapter", percentAlien = 30 }
		};
		li._itemList = new[] { new LevelInitial.ItemList { amountItem = 1, objItem = (GameObject)Resources.Load("Item") } };
		li.minMonster = 2;
		li.maxMonster = 3;

		for (int i = -5; i <= 5; i++) {
			// Eleven values of i on four sides make 44 walls round the floor from -4 to 4; each
			// corner, such as (-5, 0.5, -5), is built twice.
			foreach (Vector3 p in new[] { new Vector3(i, 0.5f, -5), new Vector3(i, 0.5f, 5), new Vector3(-5, 0.5f, i), new Vector3(5, 0.5f, i) }) {
				GameObject wall = Obj("Wall", null, p.x, p.y, p.z);
				wall.tag = "Wall";
				Solid(wall, 0.5f);
			}
		}

		GameObject player = Obj("Player", null, 0, 0.5f, 0);
		player.tag = "Player";
		player.AddComponent<PlayerController>();
		Solid(player, 0.5f);
		// As a child 2 units above the player, the hammer moves with it.
		GameObject hammer = Obj("Hammer", player, 0, 2, 0);
		hammer.tag = "Hammer";
		hammer.AddComponent<Hammer>();
		Solid(hammer, 0.4f);
		// The path is Player/Hammer/Head/CheckCollider.
		GameObject check = Obj("CheckCollider", Obj("Head", hammer));
		check.AddComponent<CheckCollider>();
		Solid(check, 0.2f);

		// The boss stage (76) gets no crystal.
		if (stage != 76) {
			GameObject crystal = Obj("Crystal", null, 4, 0.5f, 4);
			crystal.AddComponent<CrystalScript>().ptcDestroy = (GameObject)Resources.Load("CrystalDestroy");
			crystal.AddComponent<CrystalColor>();
			crystal.AddComponent<Renderer>().materials = new[] { new Material(), new Material() };
			crystal.AddComponent<Animation>();
			crystal.AddComponent<AudioSource>().clip = Clip("Crystal");
			Solid(crystal, 0.5f);
		}

		GameObject mission = Obj("GUI-Mission", null, 0, 0.5f);
		for (int i = 1; i <= 3; i++) {
			GameObject slot = Obj("Mission" + i, mission, 0.1f * i, 0);
			Picture(slot, "Slot");
			Mission m = slot.AddComponent<Mission>();
			m.INDEXMISSION = i;
			m.GUIMission = MissionIcons();
			Picture(Obj("True", slot), "MissionTrue");
			Picture(Obj("False", slot), "MissionFalse");
			Text(Obj("Text", slot), "");
		}

		GameObject state = Obj("GUI-State", null, 0, 0.5f);
		GUIText score = Text(Obj("AmountScore", state), "0");
		GameObject shadow = Obj("ScoreShadow", state);
		Text(shadow, "0");
		shadow.AddComponent<CopyText>().gt = score;
		// The name is kept as "GUI-Puased"; Pause and Play hold its transform and the state
		// panel's through fields.
		GameObject puased = Obj("GUI-Puased", null, 1.5f, 0);
		Button<Paused>("Pause", state, 0.9f, 0.9f).guiPuase = puased.transform;
		for (int i = 1; i <= 3; i++) {
			GameObject heart = Obj("Heart" + i, state, 0.05f * i, 0.9f);
			Picture(heart, "Heart");
			heart.AddComponent<GUIHeart>().heartIndex = i;
		}
		GameObject berserk = Obj("Berserk", state, 0.3f, 0.9f);
		Picture(berserk, "Berserk");
		berserk.AddComponent<GUIBerserkStatus>();
		Text(Obj("Text", berserk), "");
		GameObject compass = Obj("Compass", state, 100, 50);
		RotatableGuiItem rotated = compass.AddComponent<RotatableGuiItem>();
		rotated.texture = (Texture2D)Tex("Compass");
		rotated.angle = 30;
		GameObject frame = Obj("Frame", state);
		Picture(frame, "Frame", 548, 100);
		frame.AddComponent<FixGUITexture>();

		GameObject failed = Obj("GUI-Failed", null, 1, 0);
		failed.AddComponent<AudioSource>().clip = Clip("Fail");
		Button<Replay>("Replay", failed);
		Button<ToSubMap>("Map", failed).mapName = "Map1";

		GameObject passed = Obj("GUI-Passed", null, 1, 0);
		passed.AddComponent<AudioSource>().clip = Clip("Pass");
		GameObject high = Obj("HighScore", passed);
		Text(high, "");
		high.AddComponent<ShowHighScore>();
		for (int i = 1; i <= 3; i++) { CrystalIcon(passed, i, false); }
		Button<Next>("Next", passed).ac = Clip("Credits Music");
		Button<Replay>("Replay", passed);
		Button<ToSubMap>("Map", passed).mapName = "Map1";
		Button<TotalScore>("Total", passed);

		// Replay and Map buttons exist under GUI-Failed, GUI-Passed and this pause panel, so
		// Game.Find needs a path such as GUI-Passed/Replay to pick one.
		Play play = Button<Play>("Play", puased);
		play.guiState = state.transform;
		Button<Replay>("Replay", play.gameObject);
		Button<ToSubMap>("Map", puased).mapName = "Map1";

		// Only Stage2 gets the fire, lightning and ice floor.
		if (stage == 2) {
			Firer firer = Obj("Firer", null, 2, 0, 2).AddComponent<Firer>();
			firer.ptc_Fire = (GameObject)Resources.Load("Fire");
			firer.startTime = 1;
			firer.deleyTime = 2;
			GameObject lightning = Obj("Lightning");
			// The lightning's two points are its children, Point1 and Point2.
			lightning.AddComponent<LightningScript>().timeDely = 3;
			Obj("Point1", lightning, -1, 0.5f, 1);
			Obj("Point2", lightning, 1, 0.5f, 3);
			GameObject ice = Obj("IceFloor", null, 1, 0.5f, -1);
			ice.AddComponent<IceFloor>();
			ice.AddComponent<AudioSource>().clip = Clip("Ice");
			Solid(ice, 0.5f);
		}
		// Returned so Boss can change the stage it builds.
		return li;
	}

	/// <summary>
	/// The boss stage: a stage without monsters of its own, plus the boss, its bar, its floor and
	/// four respawn points for its switches and waves.
	/// </summary>
	static void Boss () {
		// Passing 76 skips the crystal, and zeroing min and max leaves the boss with no normal
		// monsters.
		LevelInitial li = Stage(76);
		li.minMonster = 0;
		li.maxMonster = 0;
		GameObject points = Obj("BossPoints");
		Obj("Point1", points, -2, 0, -3);
		Obj("Point2", points, 2, 0, -3);
		Obj("Point3", points, -3, 0, 2);
		Obj("Point4", points, 3, 0, 1);
		GameObject boss = Obj("Boss", null, 0, 10, 3);
		BossScript b = boss.AddComponent<BossScript>();
		// The bar is a root object at world (0, -10, 0), not a child of the boss.
		b.barArea = Obj("Bar", null, 0, -10, 0).transform;
		b.barArea.gameObject.AddComponent<BarArea>();
		b.rootRespawnPoint = points.transform;
		b.score = 1000;
		b.lm = -1;
		boss.AddComponent<Animation>();
		boss.AddComponent<Rigidbody>();
		Solid(boss, 1);
		boss.AddComponent<AudioSource>().clip = Clip("BossDie");
		// The body has the same name as the boss object, so "Boss/Boss" reaches it.
		GameObject body = Obj("Boss", boss);
		body.AddComponent<SkinnedMeshRenderer>().material.shader = Shader.Find("Diffuse");
		body.AddComponent<ShaderEnemy>();
		GameObject floor = Obj("Floor");
		floor.AddComponent<Renderer>();
		floor.AddComponent<FloorBoss>();
	}
}
