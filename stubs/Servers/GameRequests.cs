// Stand-in for the game's TCP server (not the real server): one answer per request, in the layout src/ConnectServer.cs reads; a query the client sends is never run.
using System;
using System.Collections.Generic;
using System.Linq;
using Protocol;

public partial class GameServer
{
	// SC_ERRORACK codes the client acts on (ClientManager.OnServerError).
	const int NoAccount = 1, AllFriends = 3, AllEquips = 4, AllBoxes = 8, AllColEquips = 9, NickTaken = 11, NickOk = 12, NickSaved = 13, MailDone = 14, AllSpeech = 15, AllParty = 16, BufTimeSaved = 17, HeroSkillSaved = 18, PotionTimeSaved = 19, RelicListSaved = 20, AllEvents = 21, AllRelics = 22, AllAvopts = 23, NoMail = 26, NoReset = 27;

	static readonly string[] names = Enumerable.Range(0, (int)ClientPacket.C_MAX).Select(i => Enum.GetNames(typeof(ClientPacket)).First(n => n.StartsWith("CS_") && (int)Enum.Parse<ClientPacket>(n) == i)).ToArray();

	static string Name(ClientPacket cmd) { return (int)cmd < names.Length ? names[(int)cmd] : "packet " + (int)cmd; }

	static Frame Error(int code) { return new Frame(ServerPacket.SC_ERRORACK).U8(code); }
	static Frame Say(string command) { return new Frame(ServerPacket.SC_COMMAND).Str(command); }

	// An upload: the row replaces any with its key; 1 if one was there.
	static int Put<T>(List<T> table, T e, Predicate<T> same)
	{
		int had = table.RemoveAll(same);
		table.Add(e);
		return had > 0 ? 1 : 0;
	}

	// A delete by key; the key is the answer.
	static K Delete<T, K>(List<T> table, K key, Func<T, K> keyOf)
	{
		table.RemoveAll(x => EqualityComparer<K>.Default.Equals(keyOf(x), key));
		return key;
	}

	// A download: a frame per row; none answers the empty ack, all of them the "all" error (where the client has one).
	static void Rows<T>(List<Frame> o, IEnumerable<T> rows, bool all, Func<T, Frame> row, Frame none, int allDone = 0)
	{
		int n = o.Count;
		o.AddRange(rows.Select(row));
		if (o.Count == n)
			o.Add(none);
		else if (all && allDone > 0)
			o.Add(Error(allDone));
	}

	// A download by index: all of them (index < 0) in index order, or the one.
	static void Rows<T>(List<Frame> o, List<T> table, short i, Func<T, int> index, Func<T, Frame> row, ServerPacket none, int allDone)
	{
		Rows(o, table.Where(x => i < 0 || index(x) == i).OrderBy(index), i < 0, row, new Frame(none).I32(i), allDone);
	}

	// The four option slots of an item row: ids, then values.
	static void Options(Reader r, int[] idx, float[] value)
	{
		for (int k = 0; k < 4; k++)
			idx[k] = r.I32();
		for (int k = 0; k < 4; k++)
			value[k] = r.F32();
	}

	static Frame Options(Frame f, int[] idx, float[] value)
	{
		for (int k = 0; k < 4; k++)
			f.I32(idx[k]);
		for (int k = 0; k < 4; k++)
			f.F32(value[k]);
		return f;
	}

	Account Create(string id)
	{
		Account a = new Account { Id = id };
		a.Profile.google = id;
		a.Profile.heroName = "";
		a.Profile.country = "";
		a.Profile.platform = "";
		a.Profile.version = "";
		store.Accounts[id] = a;
		return a;
	}

	// The account a request writes to, created on first use; no id, no account.
	Account Own(string id)
	{
		if (id.Length == 0)
			return new Account { Id = "" };
		return Find(id) ?? Create(id);
	}

	MonthPass Month(Account a, string id)
	{
		MonthPass m;
		if (!a.Months.TryGetValue(id, out m))
			a.Months[id] = m = new MonthPass();
		return m;
	}

	// Uses left today; every name starts the day at DungeonMax.
	int DungeonLeft(Account a, string name)
	{
		string today = DateTime.Now.ToString("yyyy-MM-dd");
		if (a.DungeonDay != today)
		{
			a.DungeonDay = today;
			a.Dungeon.Clear();
		}
		int left;
		if (!a.Dungeon.TryGetValue(name, out left))
			a.Dungeon[name] = left = DungeonMax;
		return left;
	}

