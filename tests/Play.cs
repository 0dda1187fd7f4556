// Runs the game from its start (the host) for a test: a fresh save folder, the stand-ins on 127.0.0.1, typed lines.
using System;
using System.IO;
using System.Linq;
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
	public static Play Main(params string[] args)
	{
		Play p = new Play(args.Length == 0 ? new[] { "--offline" } : args);
		PlayerPrefs.SetInt("intro", 1);
		PlayerPrefs.SetString("heroname", "Tester");
		p.Until("TitleScene");
		p.Do("wait 1.5", "tap TitleScene OnClickTapTo", "wait 3");
		Assert.Equal("MainScene", p.Scene);
		return p;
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
		try { Directory.Delete(Save, true); } catch (IOException) { }
	}
}
