// Stand-in for the game's TCP server (not the real server): frames of src/ConnectServer.cs, accounts kept in a JSON file, commands for mail and counters.
using System;
using System.Buffers.Binary;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;
using System.Threading;
using Protocol;

public class MonthPass
{
	public int Days;
	public string Claimed = "";
}

public class Account
{
	public string Id;
	public string SessionKey = "";
	public S_UserData Profile = new S_UserData();
	public S_Option Option;
	public List<string> Speech = new List<string>();
	public List<string> Party = new List<string>();
	public List<S_EquipData> Equips = new List<S_EquipData>();
	public List<S_FriendData> Friends = new List<S_FriendData>();
	public List<S_BoxData> Boxes = new List<S_BoxData>();
	public List<S_ColEquipData> ColEquips = new List<S_ColEquipData>();
	public List<S_MailBox> Mail = new List<S_MailBox>();
	public List<S_Relic> Relics = new List<S_Relic>();
	public List<S_AvatarData> Avatars = new List<S_AvatarData>();
	public List<S_AvoptData> Avopts = new List<S_AvoptData>();
	public Dictionary<string, int> Dungeon = new Dictionary<string, int>();
	public string DungeonDay = "";
	public Dictionary<string, MonthPass> Months = new Dictionary<string, MonthPass>();
	public List<string> Paid = new List<string>();
	public string Delivered;
	public List<string> Purchases = new List<string>();
	public List<string> Coupons = new List<string>();
	public Dictionary<string, int> Updates = new Dictionary<string, int>();
}

public class AccountStore
{
	public int NextId = 10000001;
	public int NextMail = 1;
	public Dictionary<string, string> CouponTable = new Dictionary<string, string> { { "STANDIN-GOLD", "gold:1000" }, { "STANDIN-STONE", "stone:100" } };
	public Dictionary<string, Account> Accounts = new Dictionary<string, Account>();
}

public partial class GameServer
{
	static readonly JsonSerializerOptions json = new JsonSerializerOptions { IncludeFields = true, WriteIndented = true, NumberHandling = JsonNumberHandling.AllowNamedFloatingPointLiterals };
	static readonly List<GameServer> running = new List<GameServer>();

	readonly TcpListener listener;
	readonly List<Socket> sockets = new List<Socket>();
	readonly AccountStore store;
	volatile bool stopped;

	public int Port { get; private set; }
	public string AccountsFile { get; private set; }
	// The server's version in SC_VERSIONACK; the client's ConnectServer.ServerVersion is 1590 (a static field, not a const).
	public int Version = 1590;
	// Uses of "save"/"load" (and any other dungeon name) per account per day.
	public int DungeonMax = 5;
	public int LiveSeconds = 60;

	public static GameServer Current
	{
		get { lock (running) return running.Count > 0 ? running[running.Count - 1] : null; }
	}

	public GameServer(int port, string accountsFile)
	{
		AccountsFile = accountsFile == null ? null : Path.GetFullPath(accountsFile);
		store = AccountsFile != null && File.Exists(AccountsFile) ? JsonSerializer.Deserialize<AccountStore>(File.ReadAllText(AccountsFile), json) : new AccountStore();
		listener = new TcpListener(IPAddress.Loopback, port);
		listener.Start();
		Port = ((IPEndPoint)listener.LocalEndpoint).Port;
		lock (running) running.Add(this);
		new Thread(Accept) { IsBackground = true, Name = "game" }.Start();
	}

	public void Stop()
	{
		stopped = true;
		lock (running) running.Remove(this);
		listener.Stop();
		lock (sockets)
		{
			foreach (Socket s in sockets)
				s.Close();
			sockets.Clear();
		}
	}

	// A test's own mark: the account's next "PURCHASE" poll answers PURCHASE:<sku>, once.
	public static bool MarkPaid(string userId, string sku)
	{
		GameServer g = Current;
		return g != null && g.Paid(userId, sku);
	}

	public bool Paid(string userId, string sku)
	{
		lock (store)
		{
			Account a = Find(userId);
			if (a == null)
				return false;
			a.Paid.Add(sku);
			Save();
			return true;
		}
	}