	void Handle(Conn conn, Reader r, List<Frame> o)
	{
		ClientPacket cmd = r.Cmd;
		if (cmd == ClientPacket.CS_VERSION)
		{
			StandInServers.Write("game <- CS_VERSION");
			o.Add(new Frame(ServerPacket.SC_VERSIONACK).I32(Version).Str("").Str(""));
			return;
		}
		if (cmd == ClientPacket.CS_LIVE)
		{
			o.Add(new Frame(ServerPacket.SC_LIVE_ACK).I32(LiveSeconds));
			return;
		}
		if (cmd == ClientPacket.CS_NICKCHECK)
		{
			string name = r.Str();
			bool taken = name.Length == 0 || store.Accounts.Values.Any(x => x.Id != conn.Google && x.Profile.heroName == name);
			StandInServers.Write(string.Format("game <- CS_NICKCHECK '{0}' ({1}): {2}", name, conn.Google, taken ? "taken" : "free"));
			o.Add(Error(taken ? NickTaken : NickOk));
			return;
		}
		if (cmd == ClientPacket.CS_USERDATA)
		{
			r.I32();
			string uid = r.Str(), id = r.Str();
			Account a = Find(id);
			if (id.Length == 0)
			{
				do
					id = "g" + store.NextId++;
				while (store.Accounts.ContainsKey(id));
				a = Create(id);
				a.Profile.uid = uid;
				conn.Google = id;
				StandInServers.Write("game <- CS_USERDATA '' : NEWUSER:" + id);
				o.Add(Say("NEWUSER:" + id));
			}
			else if (a == null)
			{
				StandInServers.Write("game <- CS_USERDATA " + id + ": no such account");
				o.Add(Error(NoAccount));
			}
			else
			{
				conn.Google = id;
				a.Profile.uid = uid;
				a.SessionKey = Guid.NewGuid().ToString("N").Substring(0, 16);
				StandInServers.Write(string.Format("game <- CS_USERDATA {0}: login '{1}'", id, a.Profile.heroName));
				o.Add(UserData(a));
			}
			return;
		}

		// Every other request starts with the session key (issued, never enforced), CS_MYINFO's device id, and the account id.
		r.Str();
		string device = cmd == ClientPacket.CS_MYINFO ? r.Str() : null;
		string g = r.Str();
		if (g.Length == 0)
			g = conn.Google ?? "";
		else
			conn.Google = g;
		Account acc = Find(g);
		Account any = acc ?? new Account { Id = g };
		if (cmd != ClientPacket.CS_COMMAND)
			StandInServers.Write(string.Format("game <- {0} {1}", Name(cmd), g));
		switch (cmd)
		{
		case ClientPacket.CS_MYINFO:
		{
			S_UserData p = Own(g).Profile;
			p.google = g;
			p.uid = device;
			p.heroName = r.Str();
			p.intro = r.I32(); p.curStageNo = r.I32(); p.timeAmpliLevel = r.I32();
			p.goblinHunter = r.U8(); p.autoPosion = r.U8();
			p.curMagicType = r.I32(); p.rebirthNum = r.I32(); p.magicKey = r.I32(); p.freeBox = r.I32(); p.ticket = r.I32();
			p.gold = r.I64(); p.stone = r.I32(); p.key = r.I32(); p.posion = r.I32(); p.soul = r.I32();
			p.killNum = r.I64(); p.playTime = r.I64();
			p.ether = r.I32(); p.blueStone = r.I32(); p.orangeStone = r.I32(); p.purpleStone = r.I32(); p.awStone = r.I32();
			p.level = r.I32(); p.maxLevel = r.I32(); p.exp = r.I64();
			p.country = r.Str(); p.platform = r.Str();
			p.advLevel = r.I32(); p.advExp = r.I64(); p.curStageTier = r.I32(); p.openStageTier = r.I32(); p.shard = r.I64();
			o.Add(Say("MYINFO"));
			break;
		}
		case ClientPacket.CS_REQOPTIONACK:
		{
			S_Option p = new S_Option { google = g };
			S_Option old = Own(g).Option;
			if (old != null)
			{
				p.cntTicketUsed = old.cntTicketUsed; p.cntCounter = old.cntCounter; p.cntBossKilled = old.cntBossKilled; p.cntKeyUsed = old.cntKeyUsed;
			}
			p.curEquipSlotIdx = r.I32(); p.openEquipInvenNum = r.I32(); p.openBoxInvenNum = r.I32();
			p.isEffectMode = r.Bool(); p.isBurnInMode = r.Bool(); p.openAnotherWorldNo = r.I32(); p.isBossKingClear = r.Bool();
			p.openPartySlot = r.Str(); p.buffTime = r.Str(); p.ampliTime = r.F32();
			p.openFriendInvenNum = r.I32(); p.curFriendSlotIdx = r.I32(); p.heroSkillList = r.Str(); p.dieCount = r.I32();
			p.potionTime = r.Str(); p.relicList = r.Str(); p.maxStage = r.I32();
			Own(g).Option = p;
			o.Add(Say("REQOPTION"));
			break;
		}
		case ClientPacket.CS_OPTION:
			if (any.Option == null)
				o.Add(new Frame(ServerPacket.SC_REQOPTIONACK));
			else
			{
				S_Option p = any.Option;
				o.Add(new Frame(ServerPacket.SC_OPTIONACK).I32(p.curEquipSlotIdx).I32(p.openEquipInvenNum).I32(p.openBoxInvenNum)
					.Bool(p.isEffectMode).Bool(p.isBurnInMode).I32(p.openAnotherWorldNo).Bool(p.isBossKingClear)
					.Str(p.openPartySlot).Str(p.buffTime).F32(p.ampliTime).I32(p.openFriendInvenNum).I32(p.curFriendSlotIdx)
					.Str(p.heroSkillList).I32(p.dieCount).Str(p.potionTime).Str(p.relicList)
					.I32(p.cntTicketUsed).I32(p.cntCounter).I32(p.maxStage).I32(p.cntBossKilled).I64(p.cntKeyUsed));
			}
			break;
		case ClientPacket.CS_COMMAND:
			Command(conn, Own(g), r.Str(), o);
			break;
		case ClientPacket.CS_ADDSPEECH:
		case ClientPacket.CS_ADDPARTY:
		{
			string key = r.Str();
			List<string> list = cmd == ClientPacket.CS_ADDSPEECH ? Own(g).Speech : Own(g).Party;
			if (!list.Contains(key))
				list.Add(key);
			o.Add(Say(cmd == ClientPacket.CS_ADDSPEECH ? "ADDSPEECH" : "ADDPARTY"));
			break;
		}
		case ClientPacket.CS_REQSPEECH:
			foreach (string key in any.Speech)
				o.Add(new Frame(ServerPacket.SC_SPEECHACK).Str(key));
			o.Add(Error(AllSpeech));
			break;
		case ClientPacket.CS_REQPARTY:
			foreach (string key in any.Party)
				o.Add(new Frame(ServerPacket.SC_PARTYACK).Str(key));
			o.Add(Error(AllParty));
			break;
		case ClientPacket.CS_EQUIPDATA:
		{
			S_EquipData e = new S_EquipData { google = g, index = (short)r.I32(), EquipId = r.Str(), Name = r.Str(), Grade = r.I32(), Level = r.I32(), DropLevel = r.I32(),
				AttackSpeed = r.F32(), AttackDelay = r.F32(), AttackPoint = r.I32(), DefensePoint = r.I32(), HealthPoint = r.I32(), Type = r.I32(), PairType = r.I32(),
				EquipSetId = r.Str(), EquipedIdx = r.I32() };
			Options(r, e.OptionIdx, e.OptionValue);
			e.InitValue = r.I32(); e.IsLock = r.Bool(); e.fallPoint = r.I32(); e.jewel = r.Str(); e.enhancePoint = r.I32();
			e.OptionIdx[4] = r.I32(); e.OptionValue[4] = r.F32(); e.OptionTrans = r.Str();
			o.Add(new Frame(ServerPacket.SC_NEWEQUIPACK).U8(Put(Own(g).Equips, e, x => x.index == e.index)).I32(e.index));
			break;
		}
		case ClientPacket.CS_EQUIPREQ:
			Rows(o, any.Equips, r.I16(), x => x.index, e => Options(new Frame(ServerPacket.SC_EQUIPACK).I16(e.index).Str(e.EquipId).Str(e.Name).I32(e.Grade).I32(e.Level).I32(e.DropLevel)
				.F32(e.AttackSpeed).F32(e.AttackDelay).I32(e.AttackPoint).I32(e.DefensePoint).I32(e.HealthPoint).I32(e.Type).I32(e.PairType)
				.Str(e.EquipSetId).I32(e.EquipedIdx), e.OptionIdx, e.OptionValue)
				.I32(e.InitValue).Bool(e.IsLock).I32(e.fallPoint).Str(e.jewel).I32(e.enhancePoint).I32(e.OptionIdx[4]).F32(e.OptionValue[4]).Str(e.OptionTrans), ServerPacket.SC_REQEQUIPACK, AllEquips);
			break;
		case ClientPacket.CS_EQUIPDEL:
			Delete(Own(g).Equips, r.I16(), x => x.index);
			break;
		case ClientPacket.CS_FRIENDDATA:
		{
			S_FriendData e = new S_FriendData { google = g, Index = (short)r.I32(), UnitId = r.Str(), Name = r.Str(), HealthPoint = r.I64(), MaxHealthPoint = r.I64(),
				AttackPoint = r.I64(), DefensePoint = r.I64(), AttackSpeed = r.F32(), MoveSpeed = r.F32(), AttackDelay = r.F32(), CriticalRate = r.F32(),
				CriticalPoint = r.I32(), AvoidRate = r.F32(), MaxLevel = r.I32(), Level = r.I32(), Grade = r.I32(), EquipedIdx = r.I32(), SlotIdx = r.I32(),
				IsLock = r.Bool(), Rank = r.I32() };
			o.Add(new Frame(ServerPacket.SC_NEWFRIENDACK).U8(Put(Own(g).Friends, e, x => x.Index == e.Index)).I32(e.Index));
			break;
		}
		case ClientPacket.CS_FRENDREQ:
			Rows(o, any.Friends, r.I16(), x => x.Index, e => new Frame(ServerPacket.SC_FRENDACK).I16(e.Index).Str(e.UnitId).Str(e.Name).I64(e.HealthPoint).I64(e.MaxHealthPoint).I64(e.AttackPoint).I64(e.DefensePoint)
				.F32(e.AttackSpeed).F32(e.MoveSpeed).F32(e.AttackDelay).F32(e.CriticalRate).I32(e.CriticalPoint).F32(e.AvoidRate)
				.I32(e.MaxLevel).I32(e.Level).I32(e.Grade).I32(e.EquipedIdx).I32(e.SlotIdx).Bool(e.IsLock).I32(e.Rank), ServerPacket.SC_REQFRIENDACK, AllFriends);
			break;
		case ClientPacket.CS_FRIENDDEL:
			o.Add(new Frame(ServerPacket.SC_DELFRIENDACK).I32(Delete(Own(g).Friends, r.I16(), x => x.Index)));
			break;
		case ClientPacket.CS_BOXDATA:
		{
			S_BoxData e = new S_BoxData { google = g, index = r.I32(), rewardID = r.Str(), EquipIndex = r.Str(), EquipOptionIndex = r.Str(), isEquiReforged = r.U8(),
				FriendIndex = r.Str(), moneyType = r.Str(), moneyCount = r.I32() };
			Put(Own(g).Boxes, e, x => x.index == e.index);
			o.Add(Say("REQBOX"));
			break;
		}
		case ClientPacket.CS_REQBOX:
			Rows(o, any.Boxes, r.I16(), x => x.index, e => new Frame(ServerPacket.SC_BOXDATAACK).I16(e.index).Str(e.rewardID).Str(e.EquipIndex).Str(e.EquipOptionIndex).U8(e.isEquiReforged)
				.Str(e.FriendIndex).Str(e.moneyType).I32(e.moneyCount), ServerPacket.SC_REQBOXACK, AllBoxes);
			break;
		case ClientPacket.CS_BOXDEL:
			o.Add(new Frame(ServerPacket.SC_DELBOXACK).I32(Delete(Own(g).Boxes, (int)r.I16(), x => x.index)));
			break;
		case ClientPacket.CS_COLEQUIPDATA:
		{
			S_ColEquipData e = new S_ColEquipData { google = g, indexKey = r.Str(), collected = r.Str(), reward = r.I32() };
			Put(Own(g).ColEquips, e, x => x.indexKey == e.indexKey);
			o.Add(Say("REQCOLEQUIP"));
			break;
		}
		case ClientPacket.CS_COLEQUIPREQ:
		{
			string key = r.Str();
			Rows(o, any.ColEquips.Where(x => key == "all" || x.indexKey == key), key == "all", e => new Frame(ServerPacket.SC_COLEQUIPACK).Str(e.indexKey).Str(e.collected).I32(e.reward),
				new Frame(ServerPacket.SC_REQCOLEQUIPACK).Str(key), AllColEquips);
			break;
		}
		case ClientPacket.CS_COLEQUIPDEL:
			o.Add(new Frame(ServerPacket.SC_DELCOLEQUIPACK).Str(Delete(Own(g).ColEquips, r.Str(), x => x.indexKey)));
			break;
		case ClientPacket.CS_NICKSAVE:
		{
			string name = r.Str();
			if (name.Length == 0 || store.Accounts.Values.Any(x => x.Id != g && x.Profile.heroName == name))
				o.Add(Error(NickTaken));
			else
			{
				Own(g).Profile.heroName = name;
				o.Add(Error(NickSaved));
			}
			break;
		}
		case ClientPacket.CS_REQMAILITEM:
			r.Str();
			foreach (S_MailBox m in any.Mail)
				o.Add(new Frame(ServerPacket.SC_MAILITEM).Str(m.number).Str(m.title).Str(m.content).Str(m.itemType).I32(m.amount).Str(m.date));
			o.Add(Error(MailDone));
			break;
		case ClientPacket.CS_OPENMAIL:
		{
			r.Str();
			string number = r.Str();
			if (any.Mail.RemoveAll(m => m.number == number) > 0)
			{
				StandInServers.Write(string.Format("game: {0} claimed mail {1}", g, number));
				o.Add(new Frame(ServerPacket.SC_OPENMAIL).Str(number));
			}
			else
				o.Add(Error(NoMail));
			break;
		}
		case ClientPacket.CS_DUNGEON:
		{
			string name = r.Str();
			bool enter = r.Bool();
			Account a = acc ?? any;
			int left = DungeonLeft(a, name);
			if (enter && left > 0)
				a.Dungeon[name] = --left;
			int remainSec = (int)(DateTime.Today.AddDays(1) - DateTime.Now).TotalSeconds;
			StandInServers.Write(string.Format("game: {0} dungeon '{1}' {2}: {3} left", g, name, enter ? "used" : "asked", left));
			o.Add(new Frame(ServerPacket.SC_DUNGEONACK).Str(name).I32(remainSec).I32(DungeonMax).I32(left).I32(0).I32(0).Bool(enter));
			break;
		}
		case ClientPacket.CS_COUNTUSE:
			r.Str();
			o.Add(Error(NoReset));
			break;
		case ClientPacket.CS_PURCHASE:
		{
			string product = r.Str(), order = r.Str();
			int point = r.I32(), price = r.I32();
			string market = r.Str();
			Account a = Own(g);
			a.Purchases.Add(string.Format("{0} {1} {2} {3} {4}", product, order, point, price, market));
			if (a.Delivered == product)
				a.Delivered = null;
			o.Add(new Frame(ServerPacket.SC_PURCHASEACK).Str(product).Str(order));
			break;
		}
		case ClientPacket.CS_PAUSE:
			break;
		case ClientPacket.CS_UPDATEREQ:
		{
			byte type = r.U8();
			int value = r.I32();
			Own(g).Updates[type.ToString()] = value;
			o.Add(new Frame(ServerPacket.SC_UPDATEACK).U8(type).I32(value));
			break;
		}
		case ClientPacket.CS_UPDATE_BUFTIME:
		case ClientPacket.CS_UPDATE_HERO_SKILL:
		case ClientPacket.CS_UPDATE_POTION_TIME:
		case ClientPacket.CS_UPDATE_RELIC_LIST:
		{
			string value = r.Str();
			S_Option p = any.Option;
			if (p != null)
			{
				if (cmd == ClientPacket.CS_UPDATE_BUFTIME) p.buffTime = value;
				else if (cmd == ClientPacket.CS_UPDATE_HERO_SKILL) p.heroSkillList = value;
				else if (cmd == ClientPacket.CS_UPDATE_POTION_TIME) p.potionTime = value;
				else p.relicList = value;
			}
			o.Add(Error(cmd == ClientPacket.CS_UPDATE_BUFTIME ? BufTimeSaved : cmd == ClientPacket.CS_UPDATE_HERO_SKILL ? HeroSkillSaved : cmd == ClientPacket.CS_UPDATE_POTION_TIME ? PotionTimeSaved : RelicListSaved));
			break;
		}
		case ClientPacket.CS_KILLNUM:
			Own(g).Profile.killNum = r.I64();
			break;
		case ClientPacket.CS_BUYLOG:
			StandInServers.Write(string.Format("game: buy log {0} '{1}' x{2}", g, r.Str(), r.I32()));
			break;
		case ClientPacket.CS_EVENT:
			o.Add(Error(AllEvents));
			break;
		case ClientPacket.CS_QUERYDIRECT:
		{
			string screen = r.Str(), table = r.Str(), query = r.Str();
			StandInServers.Write(string.Format("game: CS_QUERYDIRECT from {0} NOT run (screen '{1}', table '{2}'): {3}", g, screen, table, query));
			o.Add(new Frame(ServerPacket.SC_QUERYDIRECTACK).Str(screen).Str(""));
			break;
		}
		case ClientPacket.CS_INPUT_COUPON:
		{
			string code = r.Str(), reward;
			Account a = Own(g);
			int result = !store.CouponTable.TryGetValue(code, out reward) ? 0 : a.Coupons.Contains(code) ? 2 : 1;
			if (result == 1)
				a.Coupons.Add(code);
			StandInServers.Write(string.Format("game: coupon '{0}' for {1}: {2}", code, g, result == 0 ? "unknown" : result == 1 ? "used now" : "already used"));
			o.Add(new Frame(ServerPacket.SC_INPUT_COUPON_RESULT).Str(code).Str(reward ?? "").U8(result));
			break;
		}
		case ClientPacket.CS_REFUNDVIP:
			o.Add(new Frame(ServerPacket.SC_REFUNDVIPACK).I32(0));
			break;
		case ClientPacket.CS_JEWELDATA:
			o.Add(new Frame(ServerPacket.SC_JEWELACK).Str(""));
			break;
		case ClientPacket.CS_RELICDATA:
		{
			S_Relic e = new S_Relic { google = g, relicId = r.Str(), relicLv = r.I32(), relicVal = r.Str() };
			o.Add(new Frame(ServerPacket.SC_NEWRELICACK).U8(Put(Own(g).Relics, e, x => x.relicId == e.relicId)).Str(e.relicId));
			break;
		}
		case ClientPacket.CS_RELICREQ:
		{
			string id = r.Str();
			Rows(o, any.Relics.Where(x => id == "all" || x.relicId == id), id == "all", e => new Frame(ServerPacket.SC_RELICACK).Str(e.relicId).I32(e.relicLv).Str(e.relicVal),
				new Frame(ServerPacket.SC_REQRELICACK).Str(id), AllRelics);
			break;
		}
		case ClientPacket.CS_AVATARDATA:
		{
			S_AvatarData e = new S_AvatarData { google = g, AvatarId = r.Str(), Name = r.Str(), Grade = r.I32(), PieceNum = r.I32(), Type = r.I32(), PairType = r.I32(), EquipedIdx = r.I32() };
			Options(r, e.OptionIdx, e.OptionValue);
			o.Add(new Frame(ServerPacket.SC_NEWAVATARACK).U8(Put(Own(g).Avatars, e, x => x.AvatarId == e.AvatarId)).Str(e.AvatarId));
			break;
		}
		case ClientPacket.CS_AVATARREQ:
		{
			string id = r.Str();
			bool all = id.Length == 0 || id == "all";
			Rows(o, any.Avatars.Where(x => all || x.AvatarId == id), all, e => Options(new Frame(ServerPacket.SC_AVATARACK).Str(e.AvatarId).Str(e.Name).I32(e.Grade).I32(e.PieceNum).I32(e.Type).I32(e.PairType).I32(e.EquipedIdx),
				e.OptionIdx, e.OptionValue), new Frame(ServerPacket.SC_REQAVATARACK).Str(all ? "" : id));
			break;
		}
		case ClientPacket.CS_AVOPTDATA:
		{
			S_AvoptData e = new S_AvoptData { google = g, Index = (short)r.I32(), Type = r.I32() };
			Options(r, e.OptionIdx, e.OptionValue);
			o.Add(new Frame(ServerPacket.SC_NEWAVOPTACK).U8(Put(Own(g).Avopts, e, x => x.Index == e.Index)).I32(e.Index));
			break;
		}
		case ClientPacket.CS_AVOPTREQ:
			Rows(o, any.Avopts, r.I16(), x => x.Index, e => Options(new Frame(ServerPacket.SC_AVOPTACK).I16(e.Index).I32(e.Type), e.OptionIdx, e.OptionValue), ServerPacket.SC_REQAVOPTACK, AllAvopts);
			break;
		case ClientPacket.CS_AVOPTDEL:
			o.Add(new Frame(ServerPacket.SC_DELAVOPTACK).I32(Delete(Own(g).Avopts, r.I16(), x => x.Index)));
			break;
		default:
			StandInServers.Write("game: no answer to " + Name(cmd));
			break;
		}
	}

