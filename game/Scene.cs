// Builds what the game's Unity scene and prefabs held: camera, runners, chaser, generators, menus.
// Art is left blank: textures, materials and clips are placeholders with names only.
// Menu items are children whose position x, y are screen units (0..1, origin bottom-left).
using System.Collections.Generic;
using UnityEngine;

public static class Scene
{
	/// <summary>
	/// Builds the whole scene in one call. The eagle prefab is made first because each runner and
	/// the run menu keep a reference to it. The menus are made last so GameLogic can be given the
	/// full menu array.
	/// </summary>
	public static void Build()
	{
		Obj("GameData").AddComponent<GameData>();
		GameLogic logic = Obj("GameLogic").AddComponent<GameLogic>();
		Obj("ScreenScaler").AddComponent<ScreenScaler>();

		// The "eagle" tag is one of the tags GameLogic.ClearAll destroys when a run ends.
		GameObject eagle = Prefab(Obj("eagle"), "eagle");
		eagle.AddComponent<EagleController>();

		// The three runners are separate prefabs that share the same eagle prefab. CameraControl
		// receives all three.
		GameObject tombik = Runner("tombik", eagle), girl = Runner("girl", eagle), fox = Runner("fox", eagle);
		// These runner models are shown by the runners screen and the game over screen. They carry
		// only an Animator.
		GameObject guiTombik = Model("guiTombik"), guiGirl = Model("guiGirl"), guiFox = Model("guiFox");

		BuildCamera(tombik, girl, fox);
		BuildMoruk();
		BuildGround();
		BuildBarriers();

		CurvedControls curved = Obj("CurvedControls").AddComponent<CurvedControls>();
		// The three materials are named ground, barrier and sky, in that order.
		curved.Mats = new Material[] { Mat("ground"), Mat("barrier"), Mat("sky") };

		BuildProcessControl();

		var menus = new List<GameObject>();
		menus.Add(MainMenu());
		menus.Add(RunMenu(eagle));
		menus.Add(GameOverMenu(guiTombik, guiGirl, guiFox));
		menus.Add(PauseMenu());
		menus.Add(MeMenu(guiTombik, guiGirl, guiFox));
		menus.Add(ShopMenu());
		menus.Add(FriendsMenu());
		menus.Add(MissionMenu());
		// The order of this array does not matter. GameLogic picks a menu by its MenuStateId, not
		// by its index.
		logic.menus = menus.ToArray();
		// Every menu starts hidden. GameLogic.showMenu then turns on the one whose MenuStateId
		// matches the current state, which is 4 (the main menu) at first. States 1, 2, 9 and 10
		// have no menu, so nothing is shown in them.
		foreach (GameObject m in menus)
			m.SetActive(false);
	}

	// ---- helpers ----

	static GameObject Obj(string name, GameObject parent = null, float x = 0f, float y = 0f, float z = 0f)
	{
		var go = new GameObject(name);
		if (parent != null)
			go.transform.parent = parent.transform;
		// The position is set after parenting, so it is local to the parent. For menu items these
		// x and y values are screen units measured from the menu root.
		go.transform.localPosition = new Vector3(x, y, z);
		return go;
	}

	static GameObject Prefab(GameObject go, string tag = null)
	{
		if (tag != null)
			go.tag = tag;
		// The tag is set before the object becomes a prefab, so every copy made from it carries
		// the tag.
		return Engine.Prefab(go);
	}