	public Account GetAccount(string userId)
	{
		lock (store) return Find(userId);
	}

	public string Command(string line)
	{
		string[] w = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (w.Length == 0)
			return "";
		int n;
		lock (store)
		{
			Account a = w.Length > 1 ? Find(w[1]) : null;
			switch (w[0])
			{
			case "mail":
				if (w.Length < 4 || !int.TryParse(w[3], out n))
					return "usage: mail <userId> <itemType> <amount> [text]  (itemType: gold, stone, awstone, ether, soul, ticket, box:<rewardId>, equip:<EquipId>)";
				if (a == null)
					return "no account " + w[1];
				string text = w.Length > 4 ? string.Join(" ", w.Skip(4)) : "Stand-in mail";
				S_MailBox m = new S_MailBox { number = "m" + store.NextMail++, title = text, content = text, itemType = w[2], amount = n, date = "INFINITY" };
				a.Mail.Add(m);
				Save();
				return string.Format("mail {0} -> {1}: {2} x{3}", m.number, a.Id, m.itemType, m.amount);
			case "dungeon":
				if (w.Length < 4 || !int.TryParse(w[3], out n))
					return "usage: dungeon <userId> <name> <count>   (names the client uses: save, load)";
				if (a == null)
					return "no account " + w[1];
				DungeonLeft(a, w[2]);
				a.Dungeon[w[2]] = n;
				Save();
				return string.Format("{0}: {1} = {2}", a.Id, w[2], n);
			case "version":
				if (w.Length > 1 && int.TryParse(w[1], out n))
					Version = n;
				return "version " + Version;
			case "coupon":
				if (w.Length < 3)
					return "usage: coupon <code> <reward>";
				store.CouponTable[w[1]] = w[2];
				Save();
				return string.Format("coupon {0} = {1}", w[1], w[2]);
			case "accounts":
				StringBuilder sb = new StringBuilder();
				foreach (Account x in store.Accounts.Values)
					sb.AppendLine(string.Format("{0} name='{1}' level={2} gold={3} stone={4} equips={5} friends={6} boxes={7} colequips={8} speech={9} party={10} mail={11} option={12} dungeon={13} months={14} paid={15}",
						x.Id, x.Profile.heroName, x.Profile.level, x.Profile.gold, x.Profile.stone, x.Equips.Count, x.Friends.Count, x.Boxes.Count, x.ColEquips.Count, x.Speech.Count, x.Party.Count, x.Mail.Count, x.Option != null ? "yes" : "no",
						string.Join(",", x.Dungeon.Select(p => p.Key + ":" + p.Value)), string.Join(",", x.Months.Select(p => p.Key + ":" + p.Value.Days)), string.Join(",", x.Paid)));
				return sb.Length == 0 ? "no accounts" : sb.ToString().TrimEnd();
			case "show":
				return a == null ? "no account " + (w.Length > 1 ? w[1] : "") : JsonSerializer.Serialize(a, json);
			default:
				return "commands: mail <userId> <itemType> <amount> [text] | dungeon <userId> <name> <count> | version [n] | coupon <code> <reward> | accounts | show <userId>";
			}
		}
	}

	Account Find(string id)
	{
		Account a;
		return id != null && store.Accounts.TryGetValue(id, out a) ? a : null;
	}

	void Save()
	{
		if (AccountsFile == null)
			return;
		string tmp = AccountsFile + ".tmp";
		File.WriteAllText(tmp, JsonSerializer.Serialize(store, json));
		File.Move(tmp, AccountsFile, true);
	}

	void Accept()
	{
		while (!stopped)
		{
			Socket s;
			try { s = listener.AcceptSocket(); }
			catch (Exception) { return; }
			lock (sockets) sockets.Add(s);
			new Thread(() => Serve(s)) { IsBackground = true }.Start();
		}
	}

	class Conn
	{
		public Socket Socket;
		public string Google;
	}