	// The colon-separated commands of CS_COMMAND.
	void Command(Conn conn, Account a, string command, List<Frame> o)
	{
		string[] t = command.Split(':');
		string arg = t.Length > 1 ? t[1] : "";
		StandInServers.Write(string.Format("game <- CS_COMMAND '{0}' {1}", command, a.Id));
		switch (t[0])
		{
		case "DELETE":
			if (arg == "speech") a.Speech.Clear();
			else if (arg == "equipitem") a.Equips.Clear();
			else if (arg == "friends") a.Friends.Clear();
			else if (arg == "boxdata") a.Boxes.Clear();
			else if (arg == "collectequip") a.ColEquips.Clear();
			else if (arg == "party") a.Party.Clear();
			o.Add(Say("DELETED:" + arg));
			break;
		case "DELEQUIP":
			a.Equips.Clear();
			break;
		case "PURCHASE":
			if (a.Paid.Count > 0)
			{
				a.Delivered = a.Paid[0];
				a.Paid.RemoveAt(0);
				StandInServers.Write(string.Format("game: {0} paid {1}, delivered", a.Id, a.Delivered));
				o.Add(Say("PURCHASE:" + a.Delivered));
			}
			else
				o.Add(Say("PURCHASEFAILED"));
			break;
		case "PURCHASEDMAGICSTONE":
			if (a.Delivered != null)
			{
				a.Delivered = null;
				MonthPass m = Month(a, arg);
				m.Days += 30;
				o.Add(Say(string.Format("REMAINSTONE:{0}:{1}", arg, m.Days)));
			}
			else
				StandInServers.Write(string.Format("game: {0} {1} refused: no paid purchase delivered", a.Id, command));
			break;
		case "CHECKSTONE":
		case "GETSTONE":
		{
			MonthPass m = Month(a, arg);
			string today = DateTime.Now.ToString("yyyy-MM-dd");
			if (m.Days <= 0)
				o.Add(Say("HAVENOT:" + arg));
			else if (m.Claimed == today)
				o.Add(Say(string.Format("EMPTY:{0}:{1}", arg, m.Days)));
			else if (t[0] == "CHECKSTONE")
				o.Add(Say(string.Format("CHECKSTONE:{0}:{1}", arg, m.Days)));
			else
			{
				m.Days--;
				m.Claimed = today;
				o.Add(Say(string.Format("GETSTONE:{0}:{1}", arg, m.Days)));
			}
			break;
		}
		default:
			StandInServers.Write("game: no answer to command " + command);
			break;
		}
	}

