// Stands in for the game's server: an HttpListener on 127.0.0.1 that answers the client's API calls
// (POST /<ApiName>, JSON body) from the in-memory state of one player, loaded from player.json, and
// serves a blank image for each image path (img/…).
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
			AlreadyFriendRequest = 481, FullMyFriendList = 482, AlreadyFriend = 486, ExceedPurchaseLimit = 488,
			ExceedCharaTeamMissionCostLimit = 490;

		class Error : Exception
		{
			public readonly int code;
			public Error(int _code, string _message) : base(_message) { code = _code; }
		}

		// A 1x1 transparent PNG.
		static readonly byte[] blankImage = Convert.FromBase64String("iVBORw0KGgoAAAANSUhEUgAAAAEAAAABCAYAAAAfFcSJAAAADUlEQVR42mNkYPhfDwAChwGA60e6kgAAAABJRU5ErkJggg==");

		HttpListener listener;
		Thread thread;
		JObject master;
		JObject initialPlayer;
		JObject player;
		JObject body;
		Random random = new Random(1);
		public TimeSpan clockOffset;	// how far a test has moved the server's clock past the machine's (the day Date counts)
		string soloHash;
		JObject hostedMatch;	// the last RtPvPStartHost or RtPvPPracticeStartHost (season 0), until its guest starts
		JObject leagueBattle;	// the last league start's season and the outcomes it offered, until its result
		JObject practiceBattle;	// the last friend battle start's log entry, until its result
		readonly Dictionary<string, Func<JObject>> apis;

		public string Url { get; private set; }

		public Server()
		{
			apis = new Dictionary<string, Func<JObject>>
			{
				{ "Auth", Auth },
				{ "StartUp", StartUp },
				{ "Player", () => (JObject)player.DeepClone() },
				{ "Date", Date },
				{ "AchievementList", () => new JObject { ["u_achievement"] = P("u_achievement") } },
				{ "AchievementGet", AchievementGet },
				{ "BoxList", BoxList },
				{ "BoxGet", BoxGet },
				{ "AddBox", AddBox },
				{ "RareGasha", () => RareGasha(null, 1) },
				{ "EventGasha", () => RareGasha(null, 2, 4, 6, 7) },
				{ "TutorialGasha", () => RareGasha(null, 3) },
				{ "StepUpGasha", () => RareGasha(U("gasha_stepup_id").ToString(), 5) },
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
				{ "RtPvPTop", RtPvPTop },
				{ "ModRtPvP", ModRtPvP },
				{ "RtPvPLogCurrent", () => Logs("rtpvp_log", (uint)Season()["rtpvp_id"]) },
				{ "RtPvPPracticeLogCurrent", () => Logs("rtpvp_practice_log", null) },
				{ "RtPvPLogPast", RtPvPLogPast },
				{ "RtPvPRankingLogList", RtPvPRankingLogList },
				{ "RtPvPTRankingTotal", () => TitleRanking(false) },
				{ "RtPvPTRankingAround", () => TitleRanking(true) },
				{ "RtPvPRRankingTotal", () => RankingList(Ranked(Standings((uint)Season()["rtpvp_id"]), "ranking_pt").Take(RankingTop)) },
				{ "RtPvPRRankingAround", () => AroundPlayer(Ranked(Standings((uint)Season()["rtpvp_id"]), "ranking_pt")) },
				{ "RtPvPResult", RtPvPResult },
				{ "RtPvPStartHost", () => RtPvPStartHost("rtpvp_log", true) },
				{ "RtPvPStartGuest", () => RtPvPStartGuest("rtpvp_log", true) },
				{ "RtPvPPracticeStartHost", () => RtPvPStartHost("rtpvp_practice_log", false) },
				{ "RtPvPPracticeStartGuest", () => RtPvPStartGuest("rtpvp_practice_log", false) },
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
				{ "AddChara", () => Mod(() => { foreach (JObject item in Data().Values()) { for (uint i = 0; i < ((uint?)item["num"] ?? 1); i++) { AddChara((uint)item["chara_id"], new JObject(), item); } } }) },
				{ "ModChara", () => Mod(() => { foreach (JObject chara in Data().Values()) { FindPlayer(P("u_chara"), (uint)chara["chara_no"]); P("u_chara")[(string)chara["chara_no"]] = chara; } }) },
				{ "ModCharaMaterial", () => Mod(() => Merge("u_chara_material", "chara_id")) },
				{ "ModCharaBook", () => Mod(() => Merge("u_chara_book", "chara_id")) },
				{ "ModMission", () => Mod(() => player["u_mission"] = Data()) },
				{ "DelPlayer", () => { player = (JObject)initialPlayer.DeepClone(); return new JObject(); } },
				{ "AddFriendRequest", AddFriendRequest },
				{ "ModShopiOSVerify511", () => { player["purchase_debug_mode"] = U("type"); return new JObject(); } },
			};
		}

		/// <summary>Sets a field of the player's record, as the server's own tools would (for example the league's CPU flag, rtpvp_cpu_flag).</summary>
		public void SetPlayerField(string _field, JToken _value) { player[_field] = _value; }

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
				// A request still being answered when the server stops is dropped, as a stopped server would.
				try { Answer(context); }
				catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException) { return; }
			}
		}

		void Answer(HttpListenerContext _context)
		{
			string api = _context.Request.Url.AbsolutePath.Trim('/');
			if (api.StartsWith("img/"))
			{
				// Art is not here: each image the server would hold is a blank one.
				Console.WriteLine("[Server] " + api + " -> " + OK);
				_context.Response.ContentType = "image/png";
				_context.Response.OutputStream.Write(blankImage, 0, blankImage.Length);
				_context.Response.Close();
				return;
			}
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

		// The item each jewel_shop_type of m_jewel_shop is paid with, as the client's shop pages show it.
		static readonly Dictionary<uint, uint> shopPrices = new Dictionary<uint, uint> { { 1, 5 }, { 2, 3 }, { 3, 4 } };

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
				for (int i = 0; i < num; i++) { AddChara((uint)_item["chara_id"], _save, _item); }
			}
			else if (type == 8)
			{
				string id = (string)_item["g_ticket_id"];
				JObject ticket = (JObject)P("u_g_ticket")[id] ?? new JObject { ["g_ticket_id"] = (uint)_item["g_ticket_id"], ["g_ticket_num"] = 0 };
				ticket["g_ticket_num"] = (uint)ticket["g_ticket_num"] + num;
				P("u_g_ticket")[id] = ticket;
				((JObject)_save["u_g_ticket"])[id] = ticket;
			}
			else if (type == 9)
			{
				// A limited coin: the count of its id, which the shop's limited items are paid from.
				string id = (string)_item["id"];
				JObject coin = (JObject)P("u_jewel_limited")[id] ?? new JObject { ["jewel_limited_id"] = (uint)_item["id"], ["num"] = 0 };
				coin["num"] = (uint)coin["num"] + num;
				P("u_jewel_limited")[id] = coin;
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

		// Stats of the new unit: level 1 unless _stats (a present, a package or a debug entry) gives them.
		static readonly string[] charaStats = { "chara_level", "skill_level", "ability_count", "luck", "plus_s", "plus_a", "plus_d", "plus_sp", "exlimit_count" };

		void AddChara(uint _charaId, JObject _save, JObject _stats = null)
		{
			uint no = P("u_chara").Properties().Select(p => uint.Parse(p.Name)).DefaultIfEmpty(0u).Max() + 1;
			JObject chara = new JObject
			{
				["chara_no"] = no, ["chara_id"] = _charaId, ["chara_level"] = 1, ["skill_level"] = 1, ["ability_count"] = 0, ["luck"] = 1, ["chara_exp"] = 0,
			};
			foreach (string stat in charaStats.Where(f => _stats != null && _stats[f] != null && _stats[f].Type != JTokenType.Null))
			{
				chara[stat] = Math.Max((uint)_stats[stat], (uint?)chara[stat] ?? 0);
			}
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

		// The stand-in holds one player: a device signs in as it and gets a new session id.
		JObject Auth()
		{
			player["ssid"] = Guid.NewGuid().ToString("N");
			return new JObject
			{
				["player_id"] = player["player_id"], ["ssid"] = player["ssid"], ["box_hash"] = BoxHash(), ["box_count"] = BoxCount(),
				["friend_accept_count"] = P("accept_list").Count,
			};
		}

		// The first call of a day counts a login: the total always, the run of days unless a day was missed.
		JObject Date()
		{
			DateTime today = (DateTime.Now + clockOffset).Date;
			DateTime? last = (DateTime?)player["login_date"];
			int first = last == today ? 0 : 1;
			if (first == 1)
			{
				player["login_total_count"] = ((uint?)player["login_total_count"] ?? 0) + 1;
				player["login_continuity_count"] = last == today.AddDays(-1) ? ((uint?)player["login_continuity_count"] ?? 0) + 1 : 1;
				player["login_date"] = today;
			}
			return new JObject
			{
				["login_total_count"] = player["login_total_count"], ["login_total_flag"] = first,
				["login_continuity_count"] = player["login_continuity_count"], ["login_continuity_flag"] = first,
				["box_hash"] = BoxHash(), ["box_count"] = BoxCount(),
				["support_passive_friend_point"] = (uint?)player["support_passive_friend_point"] ?? 0, ["u_status"] = Status(),
			};
		}

		JObject StartUp()
		{
			JObject reply = (JObject)master.DeepClone();
			reply.Remove("gasha_chara_ids");
			// Image addresses are under the server's own.
			foreach (JObject banner in reply["m_banner"].Values().Where(b => b["banner_img_url"] != null))
			{
				banner["banner_img_url"] = Url + (string)banner["banner_img_url"];
			}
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
			return new JObject { ["box_hash"] = BoxHash(), ["box_count"] = BoxCount() };
		}

		void AddPresent(JObject _item, string _title)
		{
			ulong no = P("u_box").Properties().Select(p => ulong.Parse(p.Name)).DefaultIfEmpty(0ul).Max() + 1;
			JObject present = (JObject)_item.DeepClone();
			present["box_no"] = no;
			present["message_title"] = _title;
			present["in_date"] = DateTime.Now;
			present["limit_date"] = DateTime.Now.AddDays((int)master["box_limit_days"]);
			P("u_box")[no.ToString()] = present;
		}

		// The presents that can still be received: those not past their limit date.
		int BoxCount()
		{
			return P("u_box").Values().Count(present => present["limit_date"] == null || (DateTime)present["limit_date"] >= DateTime.Now);
		}

		string BoxHash()
		{
			return P("u_box").ToString(Formatting.None).GetHashCode().ToString("x8");
		}

		JObject BoxList()
		{
			return new JObject { ["box_hash"] = BoxHash(), ["box_count"] = BoxCount(), ["u_box"] = P("u_box") };
		}

		JObject BoxGet()
		{
			JObject save = NewSave();
			JArray expired = new JArray();
			foreach (JToken no in (JArray)body["box_no_list"] ?? throw new Error(BadRequest, "missing box_no_list"))
			{
				JObject present = (JObject)P("u_box")[(string)no];
				if (present == null) { throw new Error(BadRequest, "no present " + no); }
				// A present past its limit date is taken out of the box unreceived.
				if (present["limit_date"] != null && (DateTime)present["limit_date"] < DateTime.Now) { expired.Add(no); }
				else { GiveItem(present, save); }
				P("u_box").Remove((string)no);
			}
			return new JObject { ["item_save_info"] = EndSave(save), ["expired_box_no_list"] = expired };
		}

		JObject AddBox()
		{
			foreach (JObject item in ((JObject)body["item_list"] ?? throw new Error(BadRequest, "missing item_list")).Values()) { AddPresent(item, "Debug"); }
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

		// A summon of the m_gasha_rare rows whose gasha_rare_type is one of _types: once, or the
		// continuity count where the row offers it (continuity_flag). The first first_free_count
		// summons of a row with first_free_flag cost nothing (counted in u_gasha_rare_counter_each).
		JObject RareGasha(string _stepupId, params uint[] _types)
		{
			JObject gasha = (JObject)master["m_gasha_rare"][U("gasha_id").ToString()];
			CheckOpen(gasha, NotOpenGasha, ClosedGasha);
			if (!_types.Contains((uint)gasha["gasha_rare_type"])) { throw new Error(BadRequest, "gasha " + gasha["gasha_rare_id"] + " is not of this kind"); }
			uint count = U("play_count");
			bool continuity = count == (uint)gasha["continuity_count"] && ((uint?)gasha["continuity_flag"] ?? 0) > 0;
			if (count != 1 && !continuity) { throw new Error(BadRequest, "play_count"); }
			JObject step = null;
			if (_stepupId != null)
			{
				JObject stepup = (JObject)master["m_gasha_stepup"][_stepupId];
				CheckOpen(stepup, NotOpenGasha, ClosedGasha);
				string[] ids = ((string)stepup["gasha_rare_ids"]).Split(',');
				step = (JObject)P("u_gasha_stepup")[_stepupId] ?? new JObject { ["gasha_stepup_id"] = uint.Parse(_stepupId), ["stepup_count"] = 0 };
				uint done = (uint)step["stepup_count"], loops = (uint?)stepup["loop_count_limit"] ?? 0;
				if (loops > 0 && done >= loops * ids.Length) { throw new Error(ClosedGasha, "step-up finished"); }
				if (ids[done % ids.Length].Trim() != (string)gasha["gasha_rare_id"]) { throw new Error(BadRequest, "not the current step"); }
			}
			string id = (string)gasha["gasha_rare_id"];
			JObject counter = (JObject)P("u_gasha_rare_counter_each")[id] ?? new JObject { ["gasha_rare_id"] = gasha["gasha_rare_id"], ["counter_all"] = 0, ["counter_daily"] = 0, ["up_date"] = DateTime.Now };
			bool free = ((uint?)gasha["first_free_flag"] ?? 0) != 0 && (uint)counter["counter_all"] < ((uint?)gasha["first_free_count"] ?? 0);
			Pay(Status(), "jewel", free ? 0 : continuity ? (uint)gasha["continuity_consume_num"] : (uint)gasha["once_consume_num"]);
			counter["counter_daily"] = ((DateTime)counter["up_date"]).Date == DateTime.Now.Date ? (uint)counter["counter_daily"] + 1 : 1;
			counter["counter_all"] = (uint)counter["counter_all"] + 1;
			counter["up_date"] = DateTime.Now;
			P("u_gasha_rare_counter_each")[id] = counter;
			JObject reply = new JObject { ["u_gasha_rare_counter_each"] = P("u_gasha_rare_counter_each") };
			if (step != null)
			{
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
			JObject gasha = (JObject)master["m_gasha_g_ticket"][U("gasha_id").ToString()];
			CheckOpen(gasha, NotOpenGasha, ClosedGasha);
			// The summon's rows name the tickets it takes and how many of each (type1_…, type2_…).
			string sheet = new[] { "type1", "type2" }.FirstOrDefault(t => (uint?)gasha[t + "_g_ticket_id"] == U("g_ticket_id"));
			if (sheet == null) { throw new Error(BadRequest, "ticket " + U("g_ticket_id") + " is not taken by this summon"); }
			uint consume = (uint)gasha[sheet + "_once_consume_num"];
			if (U("used") != consume) { throw new Error(BadRequest, "used " + U("used") + ", the summon takes " + consume); }
			JObject ticket = (JObject)P("u_g_ticket")[U("g_ticket_id").ToString()];
			if (ticket == null) { throw new Error(Conflict, "no ticket"); }
			Pay(ticket, "g_ticket_num", consume);
			// The draws of the ticket's button as the summon list lays the rows out: of two, the one
			// taking more tickets (after the ticket id) draws once and the other ten; a lone row draws ten.
			string[] sheets = new[] { "type1", "type2" }.Where(t => (uint?)gasha[t + "_g_ticket_id"] > 0 && (uint?)gasha[t + "_once_consume_num"] > 0)
				.OrderBy(t => (uint)gasha[t + "_once_consume_num"]).ThenBy(t => (uint)gasha[t + "_g_ticket_id"]).ToArray();
			JObject reply = Draw(sheets.Length > 1 && sheets[1] == sheet ? 1u : 10u, new JObject());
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
				if (accept && P("friend_list")[(string)id] != null) { throw new Error(AlreadyFriend, "already friend"); }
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
			// A new id: past every player the stand-in knows; the requester has just been on (its last access is now).
			uint id = new[] { "friend_list", "request_list", "accept_list", "others" }.SelectMany(l => P(l).Properties()).Select(p => uint.Parse(p.Name)).Append(999u).Max() + 1;
			P("accept_list")[id.ToString()] = new JObject { ["player_id"] = id, ["player_name"] = "Player " + id, ["player_rank"] = 1, ["chara_id"] = 1001, ["chara_level"] = 1, ["last_access_date"] = DateTime.Now };
			return new JObject();
		}

		// ---- solo missions, from the client's master files (Assets/Resources) ----

		const uint ExpPerEnemyLevel = 10, SupportFriendPoint = 10;
		// Numbers as the client's enums give them: a map item holding coins (DropItemInfo.ItemType.Coin), a turn-count sub-mission, the tower's stage category (StageCategory.SRoad).
		const int CoinItem = 1, TurnCountSubMission = 1, SRoadStageCategory = 5;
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
			// The rank is the first row of the client's rank table (ranktablebin) whose total exp is not reached yet (else its last);
			// a rise fills the stamina up to the new rank's.
			JArray ranks = (JArray)Asset("ranktablebin");
			JToken rank = ranks.FirstOrDefault(r => (uint)r["totalExp"] > (uint)Status()["player_exp"]) ?? ranks.Last;
			if ((uint)rank["rank"] > (uint)Status()["player_rank"]) { Status()["player_rank"] = rank["rank"]; Status()["stamina"] = Math.Max((uint)Status()["stamina"], (uint)rank["stamina"]); }
			Status()["coin"] = (uint)Status()["coin"] + coin;
			uint friendPoint = soloSupport ? (uint)Math.Max(0, Math.Min((int)SupportFriendPoint, (int)master["friend_point_max_cap"] - (int)Status()["friend_point"])) : 0;
			Status()["friend_point"] = (uint)Status()["friend_point"] + friendPoint;

			JObject cleared = (JObject)P("u_mission")[missionId.ToString()] ?? new JObject { ["mission_id"] = missionId, ["clear_count"] = 0 };
			cleared["clear_flag"] = 1;
			cleared["clear_count"] = (uint)cleared["clear_count"] + 1;
			P("u_mission")[missionId.ToString()] = cleared;
			((JObject)player["u_mission_sub"])[missionId.ToString()] = subs;
			// A tower clear (the client's sroad_flag) of a tower stage's mission (category SRoad in the client's stage list) records each
			// of its floors (maps) as cleared; a trial stage may list the same mission, and its clear records none.
			JObject sroad = new JObject();
			bool tower = (byte?)body["sroad_flag"] == 1 && ((JArray)Asset("stagedatabin/stageinfo")?["stages"] ?? new JArray()).SelectMany(s => ((JArray)s["stageList"]).Children<JObject>())
				.Any(s => (int)s["category"] == SRoadStageCategory && ((JArray)s["missionList"]).Values<uint>().Contains(missionId));
			foreach (uint mapId in tower ? ((JArray)mission["mapList"]).Values<uint>() : Enumerable.Empty<uint>())
			{
				sroad[missionId + "_" + mapId] = new JObject { ["sroad_id"] = missionId, ["map_id"] = mapId, ["clear_flag"] = 1 };
			}
			JObject records = (JObject)player["u_sroad"] ?? (JObject)(player["u_sroad"] = new JObject());
			foreach (JProperty record in sroad.Properties()) { records[record.Name] = record.Value.DeepClone(); }

			return new JObject
			{
				["item_save_info"] = EndSave(save), ["get_exp"] = exp, ["get_coin"] = coin, ["get_friend_point"] = friendPoint,
				["u_mission"] = new JObject { [missionId.ToString()] = cleared }, ["u_mission_sub"] = new JObject { [missionId.ToString()] = subs },
				["u_sroad"] = sroad,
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
				// A quest team's units' costs (the client's unit master) stay within the player's rank's team cost.
				if (_list != "u_chara_team_mission") { continue; }
				int cost = team.Properties().Where(p => p.Name.StartsWith("member") && (ulong)p.Value != 0).Sum(p => (int)UnitMaster((uint)P("u_chara")[(string)p.Value]["chara_id"])["cost"]);
				if (cost > TeamCost((uint)Status()["player_rank"])) { throw new Error(ExceedCharaTeamMissionCostLimit, "team cost " + cost); }
			}
			player[_list] = teams;
			return new JObject();
		}

		// The team cost of a rank, as the client's player settings (PlayerDataBin/playerParam) give it: its range's
		// baseValue plus rate * (steps into the range)^exponent, rounded down.
		static int TeamCost(uint _rank)
		{
			JObject range = ((JArray)Asset("PlayerDataBin/playerParam")["rankRanges"]).Children<JObject>().First(r => _rank <= (uint)r["endRank"]);
			JObject param = (JObject)range["costParam"];
			return (int)param["baseValue"] + (int)Math.Floor((float)param["rate"] * Math.Pow(_rank - (int)range["startRank"], (float?)param["exponent"] ?? 1f));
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
				record = new JObject { ["rtpvp_id"] = _season, ["win_count"] = 0, ["lose_count"] = 0, ["draw_count"] = 0, ["wins_count"] = 0, ["title_pt"] = 0, ["title_id"] = 1, ["ranking_pt"] = 0, ["loses_count"] = 0 };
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

		JObject RtPvPTop()
		{
			uint season = (uint)Season()["rtpvp_id"];
			JObject record = Record(season);
			if (U("ranking_flag") == 1)
			{
				string me = (string)player["player_id"];
				record["ranking"] = Ranked(Standings(season), "ranking_pt").FindIndex(r => (string)r["player_id"] == me) + 1;
			}
			return new JObject { ["u_rtpvp"] = P("u_rtpvp") };
		}

		JObject StartBattle(string _log, bool _season, ulong? _opponent = null)
		{
			uint season = _season ? (uint)Season()["rtpvp_id"] : 0;
			JArray log = (JArray)player[_log] ?? new JArray();
			log.Add(Opponent(new JObject { ["season_id"] = season, ["player_id"] = _opponent ?? (ulong?)body["opponent_player_id"] ?? 0, ["hash"] = body["hash"], ["in_date"] = DateTime.Now }));
			if (player[_log] == null) { player[_log] = log; }
			practiceBattle = _season ? null : (JObject)log.Last;
			if (!_season) { return new JObject(); }
			leagueBattle = Outcomes(Season());
			return (JObject)leagueBattle.DeepClone();
		}

		// Gives a log entry its opponent as the log's reader reads it: the name, the frame and player_info (format 1: rank,
		// title points, title, ranking points, ranking, the six units' ids and levels, the leader's ability, six lucks, the
		// leader's pluses and limit breaks), from the opponent's row in the player lists (its leader unit) or, for a league
		// CPU, in the client's leaguecpu (its first unit leads, its title and title points), and, for a league battle, in the
		// season's standings.
		JObject Opponent(JObject _entry)
		{
			ulong id = (ulong)_entry["player_id"];
			JObject cpu = ((JArray)Asset("leaguedatabin/leaguecpu")).SelectMany(r => r["Value"].Children<JObject>()).FirstOrDefault(c => (ulong)c["id"] == id);
			JObject known = new[] { "friend_list", "request_list", "accept_list", "others" }.Select(l => (JObject)P(l)[id.ToString()]).FirstOrDefault(p => p != null)
				?? (cpu == null ? new JObject() : new JObject { ["player_name"] = cpu["userName"], ["player_rank"] = cpu["rank"], ["chara_id"] = cpu["chara_id"][0], ["chara_level"] = cpu["chara_level"][0] });
			JObject row = ((uint)_entry["season_id"] == 0 ? null : Ranked(Standings((uint)_entry["season_id"]), "ranking_pt").FirstOrDefault(r => (ulong)r["player_id"] == id))
				?? (cpu == null ? new JObject() : new JObject { ["title_pt"] = cpu["titlePoint"] ?? 0, ["title_id"] = cpu["titleId"] ?? 0 });
			object[] info = { 1, known["player_rank"] ?? 0, row["title_pt"] ?? 0, row["title_id"] ?? 0, row["ranking_pt"] ?? 0, row["ranking"] ?? 0, known["chara_id"] ?? 0 };
			_entry["player_name"] = known["player_name"] ?? string.Empty;
			_entry["frame_id"] = row["frame_id"] ?? 0;
			_entry["player_info"] = string.Join(",", info.Concat(Enumerable.Repeat<object>(0, 5)).Append(known["chara_level"] ?? 0).Concat(Enumerable.Repeat<object>(0, 17)));
			return _entry;
		}

		// What a win, a loss and a draw would give, from the season's rules and the player's record: each
		// result's points and league coins, and on a win a bonus for each win of the current streak.
		JObject Outcomes(JObject _season)
		{
			JObject rules = (JObject)_season["rules"];
			uint streak = (uint)Record((uint)_season["rtpvp_id"])["wins_count"];
			JObject outcomes = new JObject { ["season_id"] = _season["rtpvp_id"] };
			foreach (string result in new[] { "win", "lose", "draw" })
			{
				JObject info = new JObject();
				foreach (string kind in new[] { "ranking_pt", "title_pt", "jewel_special" })
				{
					uint basePt = (uint)rules[result][kind], wins = result == "win" ? (uint)rules["wins_b"] * streak : 0;
					info[kind] = new JObject { ["base_pt"] = basePt, ["wins_b"] = wins, ["total_pt"] = basePt + wins };
				}
				outcomes[result + "_result_info"] = info;
			}
			return outcomes;
		}

		// The result of the last league start (1 win, 2 loss, 3 draw): the outcome offered for it goes to the
		// season's record (points, counts, streaks; a loss's title points are taken off, not below 0) and the
		// player's league coins, the result and its report to the battle's log entry. A friend battle's result
		// goes to its log entry only.
		JObject RtPvPResult()
		{
			uint result = U("result");
			if (practiceBattle != null && result >= 1 && result <= 3)
			{
				practiceBattle["result"] = result;
				practiceBattle = null;
				return new JObject();
			}
			if (leagueBattle == null || (uint)leagueBattle["season_id"] != U("season_id") || result < 1 || result > 3)
			{
				throw new Error(BadRequest, "no league battle to end");
			}
			string name = new[] { "win", "lose", "draw" }[result - 1];
			JObject outcome = (JObject)leagueBattle[name + "_result_info"];
			leagueBattle = null;
			JObject record = Record(U("season_id"));
			record["ranking_pt"] = (uint)record["ranking_pt"] + (uint)outcome["ranking_pt"]["total_pt"];
			uint title = (uint)record["title_pt"], titlePt = (uint)outcome["title_pt"]["total_pt"];
			record["title_pt"] = result == 2 ? title - Math.Min(title, titlePt) : title + titlePt;
			record[name + "_count"] = (uint)record[name + "_count"] + 1;
			record["wins_count"] = result == 1 ? (uint)record["wins_count"] + 1 : 0;
			record["loses_count"] = result == 2 ? (uint)record["loses_count"] + 1 : 0;
			// The titles (the client's leaguetitle): a won promotion battle (upgrade_flag) raises the title to the next one;
			// title points that reach the next title's make the next battle the promotion battle.
			List<JObject> titles = ((JArray)Asset("leaguedatabin/leaguetitle")).Children<JObject>().ToList();
			int held = titles.FindIndex(t => (uint)t["titleId"] == (uint)record["title_id"]);
			JObject next = held >= 0 && held + 1 < titles.Count ? titles[held + 1] : null;
			if ((int?)record["upgrade_flag"] == 1 && next != null)
			{
				if (result == 1) { record["title_id"] = next["titleId"]; record["upgrade_flag"] = 0; }
			}
			else if (next != null && (uint)record["title_pt"] >= (uint)next["titlePoint"]) { record["upgrade_flag"] = 1; }
			// A win of the league's tutorial CPU battle (the player's CPU flag) clears the flag.
			if (result == 1 && (int?)player["rtpvp_cpu_flag"] == 1) { player["rtpvp_cpu_flag"] = 0; }
			Status()["jewel_special"] = (uint)Status()["jewel_special"] + (uint)outcome["jewel_special"]["total_pt"];
			JObject entry = (JObject)((JArray)player["rtpvp_log"]).Last;
			entry["result"] = result;
			entry["result_info"] = body["result_info"];
			return new JObject { ["u_rtpvp"] = P("u_rtpvp"), ["u_status"] = Status() };
		}

		// The host names its opponent; that player's RtPvPStartGuest then finds the match. The host is the
		// request's player: another player's start (its program, matched with this one) goes to no log here.
		JObject RtPvPStartHost(string _log, bool _season)
		{
			JObject reply = (ulong)body["player_id"] == (ulong)player["player_id"] ? StartBattle(_log, _season) : new JObject();
			hostedMatch = new JObject { ["season_id"] = U("season_id"), ["host"] = body["player_id"], ["guest"] = (ulong)body["opponent_player_id"] };
			return reply;
		}

		JObject RtPvPStartGuest(string _log, bool _season)
		{
			if (hostedMatch == null || (uint)hostedMatch["season_id"] != U("season_id") || (ulong)hostedMatch["guest"] != (ulong)player["player_id"])
			{
				throw new Error(BadRequest, "no match hosted for this player");
			}
			ulong host = (ulong)hostedMatch["host"];
			hostedMatch = null;
			return StartBattle(_log, _season, host);
		}

		JObject Logs(string _log, uint? _season)
		{
			JObject list = new JObject();
			int i = 0;
			foreach (JObject entry in (JArray)player[_log] ?? new JArray())
			{
				if (_season == null || (uint)entry["season_id"] == _season) { list[(++i).ToString()] = entry; }
			}
			JObject res = new JObject { ["log_list"] = list };
			// A friend battle's record (no season) counts its ended battles' results (1 win, 2 loss, 3 draw).
			if (_season == null) { res["u_rtpvp_practice"] = new JObject { ["win_count"] = Count(list, 1), ["lose_count"] = Count(list, 2), ["draw_count"] = Count(list, 3) }; }
			return res;
		}

		static int Count(JObject _list, uint _result) { return _list.Properties().Count(p => (uint?)p.Value["result"] == _result); }

		IEnumerable<JObject> EndedSeasons()
		{
			return ((JObject)master["m_rtpvp_open"]).Properties().Select(p => (JObject)p.Value).Where(s => (DateTime)s["ed_date"] < DateTime.Now);
		}

		// The player's standing in each ended season: the record with its final rank and the season's dates.
		JObject RtPvPLogPast()
		{
			JObject list = new JObject();
			foreach (JObject season in EndedSeasons())
			{
				uint id = (uint)season["rtpvp_id"];
				if (P("u_rtpvp")[id.ToString()] == null) { continue; }
				JObject past = (JObject)Record(id).DeepClone();
				string me = (string)player["player_id"];
				past["ranking"] = Ranked(Standings(id), "ranking_pt").FindIndex(r => (string)r["player_id"] == me) + 1;
				past["op_date"] = season["op_date"];
				past["ed_date"] = season["ed_date"];
				list[id.ToString()] = past;
			}
			return new JObject { ["log_list"] = list };
		}

		JObject RtPvPRankingLogList()
		{
			return new JObject { ["log_list"] = new JObject(EndedSeasons().Select(s => new JProperty((string)s["rtpvp_id"], s))) };
		}

		const int RankingTop = 100, RankingAround = 5;

		// A season's standings as ranking rows: the player's record and the other players' (rtpvp_others).
		List<JObject> Standings(uint _season)
		{
			JObject record = Record(_season);
			List<JObject> rows = new List<JObject>
			{
				new JObject
				{
					["player_id"] = player["player_id"], ["player_name"] = player["player_name"], ["player_rank"] = Status()["player_rank"],
					["frame_id"] = (uint?)player["rtpvp_frame_id"] ?? 0, ["ranking_pt"] = record["ranking_pt"], ["title_id"] = record["title_id"], ["title_pt"] = record["title_pt"],
				},
			};
			foreach (JObject other in (JArray)P("rtpvp_others")[_season.ToString()] ?? new JArray()) { rows.Add((JObject)other.DeepClone()); }
			return rows;
		}

		// Orders the rows by _points, highest first, and numbers their ranking from 1.
		List<JObject> Ranked(IEnumerable<JObject> _rows, string _points)
		{
			List<JObject> list = _rows.OrderByDescending(r => (uint)r[_points]).ToList();
			for (int i = 0; i < list.Count; i++) { list[i]["ranking"] = i + 1; }
			return list;
		}

		JObject RankingList(IEnumerable<JObject> _rows)
		{
			return new JObject { ["ranking_list"] = new JObject(_rows.Select(r => new JProperty((string)r["player_id"], r))) };
		}

		// The ranking of one title by title points: its top, or the rows around the player (none when the player holds another title).
		JObject TitleRanking(bool _around)
		{
			uint title = U("title_id");
			List<JObject> list = Ranked(Standings((uint)Season()["rtpvp_id"]).Where(r => (uint)r["title_id"] == title), "title_pt");
			return _around ? AroundPlayer(list) : RankingList(list.Take(RankingTop));
		}

		// The rows of a ranked list around the player (none when the player is not in it).
		JObject AroundPlayer(List<JObject> _list)
		{
			int me = _list.FindIndex(r => (string)r["player_id"] == (string)player["player_id"]);
			return RankingList(me < 0 ? new List<JObject>() : _list.Skip(Math.Max(0, me - RankingAround)).Take(RankingAround * 2 + 1));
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
				Pay(Status(), itemFields[shopPrices[(uint)item["jewel_shop_type"]]], (uint)item["price"]);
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
				if ((uint)package["type"] != 1) { GiveItem(package, save); continue; }
				// A unit package lists its units in chara_id and their stats in arrays beside it.
				JArray charaIds = (JArray)package["chara_id"];
				for (int i = 0; i < charaIds.Count; i++)
				{
					JObject stats = new JObject(charaStats.Where(f => package[f] is JArray values && i < values.Count).Select(f => new JProperty(f, package[f][i])));
					AddChara((uint)charaIds[i], save, stats);
				}
			}
			JObject reply = JewelShopList();
			reply["item_save_info"] = EndSave(save);
			return reply;
		}

		// Widens a list by list_extend_num for list_extend_consume_num jewels, up to the master's <cap>_max_cap.
		JObject Extend(string _cap)
		{
			uint cap = (uint)Status()[_cap], max = (uint)master[_cap.Replace("_cap", "_max_cap")];
			if (cap >= max) { throw new Error(Conflict, _cap + " is at its maximum"); }
			Pay(Status(), "jewel", (uint)master["list_extend_consume_num"]);
			Status()[_cap] = Math.Min(max, cap + (uint)master["list_extend_num"]);
			return new JObject { ["u_status"] = Status() };
		}

		// Fusion: the base takes the materials' experience as the client's fusion board counts it from the
		// unit master (each material unit its unit's levelExps value at its level, each material item its
		// unit's level-1 value), levels up through the base unit's levelExps up to its maximum level and
		// gains a skill level per material of its own kind. It costs mix_ring_per_level coin per material
		// and level of the base.
		JObject CharaGrowth()
		{
			ulong baseNo = U("base_chara_no");
			JObject baseChara = FindChara(baseNo);
			JArray materials = (JArray)body["material_chara_no_list"] ?? new JArray();
			JObject items = (JObject)body["material_list"] ?? new JObject();
			JObject[] charas = materials.Select(no => (ulong)no == baseNo ? throw new Error(BadRequest, "the base is a material") : SellableChara((ulong)no)).ToArray();
			uint count = (uint)charas.Length + items.Values().Aggregate(0u, (sum, item) => sum + (uint)item["num"]);
			if (count == 0) { throw new Error(BadRequest, "no material"); }
			Pay(Status(), "coin", (uint)baseChara["chara_level"] * (uint)master["mix_ring_per_level"] * count);
			JObject save = NewSave();
			foreach (JToken no in materials) { P("u_chara").Remove((string)no); ((JArray)save["delete_chara_no_list"]).Add(no); }
			UseMaterials(save);
			JObject unit = UnitMaster((uint)baseChara["chara_id"]);
			uint level = (uint)baseChara["chara_level"], exp = ((uint?)baseChara["chara_exp"] ?? 0) + items.Values().Aggregate(0u, (sum, item) => sum + LevelExp(UnitMaster((uint)item["chara_id"]), 1) * (uint)item["num"]);
			foreach (JObject chara in charas) { exp += LevelExp(UnitMaster((uint)chara["chara_id"]), (uint)chara["chara_level"]); }
			uint max = (uint)unit["levelMax"] + ((uint?)unit["exLimitLevel"] ?? 0) * Math.Min((uint?)baseChara["exlimit_count"] ?? 0, (uint?)unit["exLimitMax"] ?? 0);
			for (; level < max && LevelExp(unit, level) > 0 && exp >= LevelExp(unit, level); level++) { exp -= LevelExp(unit, level); }
			baseChara["chara_level"] = level;
			baseChara["chara_exp"] = level >= max ? 0 : exp;
			uint same = (uint)charas.Count(c => (uint)c["chara_id"] == (uint)baseChara["chara_id"]);
			baseChara["skill_level"] = Math.Min((uint)master["skill_level_max"], (uint)baseChara["skill_level"] + same);
			((JObject)save["u_chara"])[(string)baseChara["chara_no"]] = baseChara;
			return new JObject { ["item_save_info"] = EndSave(save) };
		}

		// A unit's row of the client's unit master.
		JObject UnitMaster(uint _id)
		{
			return (Asset("language/ja/unitdata/unitlist") as JArray ?? new JArray()).Children<JObject>().FirstOrDefault(u => (uint)u["id"] == _id) ?? throw new Error(BadRequest, "no unit " + _id);
		}

		// The experience from a level to the next, as Unit.GetExp gives it (0 past the unit's table).
		static uint LevelExp(JObject _unit, uint _level)
		{
			JArray exps = (JArray)_unit["levelExps"] ?? new JArray();
			return _level >= 1 && _level <= exps.Count ? (uint)exps[(int)_level - 1] : 0;
		}

		// Sells units for mix_ring_per_level coin per level.
		JObject Sale()
		{
			JObject save = NewSave();
			JArray sold = (JArray)body["chara_no_list"] ?? new JArray();
			uint coin = sold.Select(no => SellableChara((ulong)no)).Aggregate(0u, (sum, chara) => sum + (uint)chara["chara_level"] * (uint)master["mix_ring_per_level"]);
			foreach (JToken no in sold)
			{
				P("u_chara").Remove((string)no);
				((JArray)save["delete_chara_no_list"]).Add(no);
			}
			UseMaterials(save);
			Status()["coin"] = (uint)Status()["coin"] + coin;
			return new JObject { ["item_save_info"] = EndSave(save) };
		}

		// A unit that may be given up: the player's, and in none of the teams.
		JObject SellableChara(ulong _no)
		{
			JObject chara = FindChara(_no);
			foreach (string teams in new[] { "u_chara_team_mission", "u_chara_team_pvp", "u_chara_team_rtpvp" })
			{
				if (P(teams).Descendants().OfType<JProperty>().Any(p => p.Name.StartsWith("member") && p.Value.Type == JTokenType.Integer && (ulong)p.Value == _no))
				{
					throw new Error(BadRequest, "chara " + _no + " is in a team");
				}
			}
			return chara;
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