	// No read timeout: an idle connection stays open until the client closes it.
	void Serve(Socket s)
	{
		Conn conn = new Conn { Socket = s };
		byte[] head = new byte[2];
		try
		{
			while (!stopped && ReadAll(s, head, 0, 2))
			{
				int len = head[0] | head[1] << 8;
				if (len < 3)
				{
					StandInServers.Write("game: bad frame length " + len + ", closing");
					break;
				}
				byte[] frame = new byte[len];
				frame[0] = head[0];
				frame[1] = head[1];
				if (!ReadAll(s, frame, 2, len - 2))
					break;
				List<Frame> replies = new List<Frame>();
				try
				{
					lock (store)
					{
						Handle(conn, new Reader(frame), replies);
						Save();
					}
				}
				catch (Exception e)
				{
					StandInServers.Write(string.Format("game: request {0} failed: {1}", Name((ClientPacket)frame[2]), e.Message));
				}
				foreach (Frame f in replies)
				{
					try { s.Send(f.Bytes()); }
					catch (Exception) { }
				}
			}
		}
		catch (Exception) { }
		lock (sockets) sockets.Remove(s);
		s.Close();
	}

	static bool ReadAll(Socket s, byte[] b, int at, int count)
	{
		while (count > 0)
		{
			int n = s.Receive(b, at, count, SocketFlags.None);
			if (n <= 0)
				return false;
			at += n;
			count -= n;
		}
		return true;
	}

	// A client frame: [u16 total length][u8 ClientPacket][payload], little-endian, strings as u16 byte count + UTF-8.
	class Reader
	{
		readonly byte[] b;
		int i = 3;
		public readonly ClientPacket Cmd;

		public Reader(byte[] frame) { b = frame; Cmd = (ClientPacket)frame[2]; }

		Span<byte> Take(int n)
		{
			if (i + n > b.Length)
				throw new InvalidDataException("frame too short");
			i += n;
			return b.AsSpan(i - n, n);
		}

		public byte U8() { return Take(1)[0]; }
		public bool Bool() { return U8() != 0; }
		public short I16() { return BinaryPrimitives.ReadInt16LittleEndian(Take(2)); }
		public int I32() { return BinaryPrimitives.ReadInt32LittleEndian(Take(4)); }
		public long I64() { return BinaryPrimitives.ReadInt64LittleEndian(Take(8)); }
		public float F32() { return BinaryPrimitives.ReadSingleLittleEndian(Take(4)); }
		public string Str() { int n = BinaryPrimitives.ReadUInt16LittleEndian(Take(2)); return Encoding.UTF8.GetString(Take(n)); }
	}

	// A server frame: [i16 total length][u8 ServerPacket][payload]; the client reads the length signed, so at most 32767 bytes.
	class Frame
	{
		readonly List<byte> b = new List<byte> { 0, 0 };

		public Frame(ServerPacket cmd) { b.Add((byte)cmd); }

		Frame Put(Span<byte> s) { b.AddRange(s.ToArray()); return this; }

		public Frame U8(int v) { b.Add((byte)v); return this; }
		public Frame Bool(bool v) { return U8(v ? 1 : 0); }
		public Frame I16(int v) { Span<byte> s = stackalloc byte[2]; BinaryPrimitives.WriteInt16LittleEndian(s, (short)v); return Put(s); }
		public Frame I32(int v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteInt32LittleEndian(s, v); return Put(s); }
		public Frame I64(long v) { Span<byte> s = stackalloc byte[8]; BinaryPrimitives.WriteInt64LittleEndian(s, v); return Put(s); }
		public Frame F32(float v) { Span<byte> s = stackalloc byte[4]; BinaryPrimitives.WriteSingleLittleEndian(s, v); return Put(s); }
		public Frame Str(string v)
		{
			byte[] t = Encoding.UTF8.GetBytes(v ?? "");
			I16(t.Length);
			b.AddRange(t);
			return this;
		}

		public byte[] Bytes()
		{
			if (b.Count > short.MaxValue)
				throw new InvalidDataException("frame longer than 32767 bytes");
			byte[] r = b.ToArray();
			BinaryPrimitives.WriteInt16LittleEndian(r, (short)r.Length);
			return r;
		}
	}
}
