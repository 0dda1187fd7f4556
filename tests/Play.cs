// Runs the game from its start (the host) for a test: a fresh save folder, the stand-ins on 127.0.0.1, typed lines.
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityStandIn;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public sealed class Play : IDisposable
{
	public readonly string Save = Path.Combine(Path.GetTempPath(), "gametest-" + Guid.NewGuid().ToString("N"));
	readonly StringWriter log = new StringWriter();
	public string Log { get { return log.ToString(); } }

	public Play(params string[] args)
	{
		Engine.LogToConsole = false;
		Host.Out = log;
		Application.logMessageReceived += Record;
		Start(args);
	}

	// Past the first run (intro seen, hero named, as after the first battle): Logo -> Title -> MainScene.
	public static Play Main(params string[] args) { return ToMain(args, new string[0]); }

	// The first run's tutorial steps and the talks MainScene's popups open with, as a player has them behind him.
	public static readonly string[] Tutorials = { "tutor_equip_btn", "tutor_equip_sel", "tutor_equip_info", "tutor_equip_enhance", "tutor_pub_btn", "tutor_pub_sel", "tutor_pub_buy_ok", "tutor_pub_refresh", "tutor_pub_refresh_ok", "tutor_friend_btn", "tutor_friend_sel", "tutor_friend_info", "tutor_friend_party", "tutor_friend_party_ok", "tutor_btn_desc_1", "tutor_btn_desc_2", "tutor_shop_btn", "tutor_shop_sel", "tutor_shop_buy_ok", "tutor_play_game", "tutor_gspeed_buy_ok", "장비관리", "장비획득", "창고", "도감", "동료관리" };

	// Play.Main for a player past MainScene's tutorials too (and these talks), the app a new process.
	public static Play PastTutorials(params string[] seen)
	{
		NewProcess();
		return ToMain(new string[0], Tutorials.Concat(seen).ToArray());
	}

	static Play ToMain(string[] args, string[] seen)
	{
		Play p = new Play(args.Length == 0 ? new[] { "--offline" } : args);
		PlayerPrefs.SetInt("intro", 1);
		PlayerPrefs.SetString("heroname", "Tester");
		p.Until("TitleScene");
		foreach (string id in seen) PersistData.GetInstance().SetSpeechClear(id);
		p.Do("wait 1.5", "tap TitleScene OnClickTapTo", "wait 3");
		Assert.Equal("MainScene", p.Scene);
		return p;
	}

	// MainScene's Play at a stage for a level-20 hero past the first-run battle (and these talks): MainScene -> GameScene.
	public static Play Battle(int stage, params string[] seen)
	{
		Play p = Main();
		PersistData pd = PersistData.GetInstance();
		pd.curStageNo = pd.maxStage = stage;
		foreach (string id in seen.Prepend("tutor_play_game")) pd.SetSpeechClear(id);
		pd.heroData.Level = 20;
		pd.SetEquipedSlotStat(pd.heroData);
		p.Do("tap MainScene OnClickPlay");
		p.Until("GameScene");
		return p;
	}

	// The app's memory (PersistData) is a new process's, not what an earlier test left.
	public static void NewProcess()
	{
		typeof(PersistData).GetField("instance", BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, Activator.CreateInstance(typeof(PersistData), true));
	}

	void Record(string text, string trace, LogType type) { log.WriteLine(type == LogType.Log ? text : type + ": " + text); }

	// The README's start with these options (and this test's save folder).
	public void Start(params string[] args)
	{
		Host.Stop();
		Host.Start(args.Concat(new[] { "--save", Save }).ToArray());
	}

	// Typed lines; returns what the host and the game printed meanwhile.
	public string Do(params string[] lines)
	{
		int at = log.GetStringBuilder().Length;
		foreach (string line in lines) Host.Input(line);
		return log.ToString().Substring(at);
	}

	// Steps the clock (at most a simulated minute) until done: the stand-ins answer in real time.
	public void Until(Func<bool> done)
	{
		for (int i = 0; i < 600 && !done(); i++) Do("wait 0.1");
		Assert.True(done());
	}

	public void Until(string scene) { Until(() => Scene == scene); }

	public string Scene { get { return UnityEngine.SceneManagement.SceneManager.GetActiveScene().name; } }

	public void Dispose()
	{
		Application.logMessageReceived -= Record;
		Host.Stop();
		Engine.Reset(true);
		Host.Out = Console.Out;
		foreach (string d in new[] { Save, Save + ".data" }) try { Directory.Delete(d, true); } catch (IOException) { }
	}
}

// The game's singletons and its battle, as the test classes read them.
public abstract class GameTests
{
	protected static PersistData pd { get { return PersistData.GetInstance(); } }
	protected static GameData gd { get { return GameData.GetInstance(); } }
	protected static GameManager gm { get { return GameObject.Find("GameManager").GetComponent<GameManager>(); } }
}
