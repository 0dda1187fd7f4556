// The start (not Unity's code): plays Unity's part for the game in src/ — builds each scene's root objects and its
// inspector settings, runs frames on the simulated clock and turns typed lines on stdin into a player's input.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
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
		// The table cache goes to Application.dataPath + "/Resources/Data" and is read from ResourcesPath/Data, so
		// Resources is the save folder's copy of the repo's Resources/ (as in Unity, dataPath/Resources).
		Engine.PersistentDataPath = Path.GetFullPath(save);
		Engine.DataPath = Path.Combine(Engine.PersistentDataPath, "data");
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

	// One typed line: a player's input. False when the line asks to quit.
	public static bool Input(string line)
	{
		string[] w = line.Trim().Split(' ', 3, StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0 || w[0].StartsWith("#")) return true;
		Out.WriteLine("> " + line.Trim());
		GameObject go = w.Length > 1 ? GameObject.Find(w[1]) : null;
		if (w.Length > 1 && go == null && (w[0] == "tap" || w[0] == "show" || w[0] == "type")) Out.WriteLine("no active object " + w[1]);
		else if (w[0] == "tap") go.SendMessage(w.Length > 2 ? w[2] : "OnClick", go);
		else if (w[0] == "key") Engine.PressKey((KeyCode)Enum.Parse(typeof(KeyCode), w[1], true));
		else if (w[0] == "wait") { for (int n = (int)Math.Round(float.Parse(w[1], CultureInfo.InvariantCulture) * 60f); n > 0 && !Engine.QuitRequested; n--) { Engine.Step(); Thread.Sleep(1); } return true; }
		else if (w[0] == "show") { foreach (Component c in go.GetComponentsInChildren<Component>()) if (c is UILabel || c is tk2dTextMesh || c is UIInput) Out.WriteLine(PathOf(c.transform) + ": " + (c is UILabel ? ((UILabel)c).text : c is UIInput ? ((UIInput)c).value : ((tk2dTextMesh)c).text)); }
		else if (w[0] == "type") go.GetComponentsInChildren<UIInput>()[0].value = w.Length > 2 ? w[2] : "";
		else if (w[0] == "scene") Out.WriteLine(SceneManager.GetActiveScene().name);
		else if (w[0] == "quit") return false;
		else Out.WriteLine("lines: tap NAME [Handler] | key escape | wait SECONDS | show NAME | type NAME TEXT | scene | quit");
		Engine.Step();
		return true;
	}

	static string PathOf(Transform t) { return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name; }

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
	// slot or type); popups, loading screens, dialogs and the named objects start hidden, as they are in the scenes.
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
					GameObject g = Obj(f.Name + i, c.gameObject);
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
			Type[] pops = { typeof(PopEquip), typeof(PopFriend), typeof(PopPub), typeof(PopCollection), typeof(PopBox), typeof(PopShop), typeof(PopMagic), typeof(PopOption), typeof(PopDungeon), typeof(PopMail), null, typeof(PopMonth) };
			GameObject[] popups = Array.ConvertAll(pops, t => t == null ? Obj("POP_AVATAR", root) : Obj(t.Name, root, t));
			Obj("cPopMan", root, typeof(PopupManager)).GetComponent<PopupManager>().popupList = popups;
			Transform cells = popups[0].GetComponent<PopEquip>().contents = Obj("contents", popups[0]).transform;
			for (int i = 0; i < 100; i++) Obj("Slot_" + i, cells.gameObject, typeof(EquipItem));
			popups[1].GetComponent<PopFriend>().cPartySlotList = Array.ConvertAll(new int[4], i => Obj("partySlot", popups[1], typeof(FriendPartySlot)).GetComponent<FriendPartySlot>());
			Transform pub = popups[2].GetComponent<PopPub>().contents = Obj("contents", popups[2]).transform;
			for (int i = 0; i < 4; i++) Obj("Slot_" + i, pub.gameObject, typeof(PubItem));
			cells = popups[4].GetComponent<PopBox>().contents = Obj("contents", popups[4]).transform;
			for (int i = 0; i < 180; i++) Obj("Slot_" + i, cells.gameObject, typeof(BoxItem));
			cells = popups[5].GetComponent<PopShop>().contents = Obj("contents", popups[5]).transform;
			foreach (GameType.E_ShopSlot s in Enum.GetValues(typeof(GameType.E_ShopSlot))) Obj(s.ToString(), cells.gameObject, typeof(ShopItem)).GetComponent<ShopItem>().type = s;
			GameObject tutor = Obj("tutorSystem", root, typeof(TutorSystem));
			string[] tids = { "tutor_equip_btn", "tutor_equip_sel", "tutor_equip_info", "tutor_equip_enhance", "tutor_pub_btn", "tutor_pub_sel", "tutor_pub_buy_ok", "tutor_pub_refresh", "tutor_pub_refresh_ok", "tutor_friend_btn", "tutor_friend_sel", "tutor_friend_info", "tutor_friend_party", "tutor_friend_party_ok", "tutor_btn_desc_1", "tutor_btn_desc_2", "tutor_shop_btn", "tutor_shop_sel", "tutor_shop_buy_ok", "tutor_play_game" };
			GameObject[] tutorObjs = Array.ConvertAll(tids, id => Obj(id, tutor, typeof(TutorEvent)));
			tutor.GetComponent<TutorSystem>().objectList = tutorObjs;
			main.popInput = Obj("popInput", root, typeof(PopInput));
			main.popStageChange = Obj("popStageChange", root, typeof(PopStageChange));
			main.cartoonPlayer = Obj("cartoonPlayer", root, typeof(CartoonPlayer));
			main.popExit = Obj("popExit", root, typeof(PopSimple));
			List<string> hidden = new List<string>(tids) { "popStageChange", "cartoonPlayer", "collectNoti", "boxGPG", "obj_connecting" };
			Fill(root, hidden.ToArray());
			Empty(root, "tutorSystem/gm");
			main.dialogSystem.owner = root;
			main.popExit.GetComponent<PopSimple>().parent = root;
			main.popExit.GetComponent<PopSimple>().resultFuncName = "OnExit";
			tutorObjs[5].GetComponent<TutorEvent>().objList = new[] { pub.GetChild(0).gameObject };
			tutorObjs[11].GetComponent<TutorEvent>().objList = new[] { root.GetComponentsInChildren<PopFriendInfo>(true)[0].gameObject };
			root.SetActive(true);
		});

		Engine.RegisterScene("GameScene", () =>
		{
			GameObject root = Root("GameManager", typeof(GameManager), typeof(AudioSource));
			Fill(root);
			root.SetActive(true);
		});

		Engine.RegisterScene("TestScene", () =>
		{
			Obj("ES2Init", null, typeof(ES2Init)).SetActive(true);
			GameObject root = Root("TestScene", typeof(TestScene));
			Loader(root);
			Fill(root);
			root.SetActive(true);
		});
	}
}
