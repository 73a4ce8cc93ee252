/*
 * Drives one unit plate at the bottom of the battle screen. It loads the icon, removes the
 * empty-slot cover, and sets the widths of the chakra gauge and the league turn bar in proportion
 * to a value. Initialize records the gauge's full width and the unit's chakra maximum that
 * UpdateGauge depends on, so it must run first; LeagueInit likewise records the bar width that
 * LeagueUpdate uses. Each widget reference is optional and is skipped when unassigned.
 */
using UnityEngine;
using AssetBundleResource;

/// <summary>
/// 画面下のユニットプレート（アイコンとチャクラゲージ）
/// </summary>
public class UnitBattleGuage : MonoBehaviour
{
	public UITexture charaIcon;
	/// <summary>ユニットのいないプレートを覆う蓋（ユニットを設定すると外す）</summary>
	public GameObject cover;
	public UISprite gauge;
	public UISprite addition;
	/// <summary>リーグ戦で次の行動までの時間を示す帯</summary>
	public UITexture leagueTurn;

	private int gaugeWidth;
	private int maxChakra = 1;
	private int leagueWidth;

	private Transform _cachedTransform;
	public Transform cachedTransform { get { if(_cachedTransform == null) { _cachedTransform = transform; } return _cachedTransform; } }
	private GameObject _cachedGameObject;
	public GameObject cachedGameObject { get { if(_cachedGameObject == null) { _cachedGameObject = gameObject; } return _cachedGameObject; } }

	/// <summary>ユニットのアイコンとゲージを設定し、スキルに要るチャクラを返す</summary>
	public int Initialize(Net.CharaData data, int chakraRise)
	{
		ExternalData ed = SingleObject<ExternalData>.instance;
		Unit unit = ed.GetUnit(data.chara_id, ed.battleMode);
		// Max(1, …) keeps UpdateGauge from dividing by zero when chakuraMax is 0 or below.
		maxChakra = Mathf.Max(1, unit.chakuraMax);
		if(cover) { Destroy(cover); cover = null; }
		// The full width must be read here, before any UpdateGauge call changes gauge.width.
		if(gauge) { gaugeWidth = gauge.width; }
		if(charaIcon) {
			GlobalCoroutine.Go(ABRManager.instance.LoadUnitIconTextureCoroutine(unit.iconImageId, true, tex => {
				// The icon is checked again because the texture can arrive after the plate has
				// been destroyed.
				if(charaIcon) { charaIcon.mainTexture = tex; }
			}));
		}
		SetActiveAddition(false);
		// The start chakra raised by abilities is shown from the start.
		UpdateGauge(chakraRise);
		return unit.chakuraMax;
	}

	/// <summary>チャクラの量を表示する（奥義の量＝最大の2倍で満タン）</summary>
	public void UpdateGauge(int chakra)
	{
		if(!gauge) { return; }
		// The gauge is full at twice the maximum. For example, with chakuraMax 50, full width 200
		// and chakra 75, the rate is 75 / 100 = 0.75 and the width is 150; any amount over 100
		// stays full.
		float rate = Mathf.Clamp01((float)chakra / (maxChakra * 2));
		// The width never drops below minWidth, so an empty gauge is hidden by disabling the
		// sprite instead.
		gauge.width = Mathf.Max(gauge.minWidth, Mathf.RoundToInt(gaugeWidth * rate));
		gauge.enabled = 0 < chakra;
	}

	/// <summary>前衛に出ている時の光の表示</summary>
	public void SetActiveAddition(bool active)
	{
		if(addition) { addition.cachedGameObject.SetActive(active); }
	}

	public void SetAddition(float value)
	{
		if(addition) { addition.alpha = value; }
	}

	public void SetIconColor(Color c)
	{
		if(charaIcon) { charaIcon.color = c; }
	}

	public void LeagueInit(Texture2D tex)
	{
		if(!leagueTurn) { return; }
		leagueTurn.mainTexture = tex;
		leagueWidth = leagueTurn.width;
		leagueTurn.cachedGameObject.SetActive(true);
	}

	/// <summary>次の行動までの割合を表示する（倒れたユニットは出さない）</summary>
	public void LeagueUpdate(CharacterUnit unit, float turnRate)
	{
		if(!leagueTurn) { return; }
		leagueTurn.enabled = unit.isAlive;
		// As with the chakra gauge, the bar width is clamped to at least minWidth, and a fallen
		// unit's bar is hidden by disabling it.
		leagueTurn.width = Mathf.Max(leagueTurn.minWidth, Mathf.RoundToInt(leagueWidth * Mathf.Clamp01(turnRate)));
	}
}