	static Frame UserData(Account a)
	{
		S_UserData p = a.Profile;
		return new Frame(ServerPacket.SC_USERDATA).Str(a.SessionKey).Str(p.heroName).I32(p.intro).I32(p.curStageNo).I32(p.timeAmpliLevel)
			.U8(p.goblinHunter).U8(p.autoPosion).I32(p.curMagicType).I32(p.rebirthNum).I32(p.magicKey).I32(p.freeBox).I32(p.ticket)
			.I64(p.gold).I32(p.stone).I32(p.key).I32(p.posion).I32(p.soul).I64(p.killNum).I64(p.playTime)
			.I32(p.ether).I32(p.blueStone).I32(p.orangeStone).I32(p.purpleStone).I32(p.awStone).I32(p.level).I32(p.maxLevel).I64(p.exp)
			.I32(p.vipPoint).I32(p.devilCoin).I32(p.advLevel).I64(p.advExp).I32(p.relicTotalLevel).I32(p.cntDivinBox).Str(p.version)
			.I32(p.curStageTier).I32(p.openStageTier).I64(p.shard).I32(p.hellDust).I64(p.mat1).I32(p.mat2).I32(p.vipUsePoint).I32(p.rewardVip)
			.I32(p.mat3).I32(p.mat4).I32(p.mat5).I32(p.mat6).I32(p.mat7).I32(p.mat8).I32(p.mat9).I32(p.mat10);
	}
}
