// Stands in for the game's server: an HttpListener on 127.0.0.1 that answers the client's API calls
// (POST /<ApiName>, JSON body) from the in-memory state of one player, loaded from player.json.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace GameServer
{
	public class Server
	{
		// Status codes as the client's StatusCode enum numbers them.
		const int OK = 200, BadRequest = 400, Conflict = 409, NotOpenGasha = 461, NotOpenJewelShopItem = 462,
			NotOpenRtpvp = 464, ClosedGasha = 471, ClosedJewelShopItem = 472, ClosedRtpvp = 474, NoDataPlayerId = 480,
			AlreadyFriendRequest = 481, FullMyFriendList = 482, AlreadyFriend = 486, ExceedPurchaseLimit = 488;

		class Error : Exception
		{
			public readonly int code;
			public Error(int _code, string _message) : base(_message) { code = _code; }
		}

		HttpListener listener;
		Thread thread;
		JObject master;
		JObject initialPlayer;
		JObject player;
		JObject body;
		Random random = new Random(1);
		string soloHash;
		readonly Dictionary<string, Func<JObject>> apis;

		public string Url { get; private set; }

		public Server()
		{
			apis = new Dictionary<string, Func<JObject>>
			{
				{ "StartUp", StartUp },
				{ "AchievementList", () => new JObject { ["u_achievement"] = P("u_achievement") } },
				{ "AchievementGet", AchievementGet },
				{ "BoxList", BoxList },
				{ "BoxGet", BoxGet },
				{ "AddBox", AddBox },
				{ "RareGasha", () => RareGasha(null) },
				{ "EventGasha", () => RareGasha(null) },
				{ "TutorialGasha", () => RareGasha(null) },
				{ "StepUpGasha", () => RareGasha(U("gasha_stepup_id").ToString()) },
				{ "FriendGasha", FriendGasha },
				{ "TicketGasha", TicketGasha },
				{ "FriendList", () => new JObject { ["friend_list"] = P("friend_list"), ["request_list"] = P("request_list"), ["accept_list"] = P("accept_list") } },
				{ "Request", Request },
				{ "Cancel", Cancel },
				{ "Accept", Accept },
				{ "Send", () => { FindPlayer(P("friend_list"), U("partner_player_id")); return new JObject(); } },
				{ "Detail", Detail },
				{ "StartSolo", StartSolo },
				{ "ResultSolo", ResultSolo },
				{ "TeamMission", () => Team("u_chara_team_mission") },
				{ "TeamPvP", () => Team("u_chara_team_pvp") },
				{ "TeamRtPvP", () => Team("u_chara_team_rtpvp") },
				{ "RtPvPTop", () => { Season(); return new JObject { ["u_rtpvp"] = P("u_rtpvp") }; } },
				{ "ModRtPvP", ModRtPvP },
				{ "RtPvPLogCurrent", () => Logs("rtpvp_log", U("season_id")) },
				{ "RtPvPPracticeLogCurrent", () => Logs("rtpvp_practice_log", null) },
				{ "RtPvPLogPast", RtPvPLogPast },
				{ "RtPvPRankingLogList", RtPvPRankingLogList },
				{ "RtPvPTRankingTotal", () => Ranking(Record(U("season_id"))) },
				{ "RtPvPTRankingAround", () => Ranking(Record(U("season_id"))) },
				{ "RtPvPRRankingTotal", () => Ranking(Record(U("season_id"))) },
				{ "RtPvPStartHost", () => StartBattle("rtpvp_log", true) },
				{ "RtPvPStartGuest", () => StartBattle("rtpvp_log", true) },
				{ "RtPvPPracticeStartHost", () => StartBattle("rtpvp_practice_log", false) },
				{ "RtPvPPracticeStartGuest", () => StartBattle("rtpvp_practice_log", false) },
				{ "RankingSelf", RankingSelf },
				{ "JewelShopList", JewelShopList },
				{ "JewelShop", () => JewelShop("m_jewel_shop", "u_jewel_shop") },
				{ "JewelShopLimited", () => JewelShop("m_jewel_shop_limited", "u_jewel_shop_limited") },
				{ "ShopCharaList", () => Extend("chara_list_cap") },
				{ "ShopFriendList", () => Extend("friend_list_cap") },
				{ "CharaGrowth", CharaGrowth },
				{ "Sale", Sale },
				{ "Tutorial", () => { player["tutorial_id"] = U("tutorial_id"); return new JObject { ["tutorial_id"] = player["tutorial_id"] }; } },
				{ "ModTutorial", () => Mod(() => player["tutorial_id"] = U("value1")) },
				{ "ModPlayerRank", () => Mod(() => Status()["player_rank"] = U("value1")) },
				{ "AddPlayerExp", () => Mod(() => Status()["player_exp"] = (uint)Status()["player_exp"] + U("value1")) },
				{ "ModStamina", () => Mod(() => Status()["stamina"] = U("value1")) },
				{ "ModPvPEnergy", () => Mod(() => Status()["pvp_energy"] = U("value1")) },
				{ "ModItem", () => Mod(() => SetItem(U("type"), U("value1"))) },
				{ "ModLoginCount", () => Mod(() => { player["login_total_count"] = U("value1"); player["login_continuity_count"] = U("value2"); }) },
				{ "ModPvPPoint", () => Mod(() => PvP()["pvp_point"] = U("value1")) },
				{ "ModPvPWinLose", () => Mod(() => { PvP()["win_count"] = U("value1"); PvP()["lose_count"] = U("value2"); }) },
				{ "AddSupportPassive", () => Mod(() => player["support_passive_friend_point"] = ((uint?)player["support_passive_friend_point"] ?? 0) + Values().Aggregate(0u, (sum, v) => sum + (uint)v)) },
				{ "ModGashaStepUpCount", ModGashaStepUpCount },
				{ "ResetGasha", () => Mod(() => { player["u_gasha_stepup"] = new JObject(); player["u_gasha_rare_counter_each"] = new JObject(); }) },
				{ "AddChara", () => Mod(() => { foreach (JObject item in Data().Values()) { AddChara((uint)item["chara_id"], new JObject()); } }) },
				{ "ModChara", () => Mod(() => { foreach (JObject chara in Data().Values()) { FindPlayer(P("u_chara"), (uint)chara["chara_no"]); P("u_chara")[(string)chara["chara_no"]] = chara; } }) },
				{ "ModCharaMaterial", () => Mod(() => Merge("u_chara_material", "chara_id")) },
				{ "ModCharaBook", () => Mod(() => Merge("u_chara_book", "chara_id")) },
				{ "ModMission", () => Mod(() => player["u_mission"] = Data()) },
				{ "DelPlayer", () => { player = (JObject)initialPlayer.DeepClone(); return new JObject(); } },
				{ "AddFriendRequest", AddFriendRequest },
				{ "ModShopiOSVerify511", () => { player["purchase_debug_mode"] = U("type"); return new JObject(); } },
			};
		}

		/// <summary>Loads player.json and listens on http://127.0.0.1:port/.</summary>
		public void Start(int port)
		{
			string name = typeof(Server).Assembly.GetManifestResourceNames().First(n => n.EndsWith("player.json"));
			using (StreamReader reader = new StreamReader(typeof(Server).Assembly.GetManifestResourceStream(name)))
			{
				JObject data = JObject.Parse(reader.ReadToEnd());
				master = (JObject)data["master"];
				initialPlayer = (JObject)data["player"];
			}
			player = (JObject)initialPlayer.DeepClone();
			Url = "http://127.0.0.1:" + port + "/";
			listener = new HttpListener();
			listener.Prefixes.Add(Url);
			listener.Start();
			thread = new Thread(Listen) { IsBackground = true };
			thread.Start();
		}

		public void Stop()
		{
			listener.Close();
			thread.Join();
		}

		void Listen()
		{
			while (true)
			{
				HttpListenerContext context;
				try
				{
					context = listener.GetContext();
				}
				catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException || ex is InvalidOperationException)
				{
					return;
				}
				Answer(context);
			}
		}

		void Answer(HttpListenerContext _context)
		{
			string api = _context.Request.Url.AbsolutePath.Trim('/');
			JObject reply;
			int code = OK;
			string message = string.Empty;
			try
			{
				using (StreamReader reader = new StreamReader(_context.Request.InputStream, Encoding.UTF8))
				{
					body = JObject.Parse(reader.ReadToEnd());
				}
				Func<JObject> handler;
				if (!apis.TryGetValue(api, out handler)) { throw new Error(BadRequest, "unknown api: " + api); }
				reply = handler();
			}
			catch (Exception ex) when (ex is JsonException || ex is FormatException || ex is InvalidCastException || ex is ArgumentException || ex is NullReferenceException || ex is OverflowException)
			{
				reply = new JObject();
				code = BadRequest;
				message = ex.Message;
			}
			catch (Error ex)
			{
				reply = new JObject();
				code = ex.code;
				message = ex.Message;
			}
			reply["status_code"] = code;
			reply["reason_phrase"] = code == OK ? "OK" : "NG";
			reply["error_message"] = message;
			reply["date"] = DateTime.Now;
			reply["main_revision"] = 1;
			reply["assetbundle_revision"] = 1;
			Console.WriteLine("[Server] " + api + " -> " + code);
			byte[] bytes = Encoding.UTF8.GetBytes(reply.ToString(Formatting.None));
			_context.Response.StatusCode = code;
			_context.Response.ContentType = "application/json";
			_context.Response.OutputStream.Write(bytes, 0, bytes.Length);
			_context.Response.Close();
		}

		// ---- helpers over the request and the state ----

		uint U(string _key)
		{
			JToken token = body[_key];
			if (token == null || token.Type == JTokenType.Null) { throw new Error(BadRequest, "missing " + _key); }
			return (uint)token;
		}

		JObject P(string _key) { return (JObject)player[_key]; }
		JObject Status() { return P("u_status"); }
		JObject Data() { return (JObject)body["data_list"] ?? throw new Error(BadRequest, "missing data_list"); }
		JArray Values() { return (JArray)body["values"] ?? throw new Error(BadRequest, "missing values"); }

		JObject FindPlayer(JObject _list, uint _id)
		{
			JObject found = (JObject)_list[_id.ToString()];
			if (found == null) { throw new Error(NoDataPlayerId, "no player " + _id); }
			return found;
		}

		void CheckOpen(JObject _data, int _notOpen, int _closed)
		{
			if (_data == null) { throw new Error(_notOpen, "not open"); }
			if ((DateTime)_data["op_date"] > DateTime.Now) { throw new Error(_notOpen, "not open"); }
			if ((DateTime)_data["ed_date"] < DateTime.Now) { throw new Error(_closed, "closed"); }
		}

		void Pay(JObject _owner, string _field, uint _cost)
		{
			uint have = (uint?)_owner[_field] ?? 0;
			if (have < _cost) { throw new Error(Conflict, "not enough " + _field); }
			_owner[_field] = have - _cost;
		}

		void Merge(string _list, string _key)
		{
			foreach (JObject item in Data().Values()) { P(_list)[(string)item[_key]] = item; }
		}

		JObject Mod(Action _change)
		{
			_change();
			return (JObject)player.DeepClone();
		}

		// Item kinds as the client's PresentItemType numbers them.
		static readonly Dictionary<uint, string> itemFields = new Dictionary<uint, string>
		{
			{ 2, "jewel" }, { 3, "jewel_normal" }, { 4, "jewel_rare" }, { 5, "jewel_special" }, { 6, "coin" }, { 7, "friend_point" },
		};

		void SetItem(uint _type, uint _num)
		{
			string field;
			if (!itemFields.TryGetValue(_type, out field)) { throw new Error(BadRequest, "unknown item type " + _type); }
			Status()[field] = _num;
		}

		// Gives one present; the changes go into _save (an item_save_info).
		void GiveItem(JObject _item, JObject _save)
		{
			uint type = (uint)_item["type"], num = (uint?)_item["num"] ?? 1;
			string field;
			if (type == 1)
			{
				for (int i = 0; i < num; i++) { AddChara((uint)_item["id"], _save); }
			}
			else if (type == 8)
			{
				string id = (string)_item["g_ticket_id"];
				JObject ticket = (JObject)P("u_g_ticket")[id] ?? new JObject { ["g_ticket_id"] = (uint)_item["g_ticket_id"], ["g_ticket_num"] = 0 };
				ticket["g_ticket_num"] = (uint)ticket["g_ticket_num"] + num;
				P("u_g_ticket")[id] = ticket;
				((JObject)_save["u_g_ticket"])[id] = ticket;
			}
			else if (itemFields.TryGetValue(type, out field))
			{
				Status()[field] = ((uint?)Status()[field] ?? 0) + num;
			}
			else
			{
				throw new Error(BadRequest, "unknown item type " + type);
			}
		}

		JObject NewSave()
		{
			return new JObject
			{
				["u_chara"] = new JObject(), ["u_chara_material"] = new JObject(), ["u_chara_book"] = new JObject(),
				["u_g_ticket"] = new JObject(), ["delete_chara_no_list"] = new JArray(),
			};
		}

		JObject EndSave(JObject _save)
		{
			_save["u_status"] = Status();
			return _save;
		}

		void AddChara(uint _charaId, JObject _save)
		{
			uint no = P("u_chara").Properties().Select(p => uint.Parse(p.Name)).DefaultIfEmpty(0u).Max() + 1;
			JObject chara = new JObject
			{
				["chara_no"] = no, ["chara_id"] = _charaId, ["chara_level"] = 1, ["skill_level"] = 1, ["ability_count"] = 0, ["luck"] = 1, ["chara_exp"] = 0,
			};
			P("u_chara")[no.ToString()] = chara;
			if (_save["u_chara"] != null) { ((JObject)_save["u_chara"])[no.ToString()] = chara; }
			if (P("u_chara_book")[_charaId.ToString()] == null)
			{
				JObject book = new JObject { ["chara_id"] = _charaId, ["get_flag"] = 1 };
				P("u_chara_book")[_charaId.ToString()] = book;
				if (_save["u_chara_book"] != null) { ((JObject)_save["u_chara_book"])[_charaId.ToString()] = book; }
			}
		}

		// ---- the APIs ----

		JObject StartUp()
		{
			JObject reply = (JObject)master.DeepClone();
			reply.Remove("gasha_chara_ids");
			reply.Remove("mission_stamina");
			reply.Remove("m_achievement_reward");
			return reply;
		}

		JObject AchievementGet()
		{
			foreach (JToken id in (JArray)body["achievement_id_list"] ?? throw new Error(BadRequest, "missing achievement_id_list"))
			{
				JObject achievement = (JObject)P("u_achievement")[(string)id];
				if (achievement == null || (int)achievement["achieved_flag"] == 0 || (int)achievement["send_flag"] != 0)
				{
					throw new Error(BadRequest, "achievement " + id + " cannot be received");
				}
				achievement["send_flag"] = 1;
				JObject reward = (JObject)master["m_achievement_reward"][(string)id];
				if (reward != null) { AddPresent(reward, "Achievement"); }
			}
			return new JObject { ["box_hash"] = BoxHash(), ["box_count"] = P("u_box").Count };
		}

		void AddPresent(JObject _item, string _title)
		{
			ulong no = P("u_box").Properties().Select(p => ulong.Parse(p.Name)).DefaultIfEmpty(0ul).Max() + 1;
			JObject present = (JObject)_item.DeepClone();
			present["box_no"] = no;
			present["message_title"] = _title;
			present["in_date"] = DateTime.Now;
			P("u_box")[no.ToString()] = present;
		}

		string BoxHash()
		{
			return P("u_box").ToString(Formatting.None).GetHashCode().ToString("x8");
		}

		JObject BoxList()
		{
			return new JObject { ["box_hash"] = BoxHash(), ["box_count"] = P("u_box").Count, ["u_box"] = P("u_box") };
		}

		JObject BoxGet()
		{
			JObject save = NewSave();
			foreach (JToken no in (JArray)body["box_no_list"] ?? throw new Error(BadRequest, "missing box_no_list"))
			{
				JObject present = (JObject)P("u_box")[(string)no];
				if (present == null) { throw new Error(BadRequest, "no present " + no); }
				GiveItem(present, save);
				P("u_box").Remove((string)no);
			}
			return new JObject { ["item_save_info"] = EndSave(save), ["expired_box_no_list"] = new JArray() };
		}

		JObject AddBox()
		{
			foreach (JObject item in Data().Values()) { AddPresent(item, "Debug"); }
			return BoxList();
		}

		JObject Draw(uint _count, JObject _reply)
		{
			JObject save = NewSave();
			JArray pool = (JArray)master["gasha_chara_ids"];
			for (int i = 0; i < _count; i++) { AddChara((uint)pool[random.Next(pool.Count)], save); }
			_reply["item_save_info"] = EndSave(save);
			return _reply;
		}

		JObject RareGasha(string _stepupId)
		{
			JObject gasha = (JObject)master["m_gasha_rare"][U("gasha_id").ToString()];
			CheckOpen(gasha, NotOpenGasha, ClosedGasha);
			uint count = U("play_count");
			if (count < 1) { throw new Error(BadRequest, "play_count"); }
			uint cost = count == (uint)gasha["continuity_count"] ? (uint)gasha["continuity_consume_num"] : (uint)gasha["once_consume_num"] * count;
			Pay(Status(), "jewel", cost);
			JObject reply = new JObject();
			if (_stepupId != null)
			{
				CheckOpen((JObject)master["m_gasha_stepup"][_stepupId], NotOpenGasha, ClosedGasha);
				JObject step = (JObject)P("u_gasha_stepup")[_stepupId] ?? new JObject { ["gasha_stepup_id"] = uint.Parse(_stepupId), ["stepup_count"] = 0 };
				step["stepup_count"] = (uint)step["stepup_count"] + 1;
				P("u_gasha_stepup")[_stepupId] = step;
				reply["u_gasha_stepup"] = P("u_gasha_stepup");
			}
			return Draw(count, reply);
		}

		JObject FriendGasha()
		{
			JObject gasha = (JObject)master["m_gasha_friend"][U("gasha_id").ToString()];
			CheckOpen(gasha, NotOpenGasha, ClosedGasha);
			uint count = U("play_count");
			Pay(Status(), "friend_point", (uint)gasha["once_consume_num"] * count);
			return Draw(count, new JObject());
		}

		JObject TicketGasha()
		{
			CheckOpen((JObject)master["m_gasha_g_ticket"][U("gasha_id").ToString()], NotOpenGasha, ClosedGasha);
			JObject ticket = (JObject)P("u_g_ticket")[U("g_ticket_id").ToString()];
			if (ticket == null) { throw new Error(Conflict, "no ticket"); }
			Pay(ticket, "g_ticket_num", 1);
			JObject reply = Draw(1, new JObject());
			((JObject)reply["item_save_info"]["u_g_ticket"])[(string)ticket["g_ticket_id"]] = ticket;
			return reply;
		}

		JObject Request()
		{
			string id = U("partner_player_id").ToString();
			if (P("friend_list")[id] != null) { throw new Error(AlreadyFriend, "already friend"); }
			if (P("request_list")[id] != null) { throw new Error(AlreadyFriendRequest, "already requested"); }
			if (P("friend_list").Count >= (int)Status()["friend_list_cap"]) { throw new Error(FullMyFriendList, "friend list full"); }
			JObject partner = (JObject)P("accept_list")[id] ?? FindPlayer(P("others"), U("partner_player_id"));
			P("request_list")[id] = partner;
			return new JObject();
		}

		JObject Cancel()
		{
			// Type 1 withdraws sent requests; any other type removes friends.
			JObject list = U("cancel_type") == 1 ? P("request_list") : P("friend_list");
			foreach (JToken id in (JArray)body["partner_player_id_list"] ?? throw new Error(BadRequest, "missing partner_player_id_list"))
			{
				FindPlayer(list, (uint)id);
				list.Remove((string)id);
			}
			return new JObject();
		}

		JObject Accept()
		{
			// Flag 1 moves the requests received to the friend list; 0 drops them.
			bool accept = U("accept_flag") == 1;
			foreach (JToken id in (JArray)body["partner_player_id_list"] ?? throw new Error(BadRequest, "missing partner_player_id_list"))
			{
				JObject partner = FindPlayer(P("accept_list"), (uint)id);
				if (accept)
				{
					if (P("friend_list").Count >= (int)Status()["friend_list_cap"]) { throw new Error(FullMyFriendList, "friend list full"); }
					P("friend_list")[(string)id] = partner;
				}
				P("accept_list").Remove((string)id);
			}
			return new JObject();
		}

		JObject Detail()
		{
			uint id = U("partner_player_id");
			JObject found = null;
			foreach (string list in new[] { "friend_list", "request_list", "accept_list", "others" })
			{
				found = found ?? (JObject)P(list)[id.ToString()];
			}
			if (found == null) { throw new Error(NoDataPlayerId, "no player " + id); }
			return new JObject { ["player_detail_list"] = new JObject { [id.ToString()] = found } };
		}

		JObject AddFriendRequest()
		{
			uint id = 1000 + (uint)P("accept_list").Count;
			P("accept_list")[id.ToString()] = new JObject { ["player_id"] = id, ["player_name"] = "Player " + id, ["player_rank"] = 1, ["chara_id"] = 1001, ["chara_level"] = 1 };
			return new JObject();
		}

		// ---- solo missions, from the client's master files (Assets/Resources) ----

		const uint ExpPerEnemyLevel = 10, SupportFriendPoint = 10;
		// Numbers as the client's enums give them: a map item holding coins (DropItemInfo.ItemType.Coin), a turn-count sub-mission.
		const int CoinItem = 1, TurnCountSubMission = 1;
		JObject soloMission;
		JArray soloDrops;
		bool soloSupport;

		// A master file as the client ships it: Assets/Resources/<path>.<ext>, found upward from the working or program folder.
		static JToken Asset(string _path)
		{
			foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
			{
				for (DirectoryInfo dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
				{
					string full = Path.Combine(dir.FullName, "Assets", "Resources", _path);
					if (!Directory.Exists(Path.GetDirectoryName(full))) { continue; }
					string file = Directory.GetFiles(Path.GetDirectoryName(full), Path.GetFileName(full) + ".*").FirstOrDefault(f => Path.GetFileNameWithoutExtension(f) == Path.GetFileName(full));
					if (file != null) { return JToken.Parse(File.ReadAllText(file)); }
				}
			}
			return null;
		}

		JObject Mission(uint _id)
		{
			JArray missions = Asset("missiondatalistbin/missiondatalist") as JArray ?? new JArray();
			return missions.Children<JObject>().FirstOrDefault(m => (uint)m["id"] == _id) ?? throw new Error(BadRequest, "no mission " + _id);
		}

		// Each map of the mission with its enemy set (the first of the map's sets), in the order the battle plays them.
		IEnumerable<KeyValuePair<uint, JArray>> MissionMaps(JObject _mission)
		{
			foreach (uint mapId in ((JArray)_mission["mapList"]).Values<uint>())
			{
				JObject map = Asset("mapdatabin/map_" + mapId) as JObject ?? throw new Error(BadRequest, "no map " + mapId);
				JObject set = ((JArray)map["enemySetList"]).Children<JObject>().Select(s => Asset("enemysetdatabin/enemyset_" + (int)s["enemySetId"]) as JObject).FirstOrDefault();
				yield return new KeyValuePair<uint, JArray>(mapId, (JArray)set?["enemySet"] ?? new JArray());
			}
		}

		// Charges the mission's stamina (the master agrees with the mission file); the drops are the enemies (their index in the set, from 1) that can drop, map by map.
		JObject StartSolo()
		{
			uint missionId = U("mission_id");
			JObject mission = Mission(missionId);
			Pay(Status(), "stamina", (uint)(master["mission_stamina"][missionId.ToString()] ?? throw new Error(BadRequest, "no such mission")));
			soloMission = mission;
			soloSupport = (ulong?)body["support_player_id"] > 0;
			soloDrops = new JArray();
			foreach (KeyValuePair<uint, JArray> map in MissionMaps(mission))
			{
				JArray enemy = new JArray();
				for (int i = 0; i < map.Value.Count; i++)
				{
					if ((int?)map.Value[i]["dropRate"] > 0) { enemy.Add(i + 1); }
				}
				soloDrops.Add(new JObject { ["map_id"] = map.Key, ["enemy"] = enemy });
			}
			soloHash = Guid.NewGuid().ToString("N");
			return new JObject { ["hash"] = soloHash, ["u_status"] = Status(), ["drop_unit_list"] = soloDrops };
		}

		// Clears the mission: exp from the enemies' levels, the coins laid on the maps, the drops the client did not exclude,
		// the helper's friend points, and the sub-missions reported (a turn-count one only within its turns).
		JObject ResultSolo()
		{
			if (soloHash == null || (string)body["hash"] != soloHash) { throw new Error(BadRequest, "no mission started with this hash"); }
			JObject mission = soloMission;
			uint missionId = (uint)mission["id"], turns = U("turn_count"), exp = 0, coin = 0;
			JObject subs = (JObject)(player["u_mission_sub"] ?? (player["u_mission_sub"] = new JObject()))[missionId.ToString()]?.DeepClone() ?? new JObject();
			JArray subMissions = (JArray)mission["subMission"] ?? new JArray();
			foreach (uint id in ((JArray)body["clear_sub_mission_id_list"] ?? new JArray()).Values<uint>())
			{
				if (id < 1 || id > subMissions.Count) { throw new Error(BadRequest, "no sub-mission " + id); }
				JToken sub = subMissions[(int)id - 1];
				if ((int)sub["type"] == TurnCountSubMission && turns > (uint)sub["value"]) { continue; }
				subs[id.ToString()] = new JObject { ["mission_id"] = missionId, ["sub_mission_id"] = id, ["clear_flag"] = 1 };
			}
			JObject save = NewSave();
			int floor = 0;
			foreach (KeyValuePair<uint, JArray> map in MissionMaps(mission))
			{
				JObject info = (JObject)Asset("mapdatabin/map_" + map.Key);
				coin += (uint)((JArray)info["mapItemList"] ?? new JArray()).Where(item => (int?)item["item"] == CoinItem).Sum(item => (int?)item["coin"] ?? 0);
				exp += (uint)map.Value.Sum(enemy => (int)((uint?)enemy["level"] ?? 1)) * ExpPerEnemyLevel;
				JToken excluded = ((JArray)body["exclude_drop_unit_list"] ?? new JArray()).FirstOrDefault(e => (uint)e["map_id"] == map.Key);
				foreach (int index in soloDrops[floor++]["enemy"].Values<int>())
				{
					if (excluded == null || !excluded["enemy"].Values<int>().Contains(index)) { AddChara((uint)map.Value[index - 1]["id"], save); }
				}
			}
			soloHash = null;
			Status()["player_exp"] = (uint)Status()["player_exp"] + exp;
			Status()["coin"] = (uint)Status()["coin"] + coin;
			uint friendPoint = soloSupport ? (uint)Math.Max(0, Math.Min((int)SupportFriendPoint, (int)master["friend_point_max_cap"] - (int)Status()["friend_point"])) : 0;
			Status()["friend_point"] = (uint)Status()["friend_point"] + friendPoint;

			JObject cleared = (JObject)P("u_mission")[missionId.ToString()] ?? new JObject { ["mission_id"] = missionId, ["clear_count"] = 0 };
			cleared["clear_flag"] = 1;
			cleared["clear_count"] = (uint)cleared["clear_count"] + 1;
			P("u_mission")[missionId.ToString()] = cleared;
			((JObject)player["u_mission_sub"])[missionId.ToString()] = subs;

			return new JObject
			{
				["item_save_info"] = EndSave(save), ["get_exp"] = exp, ["get_coin"] = coin, ["get_friend_point"] = friendPoint,
				["u_mission"] = new JObject { [missionId.ToString()] = cleared }, ["u_mission_sub"] = new JObject { [missionId.ToString()] = subs },
			};
		}

		JObject Team(string _list)
		{
			JObject teams = (JObject)body["team_list"] ?? throw new Error(BadRequest, "missing team_list");
			foreach (JObject team in teams.Values())
			{
				foreach (JProperty member in team.Properties().Where(p => p.Name.StartsWith("member") && (ulong)p.Value != 0))
				{
					if (P("u_chara")[(string)member.Value] == null) { throw new Error(BadRequest, "no chara " + member.Value); }
				}
			}
			player[_list] = teams;
			return new JObject();
		}

		JObject Season()
		{
			JObject season = (JObject)master["m_rtpvp_open"][U("season_id").ToString()];
			CheckOpen(season, NotOpenRtpvp, ClosedRtpvp);
			return season;
		}

		JObject Record(uint _season)
		{
			JObject record = (JObject)P("u_rtpvp")[_season.ToString()];
			if (record == null)
			{
				record = new JObject { ["season_id"] = _season, ["win_count"] = 0, ["lose_count"] = 0, ["draw_count"] = 0, ["wins_count"] = 0, ["title_pt"] = 0, ["title_id"] = 1, ["ranking_pt"] = 0, ["loses_count"] = 0 };
				P("u_rtpvp")[_season.ToString()] = record;
			}
			return record;
		}

		JObject ModRtPvP()
		{
			JObject record = Record(U("season_id"));
			foreach (string field in new[] { "win_count", "lose_count", "draw_count", "wins_count", "title_pt", "title_id", "ranking_pt", "loses_count" })
			{
				record[field] = U(field);
			}
			return new JObject { ["u_rtpvp"] = P("u_rtpvp") };
		}

		JObject StartBattle(string _log, bool _season)
		{
			uint season = _season ? (uint)Season()["season_id"] : 0;
			JArray log = (JArray)player[_log] ?? new JArray();
			log.Add(new JObject { ["season_id"] = season, ["opponent_player_id"] = (ulong?)body["opponent_player_id"] ?? 0, ["hash"] = body["hash"], ["date"] = DateTime.Now });
			player[_log] = log;
			return new JObject();
		}

		JObject Logs(string _log, uint? _season)
		{
			JObject list = new JObject();
			int i = 0;
			foreach (JObject entry in (JArray)player[_log] ?? new JArray())
			{
				if (_season == null || (uint)entry["season_id"] == _season) { list[(++i).ToString()] = entry; }
			}
			return new JObject { ["log_list"] = list };
		}

		IEnumerable<JObject> EndedSeasons()
		{
			return master["m_rtpvp_open"].Values<JObject>().Where(s => (DateTime)s["ed_date"] < DateTime.Now);
		}

		JObject RtPvPLogPast()
		{
			JObject list = new JObject();
			foreach (JObject season in EndedSeasons())
			{
				JObject record = (JObject)P("u_rtpvp")[(string)season["rtpvp_id"]];
				if (record != null) { list[(string)season["rtpvp_id"]] = record; }
			}
			return new JObject { ["log_list"] = list };
		}

		JObject RtPvPRankingLogList()
		{
			return new JObject { ["log_list"] = new JObject(EndedSeasons().Select(s => new JProperty((string)s["rtpvp_id"], s))) };
		}

		// The stand-in knows one player with a standing, so the ranking holds that player alone.
		JObject Ranking(JObject _record)
		{
			JObject entry = new JObject
			{
				["player_id"] = player["player_id"], ["player_name"] = player["player_name"], ["ranking"] = 1,
				["ranking_pt"] = _record["ranking_pt"], ["title_id"] = _record["title_id"], ["title_pt"] = _record["title_pt"],
			};
			return new JObject { ["ranking_list"] = new JObject { [(string)player["player_id"]] = entry } };
		}

		JObject PvP()
		{
			string id = U("type").ToString();
			JObject pvp = (JObject)P("u_pvp")[id] ?? new JObject { ["pvp_id"] = U("type"), ["pvp_point"] = 0, ["win_count"] = 0, ["lose_count"] = 0 };
			P("u_pvp")[id] = pvp;
			return pvp;
		}

		JObject RankingSelf()
		{
			JObject pvp = (JObject)P("u_pvp")[U("pvp_id").ToString()];
			return new JObject { ["ranking"] = pvp == null ? 0 : 1 };
		}

		JObject JewelShopList()
		{
			return new JObject { ["u_jewel_shop"] = P("u_jewel_shop"), ["u_jewel_shop_limited"] = P("u_jewel_shop_limited"), ["u_jewel_limited"] = P("u_jewel_limited") };
		}

		JObject JewelShop(string _master, string _bought)
		{
			string id = U("jewel_shop_id").ToString();
			JObject item = (JObject)master[_master][id];
			CheckOpen(item, NotOpenJewelShopItem, ClosedJewelShopItem);
			string idField = _master == "m_jewel_shop" ? "jewel_shop_id" : "jewel_shop_limited_id";
			JObject bought = (JObject)P(_bought)[id] ?? new JObject { [idField] = uint.Parse(id), ["get_count"] = 0 };
			uint limit = (uint?)item["limit_count"] ?? 0;
			if (limit > 0 && (uint)bought["get_count"] >= limit) { throw new Error(ExceedPurchaseLimit, "sold out"); }
			if (_master == "m_jewel_shop")
			{
				Pay(Status(), "jewel", (uint)item["price"]);
			}
			else
			{
				Pay((JObject)P("u_jewel_limited")[(string)item["jewel_limited_id"]] ?? new JObject(), "num", (uint)item["price"]);
			}
			bought["get_count"] = (uint)bought["get_count"] + 1;
			P(_bought)[id] = bought;
			JObject save = NewSave();
			foreach (JObject package in JArray.Parse((string)item["get_item_package"]))
			{
				foreach (JToken charaId in (JArray)package["chara_id"] ?? new JArray()) { AddChara((uint)charaId, save); }
			}
			JObject reply = JewelShopList();
			reply["item_save_info"] = EndSave(save);
			return reply;
		}

		JObject Extend(string _cap)
		{
			Pay(Status(), "jewel", 1);
			Status()[_cap] = (uint)Status()[_cap] + 5;
			return new JObject { ["u_status"] = Status() };
		}

		JObject CharaGrowth()
		{
			JObject baseChara = FindChara(U("base_chara_no"));
			JArray materials = (JArray)body["material_chara_no_list"] ?? new JArray();
			foreach (JToken no in materials) { FindChara((ulong)no); }
			Pay(Status(), "coin", U("cost"));
			JObject save = NewSave();
			foreach (JToken no in materials) { P("u_chara").Remove((string)no); ((JArray)save["delete_chara_no_list"]).Add(no); }
			UseMaterials(save);
			baseChara["chara_level"] = Math.Min(99u, (uint)baseChara["chara_level"] + (uint)materials.Count);
			((JObject)save["u_chara"])[(string)baseChara["chara_no"]] = baseChara;
			return new JObject { ["item_save_info"] = EndSave(save) };
		}

		JObject Sale()
		{
			JObject save = NewSave();
			foreach (JToken no in (JArray)body["chara_no_list"] ?? new JArray())
			{
				FindChara((ulong)no);
				P("u_chara").Remove((string)no);
				((JArray)save["delete_chara_no_list"]).Add(no);
			}
			UseMaterials(save);
			Status()["coin"] = (uint)Status()["coin"] + U("coin");
			return new JObject { ["item_save_info"] = EndSave(save) };
		}

		JObject FindChara(ulong _no)
		{
			JObject chara = (JObject)P("u_chara")[_no.ToString()];
			if (chara == null) { throw new Error(BadRequest, "no chara " + _no); }
			return chara;
		}

		void UseMaterials(JObject _save)
		{
			foreach (JObject used in ((JObject)body["material_list"] ?? new JObject()).Values())
			{
				string id = (string)used["chara_id"];
				JObject have = (JObject)P("u_chara_material")[id];
				if (have == null) { throw new Error(BadRequest, "no material " + id); }
				Pay(have, "num", (uint)used["num"]);
				((JObject)_save["u_chara_material"])[id] = have;
			}
		}

		JObject ModGashaStepUpCount()
		{
			foreach (JObject stepup in master["m_gasha_stepup"].Values())
			{
				P("u_gasha_stepup")[(string)stepup["gasha_stepup_id"]] = new JObject { ["gasha_stepup_id"] = stepup["gasha_stepup_id"], ["stepup_count"] = U("value1") };
			}
			return (JObject)player.DeepClone();
		}
	}
}
