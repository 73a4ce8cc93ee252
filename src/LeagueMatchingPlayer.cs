/*
 * Plays one player's matching intro in stages: a card image, then up to six unit icons one after
 * another, then an optional grade badge. Initialize builds the icons, fills them from the team and
 * starts an asynchronous card texture load; the load's callback moves the phase from Initialize to
 * Card. After that, Update polls the current stage's tweeners each frame and calls NextPhase once
 * none is active and enabled, so each stage ends when its own animations finish. Callers follow
 * the sequence through IsInitializing and IsFinished.
 */
using Net;
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeagueMatchingPlayer : MonoBehaviour
{
	private enum Phase : int
	{
		None,
		Initialize,
		Card,
		Unit,
		Promotion,
		Finished
	}

	public GameObject unitIconBasePrefab;

	public GameObject unitIconTexturePrefab;

	public UITexture cardTexture;

	public UITexture promotionTexture;

	public Transform unitAnchor;

	public Transform[] unitAnchors;

	public Transform cardAnchor;

	public Transform promotionAnchor;

	public Transform friendBattleAnchor;

	public static readonly Vector3 CARD_OFFSET = new Vector3(0f, -40f, 0f);

	private LeagueMatchingPlayer.Phase phase;

	private List<List<UITweener>> unitTweens;

	private List<UITweener> cardTweens;

	private List<UITweener> promotionTweens;

	private uint titleId;

	private List<UnitIconBase> unitIcons = new List<UnitIconBase>();

	/// <summary>
	/// Index into unitAnchors and unitTweens of the slot now animating. Reaching unitTweens.Count
	/// ends the Unit stage.
	/// </summary>
	private int currentUnitIndex;

	private bool isGradeTextureEnabled;

	private bool isStartUp;

	public ExternalData ed
	{
		get
		{
			return SingleObject<ExternalData>.instance;
		}
	}

	public UIManager um
	{
		get
		{
			return SingleObject<UIManager>.instance;
		}
	}

	public ResourceManager rm
	{
		get
		{
			return SingleObject<ResourceManager>.instance;
		}
	}

	private void Awake()
	{
	}

	private void Start()
	{
		this.StartUp();
	}

	/// <summary>
	/// Runs its body only once per component. It collects every tweener under each anchor,
	/// including inactive ones, and then hides all anchors. It returns false on later calls, which
	/// tells Initialize (possibly running before Start) that it must hide the anchors itself.
	/// </summary>
	private bool StartUp()
	{
		if (this.isStartUp)
		{
			return false;
		}
		this.unitTweens = new List<List<UITweener>>();
		for (int i = 0; i < this.unitAnchors.Length; i++)
		{
			this.unitTweens.Add(ArrayExtention.ToList<UITweener>(this.unitAnchors[i].gameObject.GetComponentsInChildren<UITweener>(true)));
		}
		this.cardTweens = ArrayExtention.ToList<UITweener>(this.cardAnchor.gameObject.GetComponentsInChildren<UITweener>(true));
		this.promotionTweens = ArrayExtention.ToList<UITweener>(this.promotionAnchor.gameObject.GetComponentsInChildren<UITweener>(true));
		this.DisableObject();
		this.isStartUp = true;
		return true;
	}

	public void Initialize(ExternalData.LeagueTeam leagueTeam)
	{
		if (!this.StartUp())
		{
			this.DisableObject();
		}
		this.phase = LeagueMatchingPlayer.Phase.Initialize;
		// Icons are built on the first call only and reused afterwards. This needs at least six
		// entries in unitAnchors and in teamCharacters.
		for (int i = 0; i < 6; i++)
		{
			if (this.unitIcons.Count <= i)
			{
				GameObject gameObject = UnityEngine.Object.Instantiate<GameObject>(this.unitIconBasePrefab);
				Transform transform = gameObject.transform;
				transform.parent = this.unitAnchors[i];
				transform.localPosition = Vector3.zero;
				transform.localScale = Vector3.one;
				UnitIconBase component = gameObject.GetComponent<UnitIconBase>();
				component.name = i.ToString();
				GameObject gameObject2 = UnityEngine.Object.Instantiate<GameObject>(this.unitIconTexturePrefab);
				Transform transform2 = gameObject2.transform;
				transform2.parent = transform;
				transform2.localScale = Vector3.one;
				transform2.localPosition = Vector3.zero;
				component.iconTexture = gameObject2.GetComponent<UITexture>();
				this.unitIcons.Add(component);
			}
		}
		for (int j = 0; j < 6; j++)
		{
			CharaData charaData = leagueTeam.teamCharacters[j];
			if (charaData != null)
			{
				this.unitIcons[j].EditUnitData(false, false, false, charaData, false, true, InfiniteScrollItemBase.SortType.None, null, null, 1u);
			}
			else
			{
				// PlayUnitTweens later skips any slot whose icon background sprite is disabled.
				this.unitIcons[j].EjectIcon(false);
			}
		}
		// Slot 0 supplies the card image. If slot 0 is null, nothing is loaded, the callback never
		// runs and the phase stays at Initialize.
		CharaData charaData2 = leagueTeam.teamCharacters[0];
		if (charaData2 != null)
		{
			Unit unit = this.ed.GetUnit(charaData2.chara_id, GameConfig.BattleMode.Normal);
			// Releases the previous card material before a new load, so repeated Initialize calls
			// don't leave earlier materials alive.
			this.DestroyCardTexture();
			base.StartCoroutine(this.ed.abrm.LoadUnitCardTextureCoroutine(unit.cardImageId, delegate(Texture2D textrue)
			{
				this.SetCardTexture(textrue);
				DataCardTrimming cardTrimming = rm.GetCardTrimming(unit.id, TrimmingCardType.CharaDetail);
				cardTexture.transform.localPosition = cardTrimming.GetPosition() + CARD_OFFSET;
				cardTexture.transform.localScale = cardTrimming.GetScalef();
				this.NextPhase();
			}));
		}
		// The grade badge is enabled for players who are not tutorial CPUs, in a title promotion
		// battle, a friend battle, or while the league tutorial battle is incomplete.
		if (!this.ed.isTutorialCpuPlayer(leagueTeam.playerID))
		{
			if (leagueTeam.isTitlePromotedBattle || this.ed.isFriendBattle || !this.ed.isCompleteLeagueTutorialBattle)
			{
				this.isGradeTextureEnabled = true;
			}
		}
		// Kept for PlayPromotionTweens, which checks whether this title is in a promoted battle.
		this.titleId = leagueTeam.titleId;
	}

	private void Update()
	{
		this.UpdatePhase();
	}

	private void OnDestroy()
	{
		this.DestroyCardTexture();
	}

	public bool IsInitializing()
	{
		return this.phase == LeagueMatchingPlayer.Phase.Initialize;
	}

	public bool IsFinished()
	{
		return this.phase == LeagueMatchingPlayer.Phase.Finished;
	}

	/// <summary>
	/// Advances one stage and starts its tweens: Initialize to Card to Unit, then Promotion when
	/// the badge is enabled, otherwise Finished. The recursive call made on reaching Finished
	/// matches no case and changes nothing.
	/// </summary>
	private void NextPhase()
	{
		switch (this.phase)
		{
		case LeagueMatchingPlayer.Phase.Initialize:
			this.phase = LeagueMatchingPlayer.Phase.Card;
			this.PlayCardTweens();
			break;
		case LeagueMatchingPlayer.Phase.Card:
			this.phase = LeagueMatchingPlayer.Phase.Unit;
			this.PlayUnitTweens(0);
			break;
		case LeagueMatchingPlayer.Phase.Unit:
			if (this.isGradeTextureEnabled)
			{
				this.phase = LeagueMatchingPlayer.Phase.Promotion;
				this.PlayPromotionTweens();
			}
			else
			{
				this.phase = LeagueMatchingPlayer.Phase.Finished;
				this.NextPhase();
			}
			break;
		case LeagueMatchingPlayer.Phase.Promotion:
			this.phase = LeagueMatchingPlayer.Phase.Finished;
			break;
		}
	}

	/// <summary>
	/// Only the three animated stages are polled. Initialize, None and Finished need no per-frame
	/// work.
	/// </summary>
	private void UpdatePhase()
	{
		LeagueMatchingPlayer.Phase phase = this.phase;
		switch (phase)
		{
		case LeagueMatchingPlayer.Phase.Card:
			this.UpdateCardTweens();
			break;
		case LeagueMatchingPlayer.Phase.Unit:
			this.UpdateUnitTweens();
			break;
		case LeagueMatchingPlayer.Phase.Promotion:
			this.UpdatePromotionTweens();
			break;
		}
	}

	private void DisableObject()
	{
		this.unitAnchor.gameObject.SetActive(false);
		Transform[] array = this.unitAnchors;
		for (int num = 0; num < array.Length; num++)
		{
			Transform transform = array[num];
			transform.gameObject.SetActive(false);
		}
		this.cardAnchor.gameObject.SetActive(false);
		this.promotionAnchor.gameObject.SetActive(false);
		this.friendBattleAnchor.gameObject.SetActive(false);
	}

	/// <summary>
	/// A new material is created for each texture, and DestroyCardTexture is what destroys it. The
	/// size is set before MakePixelPerfect adjusts the widget.
	/// </summary>
	private void SetCardTexture(Texture2D texture)
	{
		this.cardTexture.mainTexture = texture;
		this.cardTexture.material = ResourceManager.CreateMaterial(texture);
		this.cardTexture.width = 1331;
		this.cardTexture.height = 1331;
		this.cardTexture.MakePixelPerfect();
	}

	/// <summary>
	/// Clears only when a texture is set. The runtime-created material is removed at once with
	/// DestroyImmediate.
	/// </summary>
	private void DestroyCardTexture()
	{
		if (this.cardTexture.mainTexture != null)
		{
			this.cardTexture.mainTexture = null;
			if (this.cardTexture.material != null)
			{
				UnityEngine.Object.DestroyImmediate(this.cardTexture.material);
				this.cardTexture.material = null;
			}
		}
	}

	private void PlayCardTweens()
	{
		this.cardAnchor.gameObject.SetActive(true);
		foreach (UITweener current in this.cardTweens)
		{
			current.ResetToBeginning();
			current.PlayForward();
		}
	}

	/// <summary>
	/// A tweener counts as done once it is no longer active and enabled. With an empty list, the
	/// stage ends on the next frame.
	/// </summary>
	private void UpdateCardTweens()
	{
		bool flag = true;
		foreach (UITweener current in this.cardTweens)
		{
			if (current.isActiveAndEnabled)
			{
				flag = false;
			}
		}
		if (flag)
		{
			this.NextPhase();
		}
	}

	/// <summary>
	/// Starts the slot at the given index. A slot whose icon background sprite is disabled is
	/// hidden without playing; its tweeners then sit under an inactive anchor, so the next
	/// UpdateUnitTweens finds none active and moves on. Example: if slot 3 is empty, it is hidden
	/// for one frame and then slot 4 starts.
	/// </summary>
	private void PlayUnitTweens(int index = 0)
	{
		this.unitAnchor.gameObject.SetActive(true);
		this.currentUnitIndex = index;
		if (this.currentUnitIndex < this.unitTweens.Count)
		{
			if (!this.unitIcons[this.currentUnitIndex].iconBgSprite.enabled)
			{
				this.unitAnchors[this.currentUnitIndex].gameObject.SetActive(false);
				return;
			}
			foreach (UITweener current in this.unitTweens[this.currentUnitIndex])
			{
				current.ResetToBeginning();
				current.PlayForward();
			}
			this.unitAnchors[this.currentUnitIndex].gameObject.SetActive(true);
		}
	}

	/// <summary>
	/// Steps through the slots one at a time. Each slot finishes when its tweeners stop, the next
	/// index then starts, and going past the last slot advances the stage.
	/// </summary>
	private void UpdateUnitTweens()
	{
		if (this.currentUnitIndex >= this.unitTweens.Count)
		{
			this.NextPhase();
			return;
		}
		bool flag = true;
		foreach (UITweener current in this.unitTweens[this.currentUnitIndex])
		{
			if (current.isActiveAndEnabled)
			{
				flag = false;
			}
		}
		if (flag)
		{
			this.PlayUnitTweens(this.currentUnitIndex + 1);
		}
	}

	/// <summary>
	/// The badge texture is chosen in priority order: practice while the tutorial battle is
	/// incomplete, then training grounds in a friend battle, then promotion battle for a promoted
	/// title. If none of these matches, the texture is left as it was. The same choice is repeated
	/// for each tweener.
	/// </summary>
	private void PlayPromotionTweens()
	{
		this.promotionAnchor.gameObject.SetActive(true);
		foreach (UITweener current in this.promotionTweens)
		{
			if (this.promotionTexture)
			{
				TextureString component = this.promotionTexture.GetComponent<TextureString>();
				if (component != null)
				{
					if (!this.ed.isCompleteLeagueTutorialBattle)
					{
						component.SetTexture("ninkai_icon_grade_practice");
					}
					else if (this.ed.isFriendBattle)
					{
						component.SetTexture("ninkai_icon_grade_training_grounds");
					}
					else if (this.ed.IsVSPlayerLeaguePromotedBattle(this.titleId))
					{
						component.SetTexture("ninkai_icon_grade_promotion_battle");
					}
				}
			}
			current.ResetToBeginning();
			current.PlayForward();
		}
	}

	private void UpdatePromotionTweens()
	{
		bool flag = true;
		foreach (UITweener current in this.promotionTweens)
		{
			if (current.isActiveAndEnabled)
			{
				flag = false;
			}
		}
		if (flag)
		{
			this.NextPhase();
		}
	}
}
