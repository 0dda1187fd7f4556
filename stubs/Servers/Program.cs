// Stand-in start for the game's two outside services (not the real services): the spreadsheet web service and the game's TCP server, on the loopback address only.
using System;
using System.IO;
using System.Net;
using System.Threading;

public static class StandInServers
{
	public const int DefaultSheetPort = 18080;
	public const int DefaultGamePort = 10000;

	// Where both stand-ins write their log lines; null keeps them quiet.
	public static Action<string> Log = Console.WriteLine;

	public static SheetServer StartSheets(int port, string dataDir)
	{
		return new SheetServer(port, dataDir ?? FindSheetsDir());
	}

	// accountsFile null: the accounts live in memory only.
	public static GameServer StartGame(int port, string accountsFile)
	{
		return new GameServer(port, accountsFile);
	}

	// The repo's data/sheets, found by walking up from the binary, then from the current folder.
	public static string FindSheetsDir()
	{
		foreach (string start in new[] { AppContext.BaseDirectory, Directory.GetCurrentDirectory() })
		{
			for (DirectoryInfo d = new DirectoryInfo(start); d != null; d = d.Parent)
			{
				string p = Path.Combine(d.FullName, "data", "sheets");
				if (Directory.Exists(p))
					return p;
			}
		}
		return Path.Combine(Directory.GetCurrentDirectory(), "data", "sheets");
	}

	internal static void Write(string line)
	{
		Action<string> log = Log;
		if (log != null)
			log(line);
	}

	// Servers [--sheets PORT] [--game PORT] [--data DIR] [--accounts FILE] [--version N]; then commands on stdin.
	public static int Main(string[] args)
	{
		int sheetPort = DefaultSheetPort, gamePort = DefaultGamePort, version = 0;
		string dataDir = null, accounts = "servers-accounts.json";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			switch (args[i])
			{
			case "--sheets": sheetPort = int.Parse(args[i + 1]); break;
			case "--game": gamePort = int.Parse(args[i + 1]); break;
			case "--data": dataDir = args[i + 1]; break;
			case "--accounts": accounts = args[i + 1]; break;
			case "--version": version = int.Parse(args[i + 1]); break;
			default: Console.Error.WriteLine("unknown option " + args[i]); return 2;
			}
		}
		SheetServer sheets = StartSheets(sheetPort, dataDir);
		GameServer game = StartGame(gamePort, accounts);
		if (version > 0)
			game.Version = version;
		Console.WriteLine(string.Format("sheets: http://{0}:{1}/ from {2}", IPAddress.Loopback, sheets.Port, sheets.DataDir));
		Console.WriteLine(string.Format("game: {0}:{1}, accounts {2}, version {3}", IPAddress.Loopback, game.Port, game.AccountsFile ?? "(memory)", game.Version));
		Console.WriteLine("type 'help' for commands, 'quit' to stop");
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			line = line.Trim();
			if (line == "quit" || line == "exit")
				break;
			if (line.Length > 0)
				Console.WriteLine(game.Command(line));
		}
		if (line == null)
			Thread.Sleep(Timeout.Infinite);
		game.Stop();
		sheets.Stop();
		return 0;
	}
}
