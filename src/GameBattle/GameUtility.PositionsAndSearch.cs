/*
 * Static battle helpers: fixed offsets, colors and label strings, option flags refreshed from
 * player parameters, and range searches. Every range search goes through SearchRange_Custom and
 * tests each IModuleAccessor's mapPosition, so units and gimmicks are found the same way. The
 * nearest-target, touch, chain and auto-aim helpers build on it. The rest covers easing curves,
 * transform setup for sprites and textures, and Unity-aware destroy helpers.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// バトルで共通に使う型・定数・計算（表示・探索・ラベル）
	/// </summary>
	public static partial class GameUtility
	{
		/// <summary>大きい方を返す</summary>
		public static T Max<T>(T a, T b) where T : IComparable<T>
		{
			// On a tie this returns a.
			return a.CompareTo(b) >= 0 ? a : b;
		}

		#region 位置

		/// <summary>控えのユニットを置く、フィールドの手前外の位置</summary>
		public static readonly Vector2 BackPosition = new Vector2(0f, 700f);
		/// <summary>足元から体の中心へのずれ</summary>
		public static readonly Vector2 cCenterOffset = new Vector2(0f, -40f);
		/// <summary>腰の位置から頭の上へのずれ</summary>
		public static readonly Vector2 cTopPositionOffset = new Vector2(0f, 40f);
		/// <summary>画面座標からマップのマス座標へのずれ（画面の縦の余りの半分）</summary>
		public static readonly Vector2 cMapGridOffset = new Vector2(0f, (GameManager.mapArea.height - 1136f) * 0.5f);
		/// <summary>マス位置から配置位置へのずれ：マスの中心（画面の中央基準へは GameManager.MapToAreaCenter が直す）</summary>
		public static readonly Vector2 cMapDeployOffset = new Vector2(Map.cGridX * 0.5f, Map.cGridY * 0.5f);
		public static readonly Vector3 cHpBarViewOffset = new Vector3(0f, -20f, 0f);
		/// <summary>メニューを出している間に上の表示をずらす幅</summary>
		public static readonly Vector3 cMenuShiftSpace = new Vector3(0f, 60f, 0f);
		public static readonly Vector3 cReliefHitScale = new Vector3(0.8f, 0.8f, 1f);
		public static readonly Vector3 cTwiceHitScale = new Vector3(1.3f, 1.3f, 1f);

		/// <summary>スキル演出で対象の後ろへ下がる幅（プレイヤーパラメータ）</summary>
		public static Vector3 SkillMotionBack { get { return new Vector3(SingleObject<ExternalData>.instance.playerParamInfo.skillMotionBack, 0f, 0f); } }

		#endregion

		#region 色

		public static readonly Color cInvalidColor = new Color32(0x99, 0x99, 0x99, 0xff);
		public static readonly Color cInvalidOutline = new Color32(0x22, 0x22, 0x22, 0xff);
		public static readonly Color cDarkCyan = new Color32(0x00, 0x55, 0x66, 0xff);
		public static readonly Color cFollowColor = new Color32(0xff, 0xee, 0x66, 0xff);
		public static readonly Color cFollowOutline = new Color32(0x88, 0x44, 0x00, 0xff);
		/// <summary>暗転の色</summary>
		public static readonly Color cBlindColor = new Color(0f, 0f, 0f, 0.6f);
		public static readonly Color cOrange = new Color32(0xff, 0x99, 0x00, 0xff);
		/// <summary>軽減ヒットの色</summary>
		public static readonly Color cReliefColor = new Color32(0x66, 0x99, 0xff, 0xff);
		/// <summary>弱点ヒットの色</summary>
		public static readonly Color cTwiceColor = new Color32(0xff, 0x44, 0x22, 0xff);
		/// <summary>属性（1～5）の色</summary>
		public static readonly Color[] cAttrColors = {
			new Color32(0xff, 0x44, 0x22, 0xff),
			new Color32(0x33, 0x88, 0xff, 0xff),
			new Color32(0x44, 0xcc, 0x44, 0xff),
			new Color32(0xff, 0xcc, 0x22, 0xff),
			new Color32(0xaa, 0x55, 0xee, 0xff),
		};

		/// <summary>攻撃の種類ごとの移動線の色</summary>
		public static Color GetAtkLineColor(CharacterBase.UseAttackType type)
		{
			// Skill lines are cyan and Secret lines orange; every other attack type falls through
			// to white.
			switch(type) {
				case CharacterBase.UseAttackType.Skill: return Color.cyan;
				case CharacterBase.UseAttackType.Secret: return cOrange;
			}
			return Color.white;
		}

		#endregion

		#region ラベル

		public const string AtkUpLabel = "攻撃力アップ";
		public const string AtkDownLabel = "攻撃力ダウン";
		public const string ProtectLabel = "かばう";
		public const string BarrierLabel = "バリア";
		public const string ScapeGoatLabel = "身代わり";
		public const string CircleChangeLabel = "範囲変化";
		public const string ReliefLabel = "ダメージ軽減";
		public const string SpeedUpLabel = "速さアップ";
		public const string SpeedDownLabel = "速さダウン";
		public const string TurnHealLabel = "継続回復";
		public const string InvalidateAtkLabel = "攻撃無効";
		public const string InvalidateSklScrtLabel = "術無効";
		public const string ResAtkDownLabel = "攻撃力ダウン耐性";
		public const string ResSlipLabel = "スリップ耐性";
		public const string ResHealBindLabel = "回復不能耐性";
		public const string ResBindLabel = "行動不能耐性";
		public const string ResSkillBindLabel = "術封じ耐性";
		public const string ResChangeBindLabel = "交代不能耐性";
		public const string ResChakraBindLabel = "チャクラ封じ耐性";
		public const string SlipLabel = "スリップ";
		public const string HealBindLabel = "回復不能";
		public const string BindLabel = "行動不能";
		public const string SkillBindLabel = "術封じ";
		public const string ChangeBindLabel = "交代不能";
		public const string ChakraBindLabel = "チャクラ封じ";
		public const string LineBackLabel = "後退";
		public const string IneffLabel = "効果なし";
		public const string BlowInvalidLabel = "吹き飛ばし無効";
		public const string BlowProbLabel = "吹き飛ばし";
		public const string FollowLabel = "追撃";
		public const string FollowInvalidLabel = "追撃不可";
		public const string DisconnectUser = "{0}さんとの通信が切れました";

		public const string HelpBind = "行動不能のため行動できません";
		public const string HelpSkillBind = "術封じのため術が使えません";
		public const string HelpSkillLack = "チャクラが足りません";
		public const string HelpChangeBind = "交代不能のため交代できません";
		public const string HelpSingleTarget = "単体の術です。対象を範囲に入れてください";
		public const string HelpMultiPlayer = "他のプレイヤーの行動を待っています";
		public const string HelpConnectWait = "通信中です";
		public const string HelpNextTap = "タップで次へ";
		public const string HelpExCounter = "反撃の構え中です";

		#endregion

		#region 設定

		/// <summary>自分・相手のデモ、マーカー送信（オプション）。GlobalUpdate で毎フレーム読む</summary>
		public static bool isFollowPlayer = true;
		public static bool isFollowEnemy = true;
		public static bool isSendMarker = true;

		public static void GlobalUpdate()
		{
			var ed = SingleObject<ExternalData>.instance;
			// When data is not loaded yet, the flags keep their previous values, which start as
			// true.
			if(ed == null || ed.playerParamInfo == null) { return; }
			isFollowPlayer = ed.playerParamInfo.isFollowPlayer;
			isFollowEnemy = ed.playerParamInfo.isFollowEnemy;
			isSendMarker = ed.playerParamInfo.isSendMarker;
		}

		/// <summary>この連鎖数からチャクラが得られ、特別な演出が出る</summary>
		public static int SpecialChainHit { get { return SingleObject<ExternalData>.instance.playerParamInfo.comboChakraLine; } }

		/// <summary>連鎖倍率：1連鎖で1倍、1つごとに0.1倍ずつ上がり、2倍まで</summary>
		public static float GetChainRate(int combo)
		{
			// Examples: combo 1 gives 1.0, combo 5 gives 1.4, combo 11 reaches 2.0, and anything
			// higher stays at 2.0. Combo 0 would be 0.9 and is clamped up to 1.0.
			return Mathf.Clamp(1f + (combo - 1) * 0.1f, 1f, 2f);
		}

		/// <summary>ギミック演出ID（7桁：フォルダ3桁＋演出4桁）</summary>
		public static int GetGimmickEffectId(int folderId, int effectId)
		{
			// Folder 12 with effect 345 gives 120345. An effectId of 10000 or more would spill
			// into the folder digits.
			return folderId * 10000 + effectId;
		}

		#endregion

		#region ユニット

		public static UnitSpriteCreate.OrderInfo OrderCreate(Unit unit, params Skill[] skills)
		{
			return new UnitSpriteCreate.OrderInfo(unit.id, skills);
		}

		/// <summary>幸運がレア度の最大値か</summary>
		public static bool isRareChara(Unit unit, Net.CharaData data)
		{
			// Clamps the rarity into the table so any rare value indexes safely. A zero entry
			// means that rarity never counts as rare, and null data gives false.
			int r = Mathf.Clamp(unit.rare, 0, GameConfig.rareLuckValues.Length - 1);
			return data != null && data.luck >= GameConfig.rareLuckValues[r] && 0 < GameConfig.rareLuckValues[r];
		}

		/// <summary>プラス値がすべてレア度の最大値か</summary>
		public static bool isPlusLimit(Unit unit, Net.CharaData data)
		{
			if(data == null) { return false; }
			// Index 0 is never used, because rarity is clamped up from 1. The clamp uses the S
			// table's length for all four tables, so they must be at least that long.
			int r = Mathf.Clamp(unit.rare, 1, GameConfig.rarePlusSValues.Length - 1);
			return data.plus_s >= GameConfig.rarePlusSValues[r] && data.plus_a >= GameConfig.rarePlusAValues[r]
				&& data.plus_d >= GameConfig.rarePlusDValues[r] && data.plus_sp >= GameConfig.rarePlusSPValues[r];
		}

		#endregion

		#region 探索

		public static Vector2 VectorRotate(Vector2 v, float angle)
		{
			return VectorRotateRad(v, angle * Mathf.Deg2Rad);
		}

		public static Vector2 VectorRotateRad(Vector2 v, float rad)
		{
			float c = Mathf.Cos(rad), s = Mathf.Sin(rad);
			// Counterclockwise rotation; for example, (1, 0) rotated by 90 degrees gives about (0,
			// 1).
			return new Vector2(v.x * c - v.y * s, v.x * s + v.y * c);
		}

		/// <summary>中心 searchPos・向き rot の範囲に入るもの</summary>
		public static List<T> SearchRange_Custom<T>(CircleData circle, Vector2 searchPos, float rot, IEnumerable<T> list) where T : IModuleAccessor
		{
			var result = new List<T>();
			// A null list gives an empty result, null entries are skipped, and the input order is
			// kept.
			if(list == null) { return result; }
			foreach(T t in list) {
				if(t != null && circle.Contains(searchPos, rot, t.mapPosition)) { result.Add(t); }
			}
			return result;
		}

		/// <summary>位置 point に置いた範囲（オフセット・向きは範囲のまま）に入るもの</summary>
		public static List<T> SearchRange_Simple<T>(CircleData circle, Vector2 point, IEnumerable<T> list) where T : IModuleAccessor
		{
			// Centers the range at point plus the range's own offset and uses the range's own
			// angle.
			return SearchRange_Custom(circle, point + circle.OffsetToVector2(), circle.circleAngle, list);
		}

		/// <summary>point に一番近いもの。無ければ def</summary>
		public static T GetNearTarget<T>(Vector2 point, IEnumerable<T> list, T def = default(T)) where T : IModuleAccessor
		{
			T near = def;
			float best = float.PositiveInfinity;
			if(list == null) { return near; }
			foreach(T t in list) {
				if(t == null) { continue; }
				// Compares squared distances, which avoids a square root. On a tie the first item
				// wins, and an empty list returns def.
				float d = (t.mapPosition - point).sqrMagnitude;
				if(d < best) { best = d; near = t; }
			}
			return near;
		}

		public static IModuleAccessor GetNearModule(Vector2 point, IEnumerable<IModuleAccessor> modules)
		{
			return GetNearTarget<IModuleAccessor>(point, modules, null);
		}

		/// <summary>画面上の point に触れたユニット。prior が触れていれば prior、他は一番近いもの</summary>
		public static CharacterUnit GetTouchTarget(Vector2 point, CharacterUnit prior, IEnumerable<CharacterUnit> units)
		{
			// prior wins whenever it is alive and the point lies within its radius of its view
			// position, even if another unit is closer. prior is not checked for isFieldMount.
			if(prior && prior.isAlive && (prior.viewPosition - point).sqrMagnitude <= prior.radius * prior.radius) { return prior; }
			CharacterUnit near = null;
			float best = float.PositiveInfinity;
			foreach(CharacterUnit u in units) {
				// Other units must be alive and on the field, with the point inside their radius.
				// Among those the nearest wins, and null is returned if none.
				if(!u || !u.isAlive || !u.isFieldMount) { continue; }
				float d = (u.viewPosition - point).sqrMagnitude;
				if(d <= u.radius * u.radius && d < best) { best = d; near = u; }
			}
			return near;
		}

		/// <summary>通常攻撃の範囲に point が入る味方（連鎖・追撃するユニット）</summary>
		public static List<CharacterUnit> SearchChainUnit(IEnumerable<CharacterUnit> deck, Vector2 point)
		{
			var result = new List<CharacterUnit>();
			foreach(CharacterUnit u in deck) {
				// Dead, off-field and bound units never join a chain.
				if(!u || !u.isAlive || !u.isFieldMount || u.buff.isBind()) { continue; }
				CircleData c = u.attackInfo.circle;
				// The ally's own attack range is centered at its mapPosition plus the range offset
				// and uses the range angle. A unit with no range is skipped.
				if(c != null && c.Contains(u.mapPosition + c.OffsetToVector2(), c.circleAngle, point)) { result.Add(u); }
			}
			return result;
		}

		/// <summary>通常攻撃の範囲に targets のどれかが入る味方</summary>
		public static List<CharacterUnit> SearchChainUnit<T>(IEnumerable<CharacterUnit> deck, IEnumerable<T> targets) where T : IModuleAccessor
		{
			var result = new List<CharacterUnit>();
			foreach(T t in targets) {
				foreach(CharacterUnit u in SearchChainUnit(deck, t.mapPosition)) {
					// Builds a union with no duplicates, and leaves out a unit equal to the target
					// itself so a unit never chains onto itself.
					if(!result.Contains(u) && !u.Equals(t)) { result.Add(u); }
				}
			}
			return result;
		}

		/// <summary>target が範囲に入るように、範囲の半分の中でずらした使用位置</summary>
		public static Vector2 GetAutoRangeRandomPoint(CircleData circle, Vector2 target)
		{
			float rad = UnityEngine.Random.Range(0f, 2f * Mathf.PI);
			// Subtracting the offset puts the range center at the target, then the point is moved
			// a random distance of 0 to width*0.25 in a random direction. It draws from
			// UnityEngine.Random, not from GameManager.RandomRange.
			return target - circle.OffsetToVector2() + VectorRotateRad(Vector2.up, rad) * UnityEngine.Random.Range(0f, circle.width * 0.25f);
		}

		/// <summary>
		/// near を入れたまま一番多くの対象が範囲に入る使用位置。near と他の対象との中点を試す。
		/// 2体以上入る位置が無ければ null。
		/// </summary>
		public static Vector2? GradeSearchPoint(CircleData circle, CharacterUnit near, IEnumerable<CharacterUnit> deck)
		{
			Vector2 offset = circle.OffsetToVector2();
			Vector2? best = null;
			// Starting at 1 means only a placement that takes in at least two alive units can win.
			// On a tie the earlier placement is kept.
			int bestCount = 1;
			foreach(CharacterUnit other in deck) {
				if(!other || !other.isAlive || other == near) { continue; }
				// Example: near at (0, 0), other at (100, 0) and offset (0, 50) give the use
				// position (50, -50), which centers the range at (50, 0). near must not be null.
				Vector2 point = (near.mapPosition + other.mapPosition) * 0.5f - offset;
				if(!circle.Contains(point + offset, circle.circleAngle, near.mapPosition)) { continue; }
				// The count includes near and any other alive unit in the deck that the range
				// covers.
				int count = SearchRange_Custom(circle, point + offset, circle.circleAngle, deck).FindAll(u => u.isAlive).Count;
				if(bestCount < count) { bestCount = count; best = point; }
			}
			return best;
		}

		#endregion

		#region イージング

		/// <summary>
		/// For example, t = 0.5 gives 0.75.
		/// </summary>
		public static float EaseOutQuad(float t) { return t * (2f - t); }
		public static float EaseInCubic(float t) { return t * t * t; }
		public static float EaseInQuart(float t) { return t * t * t * t; }
		public static float EaseInQuint(float t) { return t * t * t * t * t; }
		/// <summary>0→1→0 の山（t=0.5 で 1）</summary>
		public static float EaseQuadRoundTrip(float t) { float d = 2f * t - 1f; return 1f - d * d; }
		/// <summary>円弧で立ち上がる（t=0 で 0、t=1 で 1）</summary>
		public static float EaseCircle(float t) { t = Mathf.Clamp01(t) - 1f; return Mathf.Sqrt(1f - t * t); }

		/// <summary>ランクアップ時の拡大：1.5倍まで膨らんで1に戻る</summary>
		public static Vector3 RankUpLerpToVec3(float t)
		{
			// t = 0.5 gives scale 1.5, and t = 0 or 1 gives 1. z always stays 1.
			float s = 1f + 0.5f * EaseQuadRoundTrip(Mathf.Clamp01(t));
			return new Vector3(s, s, 1f);
		}

		#endregion

		#region オブジェクト

		/// <summary>parent の子にし、位置・回転・拡大を初期値にする</summary>
		public static void SetTransIdentity(Transform trans, Transform parent)
		{
			// The local values are reset after parenting, so whatever world position the parent
			// assignment kept is overwritten.
			trans.parent = parent;
			trans.localPosition = Vector3.zero;
			trans.localRotation = Quaternion.identity;
			trans.localScale = Vector3.one;
		}

		/// <summary>描画順の親はそのまま、parent と同じ位置・回転・拡大に合わせる</summary>
		public static void SetTransFakeIdentity(Transform trans, Transform parent)
		{
			if(!parent) { return; }
			trans.position = parent.position;
			trans.rotation = parent.rotation;
			Vector3 ps = parent.lossyScale, own = trans.parent ? trans.parent.lossyScale : Vector3.one;
			// Divides the target's world scale by the current parent's world scale. For example, 2
			// over 0.5 gives a local scale of 4. An axis with zero parent scale falls back to 1.
			trans.localScale = new Vector3(own.x != 0f ? ps.x / own.x : 1f, own.y != 0f ? ps.y / own.y : 1f, own.z != 0f ? ps.z / own.z : 1f);
		}

		/// <summary>スプライトに重ねる加算用のテクスチャ（最初は透明）</summary>
		public static void SetAddTextureChild(UISprite sprite, UITexture tex, Shader shader)
		{
			SetTransIdentity(tex.cachedTransform, sprite.cachedTransform);
			tex.cachedGameObject.layer = sprite.cachedGameObject.layer;
			// One depth above the sprite, so the texture draws on top of it. Alpha 0 keeps it
			// invisible until faded in.
			tex.depth = sprite.depth + 1;
			tex.width = sprite.width;
			tex.height = sprite.height;
			tex.shader = shader;
			tex.mainTexture = sprite.mainTexture;
			tex.alpha = 0f;
		}

		/// <summary>中心から外へ透明になる円のテクスチャ。edge は縁のぼかし幅（半径比）</summary>
		public static Texture2D CreateCircleTexture(int size, float edge)
		{
			var tex = new Texture2D(size, size);
			var cols = new Color[size * size];
			float r = size * 0.5f;
			for(int y = 0; y < size; ++y) {
				for(int x = 0; x < size; ++x) {
					// Distance of the pixel center from the texture center, as a fraction of the
					// radius.
					float d = new Vector2(x + 0.5f - r, y + 0.5f - r).magnitude / r;
					// edge <= 0 gives a hard edge. Otherwise alpha goes from 1 at 1 - edge to 0 at
					// the rim; for example, edge 0.25 at d = 0.9 gives 0.4.
					float a = edge <= 0f ? (d <= 1f ? 1f : 0f) : Mathf.Clamp01((1f - d) / edge);
					cols[y * size + x] = new Color(1f, 1f, 1f, a);
				}
			}
			tex.SetPixels(cols);
			tex.Apply();
			// A new texture is built on every call and handed to the caller.
			return tex;
		}

		public static void SafeDestroy<T>(ref T obj) where T : UnityEngine.Object
		{
			// The Unity bool check also treats already-destroyed objects as null, and the
			// reference is cleared either way.
			if(obj) { UnityEngine.Object.Destroy(obj); }
			obj = null;
		}

		public static void SafeDestroyGameObject<T>(ref T comp) where T : Component
		{
			// Destroys the whole GameObject, not just the component.
			if(comp) { UnityEngine.Object.Destroy(comp.gameObject); }
			comp = null;
		}

		#endregion
	}
}