	static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool trigger = false)
	{
		BoxCollider b = go.AddComponent<BoxCollider>();
		b.center = center;
		b.size = size;
		b.isTrigger = trigger;
		return b;
	}

	static CapsuleCollider Capsule(GameObject go)
	{
		CapsuleCollider c = go.AddComponent<CapsuleCollider>();
		// A 2-high capsule centred 1 up spans y 0 to 2, so its bottom is at the object's origin.
		// Direction 1 is the Y axis.
		c.center = new Vector3(0f, 1f, 0f);
		c.radius = 0.4f;
		c.height = 2f;
		c.direction = 1;
		return c;
	}

	static Texture Img(string name)
	{
		return new Texture2D(4, 4) { name = name };
	}

	static Material Mat(string name)
	{
		return new Material() { name = name };
	}

	static AudioClip Clip(string name)
	{
		return new AudioClip() { name = name };
	}

	static AudioSource Sound(GameObject go, string clip, bool loop = false)
	{
		AudioSource s = go.AddComponent<AudioSource>();
		// A null name gives an AudioSource that has no clip.
		s.clip = clip == null ? null : Clip(clip);
		s.loop = loop;
		return s;
	}

	static GUIStyle Style(string name, int fontSize = 20)
	{
		return new GUIStyle() { name = name, fontSize = fontSize };
	}

	// A screen texture centred on (x, y) in screen units, w x h pixels.
	static GUITexture Tex(GameObject parent, string name, float x, float y, float w, float h)
	{
		GUITexture t = Obj(name, parent, x, y).AddComponent<GUITexture>();
		t.texture = Img(name);
		// The inset is centred on the object's position. With the default 120 by 60 the inset is
		// (-60, -30, 120, 60), so (x, y) is the button's centre.
		t.pixelInset = new Rect(-w / 2f, -h / 2f, w, h);
		// A mid-grey colour leaves a GUITexture's image untinted.
		t.color = new Color(0.5f, 0.5f, 0.5f, 1f);
		return t;
	}

	static GameObject Btn(GameObject parent, string name, float x, float y, float w = 120f, float h = 60f)
	{
		GUITexture t = Tex(parent, name, x, y, w, h);
		// Each button's click handler points at the button's own texture.
		t.gameObject.AddComponent<ButtonClickEvent>().button = t;
		return t.gameObject;
	}

	static EasyFontTextMesh Txt(GameObject parent, string name, float x, float y, string text = "")
	{
		EasyFontTextMesh m = Obj(name, parent, x, y).AddComponent<EasyFontTextMesh>();
		m.Text = text;
		return m;
	}

	static T Menu<T>(string name, int state) where T : BaseMenuControl
	{
		T menu = Obj(name).AddComponent<T>();
		// MenuStateId is the GameLogic state in which this menu is shown.
		menu.MenuStateId = state;
		menu.isAnimEnabled = true;
		return menu;
	}

	// ---- characters ----

	static GameObject Runner(string name, GameObject eagle)
	{
		GameObject go = Obj(name);
		go.AddComponent<Rigidbody>();
		Capsule(go);
		go.AddComponent<Animator>();
		GameObject storm = Obj("storm", go);
		for (int i = 0; i < 3; i++)
		{
			// The three whirlwinds sit 0.5 up, at z 3, 5 and 7 behind-to-ahead of the runner's
			// origin (3 + 2 × i). Each has a trigger box 1.8 wide, 2 high and 2 long.
			GameObject w = Obj("whirlwind" + (i + 1), storm, 0f, 0.5f, 3f + 2f * i);
			w.AddComponent<StromFollow>();
			Box(w, new Vector3(0f, 0.5f, 0f), new Vector3(1.8f, 2f, 2f), true);
		}
		// The storm starts hidden and is reached through the controller's storm field.
		storm.SetActive(false);
		TombikController tc = go.AddComponent<TombikController>();
		tc.storm = storm;
		tc.eaglePrefab = eagle;
		// The "Player" tag is given to the runner prefab and so to every copy of it.
		return Prefab(go, "Player");
	}

	// The runner models shown by the runners and game over screens.
	static GameObject Model(string name)
	{
		GameObject go = Obj(name);
		go.AddComponent<Animator>();
		return Prefab(go);
	}

	static void BuildCamera(GameObject tombik, GameObject girl, GameObject fox)
	{
		// The camera starts 3 up and 5 behind the origin, tilted 10 degrees down. GameLogic and
		// GroundGenerator look it up by the name "Main Camera".
		GameObject cam = Obj("Main Camera", null, 0f, 3f, -5f);
		cam.tag = "MainCamera";
		cam.transform.rotation = Quaternion.Euler(10f, 0f, 0f);
		Sound(cam, "music", true);
		Animation anim = cam.AddComponent<Animation>();
		// The intro clip lasts 1.5 seconds and does not start on its own. GameLogic's state 1
		// waits until the clip has played before the run begins.
		anim.clip = new AnimationClip("intro", 1.5f);
		anim.playAutomatically = false;
		AudioHighPassFilter filter = cam.AddComponent<AudioHighPassFilter>();

		CameraControl cc = cam.AddComponent<CameraControl>();
		// An effect's place in this list is its index in soundEffects. Inserting a name here moves
		// every effect that comes after it.
		string[] names = { "coin", "jump", "zipzipJump", "crouch", "crash", "toLeft", "toRight", "bonus", "surprise", "moruk", "fart" };
		cc.soundEffects = new AudioClip[names.Length];
		for (int i = 0; i < names.Length; i++)
			cc.soundEffects[i] = Clip(names[i]);
		cc.mainCharacterPrefab = tombik;
		cc.girlCharacterPrefab = girl;
		cc.foxCharacterPrefab = fox;
		// The health cloud hangs 1 below and 3 in front of the camera, so it moves with the
		// camera.
		cc.healthCloudPSys = Obj("healthCloud", cam, 0f, -1f, 3f).AddComponent<ParticleSystem>();
		GameObject water = Obj("water");
		water.AddComponent<ParticleSystem>();
		cc.water = Prefab(water);
		cc.hpFilter = filter;
		cc.tornadoSound = Sound(Obj("tornadoSound", cam), "tornado", true);
		// The coin-collect source is made without a clip.
		cc.collectCoinSound = Sound(Obj("collectCoinSound", cam), null);
	}

	static void BuildMoruk()
	{
		// The chaser starts 1 up and 8.3 behind z 0, where the runners are made.
		GameObject moruk = Obj("Moruk", null, 0f, 1f, -8.3f);
		moruk.AddComponent<Rigidbody>();
		Capsule(moruk);
		moruk.AddComponent<Animator>();
		MorukController mc = moruk.AddComponent<MorukController>();
		mc.shadow = Obj("shadow", moruk);
	}

	// ---- track ----

	static GameObject Ground(string name, float x0, float x1, float x2 = 0f, float x3 = 0f)
	{
		GameObject go = Obj(name);
		// The ground's top is at y 0 (a 1-thick box centred at -0.5). It is 60 long, matching
		// GroundGenerator's pieceLength. For place1Left (-3, 1) the box is centred at x -1 and is
		// 4 wide.
		Box(go, new Vector3((x0 + x1) / 2f, -0.5f, 0f), new Vector3(x1 - x0, 1f, 60f));
		// A second span is built only when x3 > x2. For place1v2 (-3, -1, 1, 3) this gives two
		// side strips with a gap in the middle lane.
		if (x3 > x2)
			Box(Obj(name, go), new Vector3((x2 + x3) / 2f, -0.5f, 0f), new Vector3(x3 - x2, 1f, 60f));
		// Where a lane has no ground, the sea: a trigger the runner falls through, so that
		// BarrierGenerator's ray down the middle lane still reads the piece's name.
		if (x0 > -3f || x1 < 3f)
			Box(go, new Vector3(0f, -2.5f, 0f), new Vector3(6f, 1f, 60f), true);
		return Prefab(go);
	}

	static void BuildGround()
	{
		GroundGenerator gg = Obj("GroundGenerator").AddComponent<GroundGenerator>();
		// Names matter here. GroundGenerator looks up place1 by name, keeps two pieces whose names
		// start with "bridge" from following each other, and names every copy after its prefab. If
		// no piece is named place1, index 0 is used as the fallback.
		gg.groundPrefabs = new GameObject[] {
			Ground("place1", -3f, 3f), Ground("place1Left", -3f, 1f), Ground("place1Right", -1f, 3f),
			Ground("place1v2", -3f, -1f, 1f, 3f), Ground("place3", -3f, 3f), Ground("place4", -3f, 3f),
			Ground("place5", -3f, 3f), Ground("bridge", -1f, 1f), Ground("bridgeLeft", -3f, -1f),
			Ground("bridgeRight", 1f, 3f), Ground("bridgeSeaLeft", -3f, -1f), Ground("bridgeSeaRight", 1f, 3f)
		};

		GameObject board = Obj("friendBoard");
		FriendBoard fb = board.AddComponent<FriendBoard>();
		// The board's text holder stands 2.5 up, and the score text sits 0.6 above the holder.
		GameObject holder = Obj("scoreTextHolder", board, 0f, 2.5f, 0f);
		fb.scoreTextHolder = holder.transform;
		fb.friendScoreText = Txt(holder, "friendScoreText", 0f, 0.6f);
		fb.picPlane = Obj("picPlane", holder);
		fb.picPlane.AddComponent<MeshRenderer>().material = Mat("friendPic");
		gg.friendBoardPrefab = Prefab(board);
	}

	static GameObject Barrier(string name, Vector3 center, Vector3 size, string tag = "barrier")
	{
		// A barrier is not yet a prefab. Callers add their components first and then wrap it in
		// Prefab. The default tag "barrier" is one of the tags ClearAll destroys.
		GameObject go = Obj(name);
		Box(go, center, size);
		go.tag = tag;
		return go;
	}

	static GameObject Coin(string name, GameObject parent = null, float z = 0f)
	{
		GameObject c = Obj(name, parent, 0f, 0f, z);
		c.tag = "credit";
		// A coin's trigger is a 0.8 cube centred 0.75 up. Its "credit" tag is also destroyed by
		// ClearAll.
		Box(c, new Vector3(0f, 0.75f, 0f), new Vector3(0.8f, 0.8f, 0.8f), true);
		c.AddComponent<creditControl>();
		c.AddComponent<CreditRotateControl>();
		return c;
	}

	static GameObject Bonus(string tag)
	{
		GameObject b = Obj(tag);
		// Each bonus is named and tagged the same. Its tags are the ones ClearAll hands back to
		// ObjectPooling instead of destroying.
		b.tag = tag;
		Box(b, new Vector3(0f, 0.75f, 0f), new Vector3(1f, 1.5f, 1f), true);
		BonusControl bc = b.AddComponent<BonusControl>();
		bc.bonus = Obj("bonus", b, 0f, 0.75f, 0f).transform;
		bc.bonusBg = Obj("bonusBg", b, 0f, 0.75f, 0.1f).transform;
		return Prefab(b);
	}

	static void BuildBarriers()
	{
		// A low barrier spans y 0 to 0.8, for jumping over. A high one spans 1.6 to 3.0, for
		// crouching under. A block spans 0 to 2.5. All are 1.6 wide, inside ground spans that step
		// by 2.
		Vector3 centerLow = new Vector3(0f, 0.4f, 0f), sizeLow = new Vector3(1.6f, 0.8f, 1f);
		Vector3 centerHigh = new Vector3(0f, 2.3f, 0f), sizeHigh = new Vector3(1.6f, 1.4f, 1f);
		Vector3 centerBlock = new Vector3(0f, 1.25f, 0f), sizeBlock = new Vector3(1.6f, 2.5f, 1.5f);

		GameObject coinArc = Coin("creditArc");
		coinArc.AddComponent<CreditDynamicControl>();
		// Because it is tagged "credit", every copy of the coin arc is removed by ClearAll.
		coinArc = Prefab(coinArc, "credit");
		// a low barrier that lays a coin arc over itself in wide areas
		GameObject low = Barrier("barrierLow", centerLow, sizeLow);
		low.AddComponent<SinCreditGenerator>().creditPrefab = coinArc;
		low = Prefab(low);
		GameObject lowPlain = Prefab(Barrier("barrierLowPlain", centerLow, sizeLow));
		GameObject high = Prefab(Barrier("barrierHigh", centerHigh, sizeHigh));
		GameObject rock = Prefab(Barrier("barrierRock", centerBlock, sizeBlock));
		GameObject wall = Prefab(Barrier("barrierWall", centerBlock, sizeBlock));
		// The stack's box runs from z 0 to 8 (centred at 4, 8 long), so it reaches forward from
		// where it is placed.
		GameObject istif = Prefab(Barrier("istif", new Vector3(0f, 1.25f, 4f), new Vector3(1.6f, 2.5f, 8f)));
		// The ramp is 0.5 high and 3 long. It carries its own "barrierRamp" tag, which ClearAll
		// also destroys.
		GameObject ramp = Prefab(Barrier("ramp", new Vector3(0f, 0.25f, 0f), new Vector3(1.6f, 0.5f, 3f), "barrierRamp"));

		GameObject varil = Barrier("varil", new Vector3(0f, 0.5f, 0f), new Vector3(1.2f, 1f, 1f));
		// The two barrels and the cart get Rigidbodies in addition to their own control
		// components.
		varil.AddComponent<Rigidbody>();
		varil.AddComponent<varilControl>();
		varil = Prefab(varil);
		GameObject varil2 = Barrier("varil2", new Vector3(0f, 0.5f, 0f), new Vector3(1.2f, 1f, 1f));
		varil2.AddComponent<Rigidbody>();
		varil2.AddComponent<Varil2Control>();
		varil2 = Prefab(varil2);

		GameObject cart = Barrier("cart", new Vector3(0f, 1f, 0f), new Vector3(1.6f, 2f, 2.5f));
		cart.AddComponent<Rigidbody>();
		cart.AddComponent<CartControl>();
		Obj("wheel", cart, 0f, 0.3f, 0.8f).AddComponent<WheelRotation>();
		cart = Prefab(cart);

		GameObject cow = Barrier("cow", new Vector3(0f, 0.75f, 0f), new Vector3(1.6f, 1.5f, 2f));
		// The cow's sound source is made on the cow itself and handed to its sound control.
		cow.AddComponent<CowSoundControl>().cowSound = Sound(cow, "cow");
		cow = Prefab(cow);

		GameObject box5 = Obj("creditBox5small");
		box5.AddComponent<CreditDynamicControl>();
		for (int i = 0; i < 5; i++)
			Coin("credit", box5, -3f + 1.5f * i);

		// The BarrierGenerator starts half a unit down and 40 ahead.
		GameObject bgo = Obj("BarrierGenerator", null, 0f, -0.5f, 40f);
		BarrierGenerator bg = bgo.AddComponent<BarrierGenerator>();
		// indexes: 0 jumpable, 1 and 2 blocks, 3 crouch under, 4 rolling into a free lane, 5 the stack
		bg.barrierPrefabsPlace1 = new GameObject[] { low, rock, wall, high, varil, istif };
		bg.barrierPrefabsPlace5 = new GameObject[] { low, rock, cow, high, varil2, istif };
		bg.barrierPrefabsPlace2 = new GameObject[] { lowPlain, high };
		bg.barrierPrefabsPlace2v2 = new GameObject[] { lowPlain, high };
		// place3: 2 is the stack; place4: 0 a block, 1 and 2 moving into a free lane
		bg.barrierPrefabsPlace3 = new GameObject[] { lowPlain, ramp, istif };
		bg.barrierPrefabsPlace4 = new GameObject[] { rock, cart, varil2 };
		bg.creditBox5small = Prefab(box5);
		bg.zipzip = Bonus("zipzip");
		bg.magnetic = Bonus("magnetic");
		bg.x2 = Bonus("x2");
		bg.health = Bonus("health");
		bg.headStart = Bonus("headStart");
	}

	// Power-up icons with their timer bars, stacked up from the bottom left by ProcessControl.
	static void BuildProcessControl()
	{
		// The root sits at the screen centre (0.5, 0.5), so its children are placed relative to
		// that point.
		GameObject root = Obj("ProcessControl", null, 0.5f, 0.5f, 0f);
		ProcessControl pc = root.AddComponent<ProcessControl>();
		GameObject[] icons = new GameObject[5];
		Transform[] bars = new Transform[5];
		string[] names = { "magnetic", "x2", "zipzip", "headStart", "storm" };
		for (int i = 0; i < 5; i++)
		{
			// Icons sit at screen x 0.08 (0.5 - 0.42). Their y rises by 0.07 from about 0.035. For
			// example, i = 4 gives -0.4654202 + 0.28 = -0.1854, which is about 0.315 on screen.
			// Each icon starts hidden.
			icons[i] = Tex(root, names[i] + "Icon", -0.42f, -0.4654202f + 0.07f * i, 40f, 40f).gameObject;
			bars[i] = Tex(icons[i], names[i] + "Bar", 0.2f, 0f, 130f, 16f).transform;
			// Each bar sits 0.2 right of its icon. Its x scale starts at 0.27.
			bars[i].localScale = new Vector3(0.27f, 1f, 1f);
			icons[i].SetActive(false);
		}
		// Each icon is paired with the bar of the same index in names.
		pc.magnetic = icons[0]; pc.magneticProc = bars[0];
		pc.x2 = icons[1]; pc.x2Proc = bars[1];
		pc.zipzip = icons[2]; pc.zipzipProc = bars[2];
		pc.headStart = icons[3]; pc.headStartProc = bars[3];
		pc.storm = icons[4]; pc.stormProc = bars[4];
	}

	// ---- menus ----

	static GameObject MainMenu()
	{
		// State 4 is the starting state, so this is the first menu shown.
		MainMenu m = Menu<MainMenu>("MainMenu", 4);
		GameObject r = m.gameObject;
		m.creditText = Txt(r, "creditText", 0.8f, 0.93f);
		m.friendsBtn = Btn(r, "friendsBtn", 0.2f, 0.88f);
		m.missionBtn = Btn(r, "missionBtn", 0.15f, 0.35f);
		m.playBtn = Btn(r, "playBtn", 0.5f, 0.35f, 160f, 80f);
		m.mailBtn = Btn(r, "mailBtn", 0.85f, 0.35f);
		m.meBtn = Btn(r, "meBtn", 0.2f, 0.15f);
		m.ShopBtn = Btn(r, "ShopBtn", 0.5f, 0.15f);
		m.SettingsBtn = Btn(r, "SettingsBtn", 0.8f, 0.15f);
		m.windowBg = Img("windowBg");
		m.rowBg = Img("rowBg");
		m.checkedTexture = Img("checked");
		m.unCheckedTexture = Img("unChecked");
		m.closeBtnStyle = Style("closeBtnStyle");
		m.acceptBtnStyle = Style("acceptBtnStyle");
		m.normalLabelStyle = Style("normalLabelStyle");
		m.checkBoxStyle = Style("checkBoxStyle");
		m.rowColor = new Color(0.9f, 0.9f, 0.9f, 1f);
		m.row2Color = new Color(1f, 0.95f, 0.7f, 1f);
		m.rowFontColor = new Color(0.2f, 0.2f, 0.2f, 1f);
		m.row2FontColor = new Color(0.5f, 0.1f, 0.1f, 1f);
		m.settingsFontColor = new Color(0.3f, 0.2f, 0.1f, 1f);
		return r;
	}

	static GameObject RunMenu(GameObject eagle)
	{
		// The run menu belongs to state 0, the run itself.
		RunMenu m = Menu<RunMenu>("RunMenu", 0);
		GameObject r = m.gameObject;
		m.creditText = Txt(r, "creditText", 0.12f, 0.95f);
		m.distanceText = Txt(r, "distanceText", 0.5f, 0.95f);
		m.healthText = Txt(r, "healthText", 0.12f, 0.90f);
		m.stormText = Txt(r, "stormText", 0.12f, 0.85f);
		m.pauseBtn = Btn(r, "pauseBtn", 0.9f, 0.94f, 80f, 80f);
		// The head-start button has its own container so the container can be shown or hidden
		// without touching the rest of the menu.
		m.headStartContainer = Obj("headStartContainer", r);
		m.headStartBtn = Btn(m.headStartContainer, "headStartBtn", 0.85f, 0.2f, 100f, 100f);
		m.eaglePrefab = eagle;
		return r;
	}

	static GameObject GameOverMenu(GameObject guiTombik, GameObject guiGirl, GameObject guiFox)
	{
		// The game over menu belongs to state 3. GameLogic's endRun leads here unless every
		// mission was done.
		GameOverMenu m = Menu<GameOverMenu>("GameOverMenu", 3);
		GameObject r = m.gameObject;
		m.scoreTitleText = Txt(r, "scoreTitleText", 0.25f, 0.92f);
		m.scoreText = Txt(r, "scoreText", 0.7f, 0.92f);
		m.earnedText = Txt(r, "earnedText", 0.7f, 0.86f);
		m.bestTitleText = Txt(r, "bestTitleText", 0.25f, 0.80f);
		m.bestText = Txt(r, "bestText", 0.7f, 0.80f);
		m.multiTitleText = Txt(r, "multiTitleText", 0.25f, 0.74f);
		m.multiText = Txt(r, "multiText", 0.7f, 0.74f);
		m.mainBtn = Btn(r, "mainBtn", 0.2f, 0.1f);
		m.playBtn = Btn(r, "playBtn", 0.5f, 0.1f);
		m.shareBtn = Btn(r, "shareBtn", 0.8f, 0.1f);
		m.guiMainCharacter = guiTombik;
		m.guiGirlCharacter = guiGirl;
		m.guiFoxCharacter = guiFox;
		m.rowLabelStyle = Style("rowLabelStyle");
		m.connFaceBtnStyle = Style("connFaceBtnStyle");
		m.closeBtnStyle = Style("closeBtnStyle");
		m.recommendFbBtnStyle = Style("recommendFbBtnStyle");
		m.dialogLabelStyle = Style("dialogLabelStyle");
		m.shareBtnStyle = Style("shareBtnStyle");
		m.rowBg = Img("rowBg");
		m.windowBg = Img("windowBg");
		m.creditLogo = Img("creditLogo");
		m.picBg = Img("picBg");
		return r;
	}

	static GameObject PauseMenu()
	{
		// The pause menu belongs to state 7.
		PauseMenu m = Menu<PauseMenu>("PauseMenu", 7);
		GameObject r = m.gameObject;
		m.pausedText = Txt(r, "pausedText", 0.5f, 0.9f);
		m.scoreTitleText = Txt(r, "scoreTitleText", 0.3f, 0.82f);
		m.scoreText = Txt(r, "scoreText", 0.7f, 0.82f);
		m.resumeBtn = Btn(r, "resumeBtn", 0.5f, 0.72f, 160f, 80f);
		m.mainBtn = Btn(r, "mainBtn", 0.25f, 0.15f);
		m.SettingsBtn = Btn(r, "SettingsBtn", 0.75f, 0.15f);
		m.closeBtnStyle = Style("closeBtnStyle");
		m.normalLabelStyle = Style("normalLabelStyle");
		m.checkBoxStyle = Style("checkBoxStyle");
		m.windowBg = Img("windowBg");
		return r;
	}

	static GameObject MeMenu(GameObject guiTombik, GameObject guiGirl, GameObject guiFox)
	{
		// The runners screen belongs to state 5.
		MeMenu m = Menu<MeMenu>("MeMenu", 5);
		GameObject r = m.gameObject;
		m.backBtn = Btn(r, "backBtn", 0.15f, 0.92f);
		m.creditText = Txt(r, "creditText", 0.8f, 0.93f);
		m.leftBtn = Btn(r, "leftBtn", 0.1f, 0.6f, 80f, 80f);
		m.rightBtn = Btn(r, "rightBtn", 0.9f, 0.6f, 80f, 80f);
		m.ticketText = Txt(r, "ticketText", 0.5f, 0.35f);
		m.selectBtn = Btn(r, "selectBtn", 0.5f, 0.25f, 200f, 60f);
		// The text is a child of the button at local (0, 0), so it sits on the button's centre.
		m.selectBtnText = Txt(m.selectBtn, "selectBtnText", 0f, 0f);
		m.selectBtnTextObj = m.selectBtnText.gameObject;
		m.buyBtnContainer = Obj("buyBtnContainer", r);
		m.buyBtn = Btn(m.buyBtnContainer, "buyBtn", 0.4f, 0.12f);
		m.buyPriceText = Txt(m.buyBtnContainer, "buyPriceText", 0.7f, 0.12f);
		m.guiMainCharacterPrefab = guiTombik;
		m.guiGirlCharacterPrefab = guiGirl;
		m.guiFoxCharacterPrefab = guiFox;
		GUISkin skin = new GUISkin();
		skin.button = Style("button", 22);
		skin.customStyles = new GUIStyle[] { Style("custom", 22) };
		m.guiSkin = skin;
		m.windowBg = Img("windowBg");
		m.rowBg2Texture = Img("rowBg2");
		m.priceLabelStyle = Style("priceLabelStyle");
		m.buyBtnStyle = Style("buyBtnStyle");
		m.closeBtnStyle = Style("closeBtnStyle");
		return r;
	}

	static GameObject ShopMenu()
	{
		// The shop belongs to state 6.
		ShopMenu m = Menu<ShopMenu>("ShopMenu", 6);
		GameObject r = m.gameObject;
		m.creditText = Txt(r, "creditText", 0.8f, 0.95f);
		m.backBtn = Btn(r, "backBtn", 0.15f, 0.06f);
		m.windowBg = Img("windowBg");
		m.rowBg2Texture = Img("rowBg2");
		m.priceLabelStyle = Style("priceLabelStyle");
		m.buyBtnStyle = Style("buyBtnStyle");
		return r;
	}

	static GameObject FriendsMenu()
	{
		// The friends menu belongs to state 8.
		FriendsMenu m = Menu<FriendsMenu>("FriendsMenu", 8);
		GameObject r = m.gameObject;
		m.backBtn = Btn(r, "backBtn", 0.5f, 0.08f);
		m.rowLabelStyle = Style("rowLabelStyle");
		m.connFaceBtnStyle = Style("connFaceBtnStyle");
		m.rowBg = Img("rowBg");
		m.picBg = Img("picBg");
		return r;
	}

	static GameObject MissionMenu()
	{
		// The missions menu belongs to state 11, which endRun enters when a run completes every
		// mission.
		MissionMenu m = Menu<MissionMenu>("MissionMenu", 11);
		GameObject r = m.gameObject;
		m.title1 = Txt(r, "title1", 0.5f, 0.86f);
		m.title2 = Txt(r, "title2", 0.5f, 0.80f);
		m.title3 = Txt(r, "title3", 0.5f, 0.68f);
		m.title4 = Txt(r, "title4", 0.5f, 0.62f);
		m.bonusBg = Tex(r, "bonusBg", 0.5f, 0.42f, 200f, 200f).gameObject;
		m.valueText = Txt(r, "valueText", 0.5f, 0.42f);
		m.backBtn = Btn(r, "backBtn", 0.5f, 0.1f);
		return r;
	}
}
