/*
 * Interprets the command strings embedded as user data in SpriteStudio animations. Each command
 * that arrives during playback on a unit controller is first recorded by play time for that anime
 * data. The command is then dispatched by its trimmed, lowercased first field, either to the
 * controller's own callbacks or to the game-wide actions in UserDataCallback. The recorded
 * commands let GetLabelHitCount count the hits in a label range. All state is static and shared by
 * every controller until Reset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using SpriteStudioForUnity;

/// <summary>
/// スプライトスタジオのユーザーデータ（演出中に埋め込まれた命令文字列）を解釈して実行する
/// 命令は「命令名,引数,引数…」の形で書かれる
/// </summary>
public static class SpriteUserSettingManager
{
	/// <summary>ユーザーデータの命令を受け取れる演出</summary>
	public interface ICallObject
	{
	}

	/// <summary>ヒットの種類（ヒットエフェクトの種類）</summary>
	public enum HitType
	{
		Hit,		//!< 打撃
		Slash,		//!< 斬撃
		Magic,		//!< 術
		Blow,		//!< 吹き飛ばし
	}

	/// <summary>HitType ごとのヒットエフェクト名</summary>
	public static readonly string[] cHitEfNames = { "sys_hit_normal", "sys_hit_slash", "sys_hit_magic", "sys_hit_blow" };

	/// <summary>墨の演出設定</summary>
	public class SumiData
	{
		public int textureNo;
		public Color color = Color.black;
		public float startWidth = 1.0f;
		public float endWidth = 1.0f;
		public float splashMin;
		public float splashMax;
		public float lengthMin;
		public float lengthMax;
	}

	/// <summary>ボス本体に同期させる演出の区間</summary>
	public class BossData
	{
		public string startLabel = string.Empty;
		public string endLabel = string.Empty;
	}

	/// <summary>ゲーム側で実行する命令</summary>
	public class UserDataCallback
	{
		public Action<string> hit;
		public Action<string> voice;
		public Action<string> se;
		public Action<float> stop;
		public Action<float, float, float> shake;
		public Action<float, float, float> shakeVertical;
		public Action<float, float, float> shakeHorizon;
	}

	/// <summary>一つの演出データに含まれる命令の一覧</summary>
	public class UserDataDetail
	{
		private SSTRData anim;
		/// <summary>
		/// Keyed by time, so only one command is kept per time. Record keeps the first one, and a
		/// replay does not add duplicates.
		/// </summary>
		private SortedList<float, string> data = new SortedList<float, string>();

		public UserDataDetail(SSTRData anim) { this.anim = anim; }

		public void Record(float time, string text)
		{
			if(!data.ContainsKey(time)) { data.Add(time, text); }
		}

		/// <summary>ラベル区間に含まれるヒット命令の数</summary>
		public int GetLabelHitCount(string start, string end)
		{
			// A missing label widens the range: a missing start becomes 0 and a missing end
			// becomes float.MaxValue. Both ends are inclusive. With start 10, end 30 and hits at
			// 5, 10 and 30, the count is 2.
			float s = anim != null ? anim.GetLabelTime(start) : -1.0f;
			float e = anim != null ? anim.GetLabelTime(end) : -1.0f;
			if(s < 0.0f) { s = 0.0f; }
			if(e < 0.0f) { e = float.MaxValue; }

			int count = 0;
			foreach(var d in data) {
				if(d.Key < s || e < d.Key) { continue; }
				// Command trims and lowercases the first field, so " HIT,1" also counts.
				if(Command(d.Value) == "hit") { ++count; }
			}
			return count;
		}
	}

	private static UserDataCallback callback = new UserDataCallback();
	private static Dictionary<SSTRData, UserDataDetail> details = new Dictionary<SSTRData, UserDataDetail>();

	/// <summary>
	/// A null value is replaced by an empty set of actions, so dispatch only has to null-check each
	/// action.
	/// </summary>
	public static void SetUserDataCallback(UserDataCallback value) { callback = value ?? new UserDataCallback(); }

	/// <summary>記録した命令とコールバックを捨てる</summary>
	public static void Reset()
	{
		callback = new UserDataCallback();
		details.Clear();
	}

	public static UserDataDetail GetUserDataDetail(SSTRData anim)
	{
		if(anim == null) { return null; }
		UserDataDetail d;
		// One detail per anime data, created on first request and kept until Reset.
		if(!details.TryGetValue(anim, out d)) { details[anim] = d = new UserDataDetail(anim); }
		return d;
	}

	/// <summary>演出中に届いた命令を記録して実行する</summary>
	public static void SetUserTextCall(string value, SpriteController ctrl)
	{
		// Unit motions record their commands, so the hit count of a label range is known the next
		// time the motion plays.
		var unit = ctrl as SpriteUnitController;
		if(unit) {
			var detail = GetUserDataDetail(unit.animeData);
			// Recorded before dispatch, keyed by the controller's current play time.
			if(detail != null) { detail.Record(ctrl.GetPlayTime(), value); }
		}

		// a[0] is the command name; the arguments follow. Int and Float return 0 for a missing or
		// unparsable field.
		string[] a = value.Split(',');
		switch(Command(value)) {
			case "hit": {
				// For example, "hit,1,hit_mid,key" gives Slash, end label "hit_mid", and then
				// callback.hit("key").
				HitType type = 1 < a.Length ? (HitType)Int(a, 1) : HitType.Hit;
				string endLabel = 2 < a.Length ? a[2] : string.Empty;
				// Read once, so every target receives the same last-hit flag.
				bool lastHit = ctrl.isLastHit();
				CharacterUnit caller = Owner(ctrl);
				var targets = ctrl.getTargets;
				if(targets != null) {
					foreach(ICallObject t in targets) {
						var target = t as SpriteController;
						// Targets that are not SpriteControllers are skipped.
						if(target) { target.HitCallBack(caller, type, endLabel, lastHit); }
					}
				}
				if(callback.hit != null && 3 < a.Length) { callback.hit(a[3]); }
				break;
			}
			case "motion": ctrl.HitMotionCallBack(1 < a.Length ? (HitType)Int(a, 1) : HitType.Hit, 2 < a.Length ? a[2] : string.Empty, ctrl.isLastHit()); break;
			case "hitplay": ctrl.HitPlayCallBack(1 < a.Length ? a[1] : string.Empty, Float(a, 2), Float(a, 3)); break;
			case "se": if(callback.se != null && 1 < a.Length) { callback.se(a[1]); } break;
			// The voice text comes from the controller, not from the command's arguments.
			case "voice": if(callback.voice != null) { string v = ctrl.getVoice; if(v != null) { callback.voice(v); } } break;
			case "stop": if(callback.stop != null) { callback.stop(Float(a, 1)); } break;
			case "shake": if(callback.shake != null) { callback.shake(Float(a, 1), Float(a, 2), Float(a, 3)); } break;
			case "shakev": if(callback.shakeVertical != null) { callback.shakeVertical(Float(a, 1), Float(a, 2), Float(a, 3)); } break;
			case "shakeh": if(callback.shakeHorizon != null) { callback.shakeHorizon(Float(a, 1), Float(a, 2), Float(a, 3)); } break;
			case "cutin": ctrl.CutInCallBack(); break;
			case "blow": ctrl.BlowCallBack(); break;
			case "sumi": ctrl.SumiBlurOnCallback(Sumi(a)); break;
			case "sumioff": ctrl.SumiBlurOffCallback(); break;
			case "splash": ctrl.SumiDamageSplashCallerCallback(Sumi(a)); break;
			case "boss": ctrl.BossAnimationCallback(new BossData { startLabel = 1 < a.Length ? a[1] : string.Empty, endLabel = 2 < a.Length ? a[2] : string.Empty }); break;
		}
	}

	private static string Command(string value)
	{
		int i = value.IndexOf(',');
		// For example, " Shake ,1,2,3" yields "shake".
		return (i < 0 ? value : value.Substring(0, i)).Trim().ToLower();
	}

	/// <summary>演出の持ち主のユニット（エフェクトなら親をたどる）</summary>
	private static CharacterUnit Owner(SpriteController ctrl)
	{
		// Climbs parentLink from an effect to the first unit controller and returns that
		// controller's owner. The loop stops if the chain leads back to the starting controller.
		for(SpriteController c = ctrl; c != null; c = c.parentLink) {
			var u = c as SpriteUnitController;
			if(u) { return u.owner; }
			if(c.parentLink == ctrl) { break; }
		}
		return null;
	}

	// 墨：sumi,texNo,r,g,b,startWidth,endWidth,splashMin,splashMax,lengthMin,lengthMax
	private static SumiData Sumi(string[] a)
	{
		// For example, "sumi,2,0.1,0.1,0.1,1,0.5" gives texture 2, a dark color with alpha 1, and
		// widths 1 to 0.5. The missing splash and length fields become 0. A missing field also
		// overrides the class defaults with 0.
		return new SumiData {
			textureNo = Int(a, 1),
			color = new Color(Float(a, 2), Float(a, 3), Float(a, 4), 1.0f),
			startWidth = Float(a, 5), endWidth = Float(a, 6),
			splashMin = Float(a, 7), splashMax = Float(a, 8),
			lengthMin = Float(a, 9), lengthMax = Float(a, 10),
		};
	}

	private static int Int(string[] a, int i)
	{
		int v;
		return i < a.Length && int.TryParse(a[i], out v) ? v : 0;
	}

	private static float Float(string[] a, int i)
	{
		float v;
		// Invariant culture makes "0.5" parse the same under every locale.
		return i < a.Length && float.TryParse(a[i], System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out v) ? v : 0.0f;
	}
}
