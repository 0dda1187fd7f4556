// The start (not Unity's code): plays Unity's part for the game in src/ — builds each scene's root objects and its
// inspector settings, runs frames on the simulated clock and turns typed lines on stdin into a player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityStandIn;

public static class Host
{
	static bool online = true, localData;
	static string sheetsUrl;
	static SheetServer sheets;
	static GameServer game;
	static bool started;
	// Where the host prints; tests read it.
	public static System.IO.TextWriter Out = Console.Out;

	static void Main(string[] args)
	{
		Start(args);
		string line;
		while (!Engine.QuitRequested && (line = Console.ReadLine()) != null && Input(line)) { }
		Engine.QuitRequested = true;
		Engine.Step();
		Stop();
	}

	// Sets the folders and settings, starts the server stand-ins and loads the first scene.
	public static void Start(params string[] args)
	{
		string save = "save", first = "LogoScene";
		online = true;
		localData = false;
		for (int i = 0; i < args.Length; i++)
			if (args[i] == "--offline") online = false;
			else if (args[i] == "--local") localData = true;
			else if (args[i] == "--save") save = args[++i];
			else if (args[i] == "--scene") first = args[++i];
		Engine.Reset(true);
		Engine.QuitRequested = false;
		// A start is a new process: the game's plain C# singletons (tables, progress) start over (a test's restart too).
		foreach (Type t in new[] { typeof(GameData), typeof(PersistData) }) t.GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Activator.CreateInstance(t, true));
		// The table cache goes to Application.dataPath + "/Resources/Data" and is read from ResourcesPath/Data, so
		// Resources is the app folder's copy of the repo's Resources/ (as in Unity, dataPath/Resources). As on a phone the
		// app folder lies apart from the save folder (persistentDataPath): DIR.data beside DIR, which a data reset leaves.
		Engine.PersistentDataPath = Path.GetFullPath(save);
		Engine.DataPath = Engine.PersistentDataPath + ".data";
		string repoResources = Engine.FindResources();
		Engine.ResourcesPath = Path.Combine(Engine.DataPath, "Resources");
		foreach (string f in Directory.GetFiles(repoResources, "*", SearchOption.AllDirectories))
		{
			string to = Path.Combine(Engine.ResourcesPath, Path.GetRelativePath(repoResources, f));
			Directory.CreateDirectory(Path.GetDirectoryName(to));
			File.Copy(f, to, true);
		}
		Engine.LayerNames[8] = "UnitLayer";
		Engine.LayerNames[9] = "MonsterLayer";
		sheets = StandInServers.StartSheets(0, null);
		sheetsUrl = "http://127.0.0.1:" + sheets.Port + "/";
		ClientManager.Instance.Disconnect(); // its socket is static: a start (a test's restart) begins without the last start's, as a new process does
		ClientManager.Instance.addr_live = "127.0.0.1";
		if (online) ClientManager.Instance.port_live = (game = StandInServers.StartGame(0, Path.Combine(Engine.PersistentDataPath, "accounts.json"))).Port;
		RegisterScenes();
		if (!started) SceneManager.sceneLoaded += (s, m) => Out.WriteLine("[scene " + s.name + "]");
		started = true;
		Engine.LoadScene(first);
	}

	public static void Stop()
	{
		if (sheets != null) sheets.Stop();
		if (game != null) game.Stop();
		sheets = null;
		game = null;
	}

	// One typed line: a player's input. False once the app has quit (the line `quit`, or the game's Application.Quit).
	public static bool Input(string line)
	{
		string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		Out.WriteLine("> " + line.Trim());
		GameObject go = w.Length > 1 ? GameObject.Find(w[1]) : null;
		if (w.Length > 1 && go == null && (w[0] == "tap" || w[0] == "show" || w[0] == "type")) Out.WriteLine("no active object " + w[1]);
		else if (w[0] == "tap" && w.Length < 3 && go.GetComponentsInChildren<UnityEngine.UI.Button>().Length > 0) go.GetComponentsInChildren<UnityEngine.UI.Button>()[0].onClick.Invoke();
		else if (w[0] == "tap") Receiver(go, w.Length > 2 ? w[2] : "OnClick").SendMessage(w.Length > 2 ? w[2] : "OnClick", go);
		else if (w[0] == "key") Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
		else if (w[0] == "wait") { for (int n = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 60f); n > 0 && !Engine.QuitRequested; n--) { Engine.Step(); Thread.Sleep(1); } return true; }
		else if (w[0] == "show") { foreach (Component c in go.GetComponentsInChildren<Component>()) if (c is UILabel || c is tk2dTextMesh || c is UIInput) Out.WriteLine(PathOf(c.transform) + ": " + (c is UILabel ? ((UILabel)c).text : c is UIInput ? ((UIInput)c).value : ((tk2dTextMesh)c).text)); }
		else if (w[0] == "type" && go.GetComponentsInChildren<UnityEngine.UI.InputField>().Length > 0) go.GetComponentsInChildren<UnityEngine.UI.InputField>()[0].text = w.Length > 2 ? w[2] : "";
		else if (w[0] == "type") go.GetComponentsInChildren<UIInput>()[0].value = w.Length > 2 ? w[2] : "";
		else if (w[0] == "scene") Out.WriteLine(SceneManager.GetActiveScene().name);
		else if (w[0] == "quit") Application.Quit();
		else if (w[0] == "server") Out.WriteLine(game == null ? "no game server (--offline)" : game.Command(line.Trim().Substring(6)));
		else if (w[0] == "ads" && w.Length > 1) Ads(w[1]);
		else Out.WriteLine("lines: tap NAME [Handler] | key escape | wait SECONDS | show NAME | type NAME TEXT | scene | server COMMAND | ads finish|cancel|unready | quit");
		Engine.Step();
		return !Engine.QuitRequested;
	}

	// How the ad stand-ins answer the next ads: finish (as by default), cancel (the ad fails or is skipped) or unready.
	static void Ads(string mode)
	{
		Together.TGSDK.StandInFailed = mode == "cancel";
		Together.TGSDK.StandInReady = UnityEngine.Advertisements.Advertisement.StandInReady = mode != "unready";
		UnityEngine.Advertisements.Advertisement.StandInResult = mode == "cancel" ? UnityEngine.Advertisements.ShowResult.Skipped : UnityEngine.Advertisements.ShowResult.Finished;
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

	// A tap's handler is on the tapped object or, as a slot's button message goes to its popup, on its nearest parent that has it.
	static GameObject Receiver(GameObject go, string handler)
	{
		for (Transform t = go.transform; t != null; t = t.parent)
			foreach (Component c in t.GetComponents<Component>())
				if (c is MonoBehaviour && c.GetType().GetMember(handler, MemberTypes.Method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic).Length > 0) return t.gameObject;
		return go;
	}

	// A scene object: a placeholder (its children and components are made blank on first lookup) with these components.
	static GameObject Obj(string name, GameObject parent, params Type[] types)
	{
		GameObject g = Engine.Placeholder(name);
		if (parent == null) g.SetActive(false);
		else g.transform.SetParent(parent.transform, false);
		foreach (Type t in types) g.AddComponent(t);
		return g;
	}

	// A scene's root, inactive until its builder is done; every scene has a camera and a PLogger (a scene's PLogger goes with it).
	static GameObject Root(string name, params Type[] types)
	{
		GameObject root = Obj(name, null, types);
		Obj("Main Camera", root, typeof(Camera)).tag = "MainCamera";
		Obj("PLogger", root, typeof(PLogger)).GetComponent<PLogger>()._isNetwork = online;
		return root;
	}

	// LogoScene's (and TestScene's) table loader: DataConnectorManager with the two connectors on the same object.
	// (ES2Init goes on an object of its own: its Start destroys its GameObject.)
	static void Loader(GameObject g)
	{
		g.AddComponent<DataConnectorManager>().useLocalData = localData;
		foreach (DataConnector dc in new DataConnector[] { g.AddComponent<DataConnector_Data>(), g.AddComponent<DataConnector_Text>() })
		{
			dc.webServiceUrl = sheetsUrl;
			dc.dataDestinationObject = g;
		}
	}

	// Fills the scene's serialized fields with the scene's components or placeholders (a widget in a holder of its
	// own, since code hides a label's parent), and each empty array of widgets/objects with ten (code indexes them by
	// slot or type; each widget again in a holder of its own); popups, loading screens, dialogs and the named objects start hidden, as they are in the scenes.
	static void Fill(GameObject root, params string[] hidden)
	{
		Engine.FillSerialized(root);
		foreach (Component c in root.GetComponentsInChildren<Component>(true))
		{
			foreach (FieldInfo f in c.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public))
			{
				Component v = f.GetValue(c) as Component;
				if (v != null && !(v is Transform) && v.GetType().Assembly == typeof(Engine).Assembly && v.transform.parent == c.transform && v.name == f.Name)
					v.transform.SetParent(Obj(f.Name, c.gameObject).transform, false);
				Type e = f.FieldType.GetElementType();
				if (e == null || !typeof(UnityEngine.Object).IsAssignableFrom(e) || f.GetValue(c) == null || ((Array)f.GetValue(c)).Length > 0 || e != typeof(GameObject) && e.Assembly != typeof(Engine).Assembly) continue;
				Array a = Array.CreateInstance(e, 10);
				for (int i = 0; i < 10 && (e == typeof(GameObject) || typeof(Component).IsAssignableFrom(e)); i++)
				{
					GameObject g = Obj(f.Name + i, e == typeof(GameObject) ? c.gameObject : Obj(f.Name + i, c.gameObject));
					a.SetValue(e == typeof(GameObject) ? g : (object)g.GetComponent(e), i);
				}
				f.SetValue(c, a);
			}
			if (c is PopBase || c is PopSubBase || c is PopSimple || c is PopEscapeKey || c is Loading || c is DialogSystem || Array.IndexOf(hidden, c.name) >= 0) c.gameObject.SetActive(false);
		}
	}

	// Fields the scene leaves empty: the filled placeholders go (a destroyed object == null, as an unset field).
	static void Empty(GameObject root, params string[] paths)
	{
		foreach (string p in paths) UnityEngine.Object.DestroyImmediate(root.transform.Find(p).gameObject);
	}

	// The host's one melee shot on every unit prefab (whose body is narrower than a unit square, so units meet closer than
	// a unit apart: the counter step opens within 1) and on every weapon and sub gear; the tables must be in.
	static void ArmPrefabs()
	{
		GameData gd = GameData.GetInstance();
		GameObject shot = Resources.Load<GameObject>("Prefabs/Shot/Attack");
		shot.GetComponent<ShotBase>().shotRange = 1.5f;
		List<string> units = new List<string> { "Hero/Knight/Knight" };
		foreach (string id in gd.unitMonDBList.Keys) units.Add("Monster/" + id + "/" + id);
		foreach (string id in gd.unitFriendDBList.Keys) foreach (string evo in new[] { "", "_Evo", "_Evo_6" }) units.Add("Friend/" + id + evo + "/" + id + evo);
		foreach (string u in units)
		{
			Resources.Load<GameObject>("Prefabs/Unit/" + u).GetComponent<BaseUnit>().prefab_shot = shot;
			Resources.Load<GameObject>("Prefabs/Unit/" + u).GetComponent<BoxCollider2D>().size = new Vector2(0.6f, 1f);
		}
		foreach (EquipDB e in gd.equipWeaponDBList.Values)
		{
			EquipWeapon w = Resources.Load<GameObject>("Prefabs/Equip/Weapon/" + e.EquipId).GetComponent<EquipWeapon>();
			w.shot_attack = new[] { new RefShotSet { clip_name = GameType.ClipAttackType.attack, prefab_shot = shot } };
			w.shot_skill = new[] { new RefShotSet { clip_name = GameType.ClipAttackType.attack, prefab_shot = shot } };
			w.shot_dash = new RefDashSet { prefab_shot = shot };
		}
		foreach (EquipDB e in gd.equipSubDBList.Values)
		{
			BaseEquip sub = Resources.Load<GameObject>("Prefabs/Equip/Sub/" + e.EquipId).GetComponent<BaseEquip>();
			if (sub is EquipShield) ((EquipShield)sub).prefab_shot = shot;
			else ((EquipSub)sub).prefab_attack = shot;
		}
	}

	static void RegisterScenes()
	{
		Engine.RegisterPrefab("prefabs/Effect/BombPack", typeof(BombPack));
		Resources.Load<GameObject>("prefabs/Effect/BombPack").transform.GetChild(2); // its three explosions, which BombPack plays

		Engine.RegisterScene("LogoScene", () =>
		{
			Obj("ES2Init", null, typeof(ES2Init)).SetActive(true);
			GameObject root = Root("LogoScene", typeof(LogoScene));
			Loader(root);
			Fill(root, "warning", "obj_notice", "obj_update");
			root.SetActive(true);
		});

		Engine.RegisterScene("TitleScene", () =>
		{
			GameObject root = Root("TitleScene", typeof(TitleScene), typeof(AudioSource));
			Fill(root);
			root.SetActive(true);
		});

		Engine.RegisterScene("IntroScene", () =>
		{
			GameObject root = Root("IntroScene", typeof(IntroScene));
			IntroScene intro = root.GetComponent<IntroScene>();
			Obj("GameManager", root, typeof(GameManager), typeof(AudioSource)).GetComponent<GameManager>().sceneType = GameType.E_SceneType.INTRO;
			intro.sceneList = new PlayBone[10];
			for (int i = 0; i < 10; i++) (intro.sceneList[i] = Obj("scene" + i, root, typeof(PlayBone)).GetComponent<PlayBone>()).time = i < 6 ? 3f : 10f;
			Fill(root, "scene0", "scene1", "scene2", "scene3", "scene4", "scene5", "scene6", "scene7", "scene8", "scene9", "fadeIn", "fadeOut");
			Empty(root, "GameManager/um", "GameManager/unitCamp", "GameManager/monCamp");
			intro.dialogSystem.owner = root;
			root.SetActive(true);
		});

		Engine.RegisterScene("MainScene", () =>
		{
			GameObject root = Root("MainScene", typeof(MainScene), typeof(AudioSource));
			MainScene main = root.GetComponent<MainScene>();
			root.GetComponent<AudioSource>().clip = new AudioClip();
			root.GetComponent<AudioSource>().loop = true;
			Type[] pops = { typeof(PopEquip), typeof(PopFriend), typeof(PopPub), typeof(PopCollection), typeof(PopBox), typeof(PopShop), typeof(PopMagic), typeof(PopOption), typeof(PopDungeon), typeof(PopMail), null, typeof(PopMonth) };
			GameObject[] popups = Array.ConvertAll(pops, t => t == null ? Obj("POP_AVATAR", root) : Obj(t.Name, root, t));
			Obj("cPopMan", root, typeof(PopupManager)).GetComponent<PopupManager>().popupList = popups;
			Transform cells = popups[0].GetComponent<PopEquip>().contents = Obj("contents", popups[0]).transform;
			for (int i = 0; i < 100; i++) Obj("Slot_" + i, cells.gameObject, typeof(EquipItem));
			int n = 0;
			popups[1].GetComponent<PopFriend>().cPartySlotList = Array.ConvertAll(new int[4], i => Obj("partySlot" + n++, popups[1], typeof(FriendPartySlot)).GetComponent<FriendPartySlot>());
			cells = popups[1].GetComponent<PopFriend>().contents = Obj("contents", popups[1]).transform;
			for (int i = 0; i < 100; i++) Obj("Slot_" + i, cells.gameObject, typeof(FriendItem));
			Transform pub = popups[2].GetComponent<PopPub>().contents = Obj("contents", popups[2]).transform;
			for (int i = 0; i < 4; i++) Obj("Slot_" + i, pub.gameObject, typeof(PubItem));
			cells = popups[4].GetComponent<PopBox>().contents = Obj("contents", popups[4]).transform;
			for (int i = 0; i < 180; i++) Obj("Slot_" + i, cells.gameObject, typeof(BoxItem));
			cells = popups[5].GetComponent<PopShop>().contents = Obj("contents", popups[5]).transform;
			foreach (GameType.E_ShopSlot s in Enum.GetValues(typeof(GameType.E_ShopSlot))) Obj(s.ToString(), cells.gameObject, typeof(ShopItem)).GetComponent<ShopItem>().type = s;
			// The credits (StaffRoll) sit under NGUI's UIRoot, which scales a pixel to 2/1080 world units; a label names its text by key (PUILang).
			(popups[7].GetComponent<PopOption>().popCredit = Obj("popCredit", root, typeof(StaffRoll))).transform.localScale = Vector3.one * (2f / 1080f);
			Obj("txt_save", popups[7], typeof(UILabel), typeof(PUILang)).GetComponent<PUILang>().key = "@save1";
			cells = popups[9].GetComponent<PopMail>().contents = Obj("contents", popups[9]).transform;
			for (int i = 0; i < 20; i++) Obj("Slot_" + i, cells.gameObject, typeof(MailSlot));
			// The collection's set and companion cells; its piece info, and each storage's page prompt, are its own.
			PopCollection collection = popups[3].GetComponent<PopCollection>();
			collection.contents = Obj("contents", popups[3]).transform;
			collection.contentsFriend = Obj("contentsFriend", popups[3]).transform;
			for (int i = 0; i < 10; i++) Obj("Slot_" + i, collection.contents.gameObject, typeof(EquipSetItem));
			for (int i = 0; i < 40; i++) Obj("Slot_" + i, collection.contentsFriend.gameObject, typeof(CollectFriendItem));
			popups[0].GetComponent<PopEquip>().cPopEquipInfo = Obj("cPopEquipInfo", popups[0], typeof(PopEquipInfo)).GetComponent<PopEquipInfo>();
			collection.cPopEquipInfo = Obj("cPopEquipInfo", popups[3], typeof(PopEquipInfo)).GetComponent<PopEquipInfo>();
			popups[0].GetComponent<PopEquip>().cPopExtentInven = Obj("cPopExtentInven", popups[0], typeof(PopExtentInven)).GetComponent<PopExtentInven>();
			// The avatar list's cells and the avatar shop's rows (a row's buy button names its slot "Slot_<row>"); the shop, the buy
			// prompt and the set-magic prompt start hidden.
			PopEquip equip = popups[0].GetComponent<PopEquip>();
			cells = equip.avatarContents = Obj("contents", equip.avatarScroll = Obj("avatarScroll", popups[0])).transform;
			for (int i = 0; i < 20; i++) Obj("Slot_" + i, cells.gameObject, typeof(AvatarItem));
			cells = (equip.cPopAvatarShop = Obj("cPopAvatarShop", popups[0], typeof(PopAvatarShop)).GetComponent<PopAvatarShop>()).contents = Obj("contents", equip.cPopAvatarShop.gameObject).transform;
			for (int i = 0; i < 10; i++) Obj("Slot_" + i, cells.gameObject, typeof(AvatarShopItem));
			popups[1].GetComponent<PopFriend>().cPopExtentInven = Obj("cPopExtentInven", popups[1], typeof(PopExtentInven)).GetComponent<PopExtentInven>();
			// The dungeon's tier slots, one a ChallengeTierData row.
			cells = popups[8].GetComponent<PopDungeon>().tierContents = Obj("tierContents", popups[8]).transform;
			for (int i = 0; i < GameData.GetInstance().challengeTierDBList.Count; i++) Obj("Slot_" + i, cells.gameObject, typeof(DungeonTierSlot));
			GameObject tutor = Obj("tutorSystem", root, typeof(TutorSystem));
			string[] tids = { "tutor_equip_btn", "tutor_equip_sel", "tutor_equip_info", "tutor_equip_enhance", "tutor_pub_btn", "tutor_pub_sel", "tutor_pub_buy_ok", "tutor_pub_refresh", "tutor_pub_refresh_ok", "tutor_friend_btn", "tutor_friend_sel", "tutor_friend_info", "tutor_friend_party", "tutor_friend_party_ok", "tutor_btn_desc_1", "tutor_btn_desc_2", "tutor_shop_btn", "tutor_shop_sel", "tutor_shop_buy_ok", "tutor_play_game" };
			GameObject[] tutorObjs = Array.ConvertAll(tids, id => Obj(id, tutor, typeof(TutorEvent)));
			tutor.GetComponent<TutorSystem>().objectList = tutorObjs;
			main.popInput = Obj("popInput", root, typeof(PopInput));
			main.popStageChange = Obj("popStageChange", root, typeof(PopStageChange));
			main.cartoonPlayer = Obj("cartoonPlayer", root, typeof(CartoonPlayer));
			main.popExit = Obj("popExit", root, typeof(PopSimple));
			popups[2].GetComponent<PopPub>().popChange = Obj("popChange", popups[2], typeof(PopPubChange));
			PopSimple magicYes = (popups[6].GetComponent<PopMagic>().popChangeMagic = Obj("popChangeMagic", popups[6], typeof(PopSimple))).GetComponent<PopSimple>();
			List<string> hidden = new List<string>(tids) { "popStageChange", "cartoonPlayer", "collectNoti", "boxGPG", "obj_connecting", "popCredit", "obj_completed", "cPopAvatarShop", "cPopBuyAvatar", "popSetMagic" };
			Fill(root, hidden.ToArray());
			Empty(root, "tutorSystem/gm");
			main.dialogSystem.owner = root;
			main.popExit.GetComponent<PopSimple>().parent = root;
			main.popExit.GetComponent<PopSimple>().resultFuncName = "OnExit";
			// The shop's quantity buttons (PopBuyConfirm.OnClickAdd reads the step from the button's name).
			foreach (string b in new[] { "Btn_1", "Btn_10", "Btn_Max" }) foreach (GameObject panel in new[] { popups[5].GetComponent<PopShop>().cPopConfirm.box, popups[5].GetComponent<PopShop>().cPopConfirm.posion }) Obj(b, panel);
			magicYes.parent = popups[6];
			// The disassembly result stays up after its popup closes itself, so it sits beside it.
			popups[0].GetComponent<PopEquip>().cPopDisassemble.cPopDisassembleResult.transform.SetParent(popups[0].transform, false);
			magicYes.resultFuncName = "OkChangeResult";
			root.GetComponentsInChildren<PopHighGrade>(true)[0].transform.SetParent(root.transform, false); // serves equipment and companions
			popups[1].GetComponent<PopFriend>().cPopFriendSell.cPopSellResult.transform.SetParent(popups[1].transform, false);
			popups[8].GetComponent<PopDungeon>().cPopChallengeResult.transform.SetParent(root.transform, false); // shown on the way back from a dungeon
			tutorObjs[5].GetComponent<TutorEvent>().objList = new[] { pub.GetChild(0).gameObject };
			tutorObjs[11].GetComponent<TutorEvent>().objList = new[] { root.GetComponentsInChildren<PopFriendInfo>(true)[0].gameObject };
			root.SetActive(true);
		});

		// GameScene's prefabs: units with a collider (a monster's class from its UnitMonData MonType), gear (a sub of
		// PairType 0 is a shield), maps, drops, labels and debuff effects (Rsc loads these folders), and the host's one
		// melee shot that the gear, the monsters and the magic/lighting/meteor prefabs fire.
		Engine.RegisterPrefab("Prefabs/Unit/Hero/", typeof(HeroUnit), typeof(BoxCollider2D));
		Engine.RegisterPrefab("Prefabs/Unit/Friend/", typeof(FriendUnit), typeof(BoxCollider2D));
		Engine.RegisterPrefab("Prefabs/Unit/Npc/", typeof(NpcUnit), typeof(BoxCollider2D));
		Engine.RegisterPrefab("Prefabs/Equip/Weapon/", typeof(EquipWeapon));
		Engine.RegisterPrefab("Prefabs/Map/", typeof(ParallaxMap));
		foreach (string s in new[] { "Shot/Attack", "Effect/Magic", "Effect/Lighting", "Effect/Meteor" }) Engine.RegisterPrefab("Prefabs/" + s, typeof(Attack_InstantShot), typeof(HitOptionDamage));
		foreach (string s in Enum.GetNames(typeof(GameType.E_DropType))) Engine.RegisterPrefab("Prefabs/Drop/" + s, typeof(DropItem));
		Engine.RegisterPrefab("Prefabs/Drop/BOX", typeof(DropBox));
		Engine.RegisterPrefab("Prefabs/Drop/ARTIFACT_BOX", typeof(DropArtifactBox));
		foreach (string s in new[] { "HpBar", "SpBar", "HpSpBar", "Mark", "SpeedUp", "DialogBox" }) Engine.RegisterPrefab("Prefabs/Etc/" + s);
		foreach (Type t in new[] { typeof(HitedLabel), typeof(CoinLabel), typeof(Blood), typeof(MeatPiece) }) Engine.RegisterPrefab("Prefabs/Etc/" + t.Name, t);
		Engine.RegisterPrefab("Prefabs/Etc/MissLabel", typeof(HitedLabel));
		foreach (string s in Enum.GetNames(typeof(GameType.E_HitOption))) Engine.RegisterPrefab("Prefabs/HitBuf/" + s);
		GameData gd = GameData.GetInstance();
		Engine.PrefabComponents = path =>
		{
			string id = path.Substring(path.LastIndexOf('/') + 1);
			if (path.StartsWith("Prefabs/Unit/Monster/")) return new[] { gd.GetUnitMonDB(id).MonType == 2 ? typeof(BossUnit) : gd.GetUnitMonDB(id).MonType == 1 ? typeof(EliteUnit) : typeof(BaseUnit), typeof(BoxCollider2D) };
			if (path.StartsWith("Prefabs/Equip/Sub/")) return new[] { gd.GetEquipDB(id, GameType.E_EquipType.SUB).PairType == 0 ? typeof(EquipShield) : typeof(EquipSub) };
			return null;
		};

		Engine.RegisterScene("GameScene", () =>
		{
			GameObject root = Root("GameManager", typeof(GameManager), typeof(AudioSource));
			GameData gd = GameData.GetInstance();
			GameManager gm = root.GetComponent<GameManager>();
			GameObject um = Obj("um", root, typeof(UIManager));
			um.GetComponent<UIManager>().popContinue = Obj("popContinue", um, typeof(PopContinue)); // the defeat and pause popups carry their handlers
			um.GetComponent<UIManager>().popPause = Obj("popPause", um, typeof(PopPause));
			Obj("unitCamp", root, typeof(UnitCamp));
			Obj("monCamp", root, typeof(MonCamp));
			Obj("tkCamera", root, typeof(tk2dCamera));
			// The pool: a holder per kind that is freed back, drops and artifact boxes with spares of their own.
			GameObject pool = Obj("pool", root, typeof(ResourcePool));
			foreach (string s in Enum.GetNames(typeof(GameType.E_DropType)).Concat(new[] { "BOX", "ARTIFACT_BOX", "HitedLabel", "MissLabel", "CoinLabel", "Blood", "MeatPiece" }))
			{
				GameObject kind = Obj(s, pool);
				for (int i = 0; i < 3 && !s.EndsWith("Label") && s != "Blood" && s != "MeatPiece"; i++) Obj(s, kind, s == "BOX" ? typeof(DropBox) : s == "ARTIFACT_BOX" ? typeof(DropArtifactBox) : typeof(DropItem)).SetActive(false);
				foreach (DropItem d in kind.GetComponentsInChildren<DropItem>(true)) d.itemType = (GameType.E_DropType)Enum.Parse(typeof(GameType.E_DropType), s); // a drop's kind is its prefab's setting
			}
			ArmPrefabs();
			GameObject meat = Resources.Load<GameObject>("Prefabs/Etc/MeatPiece");
			meat.GetComponent<MeatPiece>().sprites = new[] { meat.transform.Find("spr_meat").GetComponent<tk2dSprite>() };
			// The hero's shield guard display (a BoneGuard child, hidden until a shield guard shows it).
			Transform guard = Resources.Load<GameObject>("Prefabs/Unit/Hero/Knight/Knight").transform.Find("guard");
			guard.gameObject.SetActive(false);
			guard.parent.GetComponent<HeroUnit>().cGuard = guard.GetComponent<BoneGuard>();
			gm.prefab_lighting = Resources.Load<GameObject>("Prefabs/Effect/Lighting");
			gm.prefab_meteor = Resources.Load<GameObject>("Prefabs/Effect/Meteor");
			gm.prefab_magicList = Array.ConvertAll(new int[Math.Max(gd.magicDBList.Count, 6)], i => Resources.Load<GameObject>("Prefabs/Effect/Magic"));
			// The rebirth and goblin portal popups, the rebirth scene (hidden), and the go-main toggle in a panel of its own (a dungeon hides the panel).
			UIManager ui = um.GetComponent<UIManager>();
			ui.popRebirth = Obj("popRebirth", um, typeof(PopRebirth));
			ui.popGoblinPotal = Obj("popGoblinPotal", um, typeof(PopGoblinPotal));
			ui.scene_rebirth = Obj("scene_rebirth", um, typeof(Scene_Rebirth));
			ui.checkGoMain = Obj("checkGoMain", Obj("goMainPanel", um));
			GameObject tutor = Obj("tutorSystem", um, typeof(TutorSystem));
			// The battle's tutorial panels (hidden): a step shows its panel by the step's id, the goblin, counter and box steps too.
			string[] tids = { "tutor_desc", "tutor_goblin", "tutor_counter", "tutor_box", "tutor_gspeed", "tutor_gspeed_buy", "tutor_gspeed_buy_ok" };
			tutor.GetComponent<TutorSystem>().objectList = Array.ConvertAll(tids, id => Obj(id, tutor, typeof(TutorEvent)));
			Fill(root, tids.Concat(new[] { "obj_sub1", "obj_sub2", "scene_rebirth" }).ToArray());
			Empty(root, "unitCamp/cHero", "um/tutorSystem/main");
			gm.um.dialogSystem.owner = um;
			gm.um.checkGoMain.SetActive(false);
			root.SetActive(true);
		});

		Engine.RegisterScene("TestScene", () =>
		{
			Obj("ES2Init", null, typeof(ES2Init)).SetActive(true);
			GameObject root = Root("TestScene", typeof(TestScene));
			Loader(root);
			TestScene test = root.GetComponent<TestScene>();
			// GameScene's content, its UI hidden (its Awake reads the tables, which this scene loads later); the pool takes back labels.
			GameObject gm = Obj("GameManager", root, typeof(GameManager), typeof(AudioSource));
			gm.GetComponent<GameManager>().sceneType = GameType.E_SceneType.TEST;
			Obj("um", gm, typeof(UIManager));
			Obj("unitCamp", gm, typeof(UnitCamp));
			Obj("monCamp", gm, typeof(MonCamp));
			Obj("tkCamera", gm, typeof(tk2dCamera));
			GameObject pool = Obj("pool", gm, typeof(ResourcePool));
			foreach (string s in new[] { "HitedLabel", "MissLabel", "CoinLabel", "Blood", "MeatPiece" }) Obj(s, pool);
			test.cHero = Obj("cHero", gm, typeof(HeroUnit), typeof(BoxCollider2D)).GetComponent<HeroUnit>();
			test.cHero.prefab_shot = Resources.Load<GameObject>("Prefabs/Shot/Attack");
			// The units the lists spawn and the gear carry their shot, as GameScene's do, once the tables are in.
			Action shots = null;
			Engine.Tick += shots = () =>
			{
				if (!GameData.GetInstance().isLoaded) return;
				Engine.Tick -= shots;
				ArmPrefabs();
			};
			// The three lists (opened by their buttons): slots whose txt_unitId/txt_name labels PlayGame fills.
			Transform[] lists = Array.ConvertAll(new[] { "mon", "friend", "equip" }, s => Obj(s + "List", Obj(s + "Panel", root)).transform);
			foreach (Transform l in lists) for (int i = 0; i < 25; i++) Obj(l.name.Replace("List", "_") + i, l.gameObject);
			test.t_monList = lists[0];
			test.t_friendList = lists[1];
			test.t_equipList = lists[2];
			Fill(root, "monPanel", "friendPanel", "equipPanel", "um");
			root.SetActive(true);
		});

		// The developers' client demo on the game server stand-in: its login panel (Login -> StartServer) and, shown after
		// the login, a lobby whose buttons send the demo's requests for the typed id.
		Engine.RegisterScene("ClientDemo", () =>
		{
			GameObject root = Root("ClientDemo", typeof(ClientDemo));
			ClientDemo demo = root.GetComponent<ClientDemo>();
			Fill(root, "LobbyPanel");
			demo.addr_live = demo.addr_notice = "127.0.0.1";
			demo.port_live = ClientManager.Instance.port_live;
			root.GetComponentInChildren<PLogger>()._isContinuous = false; // the game's save chain stays off: the demo uploads its own records
			demo.Login.onClick.AddListener(demo.StartServer);
			UnityEngine.UI.InputField code = Obj("CouponCode", demo.LobbyPanel, typeof(UnityEngine.UI.InputField)).GetComponent<UnityEngine.UI.InputField>();
			Dictionary<string, UnityEngine.Events.UnityAction> buttons = new Dictionary<string, UnityEngine.Events.UnityAction> {
				{ "Equip", () => demo.SendGetEquip(demo.YourID.text, 0) }, { "Avatar", () => demo.SendGetAvatar(demo.YourID.text, "0") },
				{ "Relic", () => demo.SendGetRelic(demo.YourID.text, "test") }, { "Avopt", () => demo.SendGetAvopt(demo.YourID.text, 0) },
				{ "Coupon", () => demo.SendUseCoupon(demo.YourID.text, code.text) }, { "Event", () => demo.SendGetEvent(demo.YourID.text) } };
			foreach (KeyValuePair<string, UnityEngine.Events.UnityAction> b in buttons) Obj(b.Key, demo.LobbyPanel, typeof(UnityEngine.UI.Button)).GetComponent<UnityEngine.UI.Button>().onClick.AddListener(b.Value);
			root.SetActive(true);
		});
	}
}
