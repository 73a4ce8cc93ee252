/*
 * Builds the battle scene's visual objects: map gimmick effects with their collision shapes,
 * damage labels, bars, icons, particles, lines, drop cards and named sprite effects.
 * CreateMapGimmickEffect is a coroutine that places one effect per map point, waits a frame, reads
 * collision shapes from each effect's "node" bone children, and then restarts playback. It stores
 * all the collisions on the status and passes the controllers to a callback. Most other methods
 * instantiate a prefab or a new GameObject and parent it under a container root. They then set its
 * layer, render queue and unit scale, and often leave it inactive for the caller to show. Named
 * effects all go through CreateEffect, which returns null when esc produces no controller.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using GameBattle;

public partial class GameManager : MonoBehaviour
{
	/// <summary>
	/// Must run as a coroutine. It yields one frame per created effect. Map points for which esc
	/// returns nothing are skipped, so the array passed to success holds only created controllers,
	/// in map order. success is called once, after the loop, and may be null.
	/// </summary>
	IEnumerator CreateMapGimmickEffect(Gimmick.Status status, Action<SpriteEffectController[]> success)
	{
		List<SpriteEffectController> result = new List<SpriteEffectController>();
		List<Gimmick.GCollision> collisions = new List<Gimmick.GCollision>();
		// Vertical shift that centres the map field in the virtual screen: with a screen height of
		// 1136 and a field height of 960, offsetHeight is 88.
		float offsetHeight = (SystemConfig.virtualScreenHeight - container.mapFieldHeight) / 2f;

		foreach (Gimmick.MapPoint map in status.maps)
		{
			SpriteEffectController effectController = esc.CreateGimmickEffect(map);
			if (!effectController)
				continue;

			// Makes the point relative to the centre of mapArea before FlipY: for a size of (640,
			// 960), the point (320, 480) becomes (0, 0).
			Vector3 mapPosition_v3 = ((Vector2)map.position - mapArea.size / 2f).FlipY();
			mapPosition_v3.y += offsetHeight;

			// z sets depth order. Front is pinned at -100 and Back at +100, with a render queue
			// one below the background panel. Every other type derives z from height: with y = 50,
			// offset = 10 and invHeight = 0.001, z = (50 + 10) × 0.001 × 100 = 6.
			switch (map.offsetType)
			{
			case Gimmick.OffsetType.Front:
				effectController.SetRenderQueue(renderQueue_centerPanel);
				mapPosition_v3.z = -100f;
				break;
			case Gimmick.OffsetType.Back:
				effectController.SetRenderQueue(renderQueue_bgPanel - 1);
				mapPosition_v3.z = 100f;
				break;
			default:
				effectController.SetRenderQueue(renderQueue_centerPanel);
				mapPosition_v3.z = (mapPosition_v3.y + map.offset) * invHeight * 100f;
				break;
			}

			effectController.cachedTransform.parent = container.panelCenterRoot;
			effectController.cachedTransform.localPosition = mapPosition_v3;
			effectController.cachedTransform.localScale = Vector3.one;
			effectController.SetLayer(viewLayer);
			effectController.SetNoCache();
			effectController.SetActive(true);
			effectController.SetIndexLabel(0);

			// Starts the first label from index 0 so the effect's bones have a pose before the
			// one-frame wait below.
			int effectIndex = 0;
			effectController.PlayEffectLabelNext(ref effectIndex, true, true);
			effectController.SetLerpPlayer(0.5f);

			// The bone transforms read below are taken after this wait, once the label started
			// above has had a frame to run.
			yield return null;

			// ギミック判定


			SpriteStudioForUnity.SSPart node = effectController.GetBoneNode("node");

			if (node)
			{
				foreach (Transform t in node.cachedTransform)
				{
					Gimmick.GCollision collision = new Gimmick.GCollision();
					SpriteStudioForUnity.SSPart part = t.GetComponent<SpriteStudioForUnity.SSPart>();
					Vector3 scale = Vector3.one;

					// Multiplies x and y by the local scale of every SSPart up the parent chain.
					// Two parts scaled 0.5 and 2 give 1.
					for (SpriteStudioForUnity.SSPart p = part; p; p = p.parent)
					{
						Vector3 pScale = p.cachedTransform.localScale;
						scale.x *= pScale.x;
						scale.y *= pScale.y;
					}

					// A part with a cell id of zero or more takes its cell's size as a further
					// factor, for example 0.5 × 40 = 20. An id past the end of the cell list
					// leaves the scale as it is. A child without an SSPart, or with a negative id,
					// is doubled instead.
					if (part && 0 <= part.cellId)
					{
						List<SpriteStudioForUnity.SSCell> cells = new List<SpriteStudioForUnity.SSCell>();
						// cells stays empty unless the callback runs, and in that case the bounds
						// check below fails and no cell factor is applied.
						effectController.SendConstroller(c => cells = c.cellList);
						if (part.cellId < cells.Count)
						{
							Vector2 cellScale = cells[(int)part.cellId].size;
							scale.x *= cellScale.x;
							scale.y *= cellScale.y;
						}
					}
					else
					{
						scale.x *= 2f;
						scale.y *= 2f;
					}

					// World position is brought into the same ScreenHeight / 2 units used by
					// GetSumiMapPosition. up is the bone's rotated up vector, passed through
					// FlipY.
					collision.point = t.position.FlipY() * ScreenHeight / 2f;
					collision.scale = scale;
					collision.up = (t.rotation * Vector2.up).FlipY();
					collisions.Add(collision);
				}

				// The collision bone is hidden once it has been sampled.
				node.cachedGameObject.SetActive(false);
			}

			// For Center gimmicks, z is recomputed with the "baseline" bone's local y in place of
			// map.offset, once the bones are posed.
			if (map.offsetType == Gimmick.OffsetType.Center)
			{
				node = effectController.GetBoneNode("baseline");
				if (node)
				{
					mapPosition_v3.z = (mapPosition_v3.y + node.cachedTransform.localPosition.y) * invHeight * 100f;
					effectController.cachedTransform.localPosition = mapPosition_v3;
				}
			}

			effectController.SendConstroller(SSControllerMapTransfer);

			// Resets sync and replays from label index 0, so visible playback starts over after
			// sampling.
			effectController.ResetSyncPlayer();
			effectIndex = 0;
			effectController.PlayEffectLabelNext(ref effectIndex, true, true);

			// Mirroring happens after collision sampling, so the collision points come from the
			// unmirrored placement.
			if (GameUtility.mirrorWorld)
			{
				mapPosition_v3.x = -mapPosition_v3.x;
				effectController.cachedTransform.localPosition = mapPosition_v3;
			}

			result.Add(effectController);
		}

		// The collisions from all map points go into one array, replacing any earlier one. With no
		// collisions, len becomes 0.
		status.collision = collisions.ToArray();
		status.len = status.collision.Length;

		if (success != null)
			success(result.ToArray());
	}

	/// <summary>
	/// Returned inactive under the panel. Its start queue sits 10 above the panel's starting queue,
	/// where CreateDCSprite places its sprites, so labels draw over them.
	/// </summary>
	DamageCountLabel CreateDCLabel(UIPanel parentPanel)
	{
		DamageCountLabel label = Instantiate(container.dcLabelPrefab);
		label.cachedGameObject.SetActive(false);
		label.cachedTransform.parent = parentPanel.cachedTransform;
		label.cachedTransform.localScale = Vector3.one;
		label.startRenderQueue = parentPanel.startingRenderQueue + 10;
		return label;
	}

	UISprite CreateDCSprite(UIPanel parentPanel)
	{
		UISprite sprite = Instantiate(container.dcSpritePrefab);
		sprite.cachedGameObject.SetActive(false);
		sprite.cachedTransform.parent = parentPanel.cachedTransform;
		sprite.cachedTransform.localScale = Vector3.one;
		sprite.material.renderQueue = parentPanel.startingRenderQueue;
		return sprite;
	}

	/// <summary>
	/// Built from scratch with both TextureString and UITexture components, and it takes the parent
	/// panel's layer.
	/// </summary>
	TextureString CreateTextureString(UIPanel parentPanel)
	{
		TextureString textureString = new GameObject("TextureString", typeof(TextureString), typeof(UITexture)).GetComponent<TextureString>();
		textureString.cachedGameObject.SetActive(false);
		textureString.cachedGameObject.layer = parentPanel.cachedGameObject.layer;
		textureString.cachedTransform.parent = parentPanel.cachedTransform;
		textureString.cachedTransform.localScale = Vector3.one;
		textureString.renderQueue = parentPanel.startingRenderQueue;
		return textureString;
	}

	UITexture CreateStampFrame()
	{
		UITexture texture = CreateUITexture(container.panelRoot, false);
		texture.cachedGameObject.layer = viewLayer;
		texture.pivot = UIWidget.Pivot.Bottom;
		return texture;
	}

	/// <summary>
	/// Draws from the wipe's start render queue on the main panel's layer. It is left unparented.
	/// </summary>
	CriMovieViewer CreateCRIMovieView()
	{
		CriMovieViewer view = new GameObject("movie", typeof(CriMovieViewer)).GetComponent<CriMovieViewer>();
		view.startingRenderQueue = wipe.startRenderQueue;
		view.cacheObj.layer = container.panel.cachedGameObject.layer;
		return view;
	}

	CutInLabel CreateCutInLabel()
	{
		CutInLabel label = Instantiate(container.cutinLabelPrefab);
		GameUtility.SetTransIdentity(label.transform, container.panelHudRoot);
		label.enabled = true;
		return label;
	}

	/// <summary>
	/// Overload that parents the bar to the main panel.
	/// </summary>
	HpBar CreateHpBar(HpBar prefab)
	{
		return CreateHpBar(prefab, container.panel.cachedTransform);
	}

	/// <summary>
	/// The prefab parameter is reused to hold the new instance. Init runs before the bar is
	/// deactivated, and the layer is applied recursively to all children.
	/// </summary>
	HpBar CreateHpBar(HpBar prefab, Transform parent)
	{
		prefab = Instantiate(prefab);
		GameUtility.SetTransIdentity(prefab.cachedTransform, parent);
		prefab.Init();
		prefab.cachedGameObject.SetLayerRecursively(viewLayer);
		prefab.cachedGameObject.SetActive(false);
		return prefab;
	}

	BattleBuffIcon CreateBuffIcon(BattleBuffIcon prefab, Transform parent, Vector3 offset)
	{
		// The offset is added after the identity reset, so it is relative to the parent.
		prefab = Instantiate(prefab);
		GameUtility.SetTransIdentity(prefab.cachedTransform, parent);
		prefab.cachedTransform.localPosition += offset;
		prefab.Init();
		prefab.cachedGameObject.SetLayerRecursively(viewLayer);
		prefab.cachedGameObject.SetActive(false);
		return prefab;
	}

	/// <summary>
	/// Shared base for the textured particle factories below. It uses the panel's layer and the
	/// queue that was passed in.
	/// </summary>
	BattleParticle CreateParticle(UIPanel panel, int renderQueue)
	{
		BattleParticle particle = new GameObject("particle", typeof(BattleParticle)).GetComponent<BattleParticle>();
		GameUtility.SetTransIdentity(particle.cachedTransform, panel.cachedTransform);
		particle.cachedGameObject.layer = panel.cachedGameObject.layer;
		particle.renderQueue = renderQueue;
		return particle;
	}

	BattleParticle CreateComboSphereParticle(UIPanel panel, int renderQueue)
	{
		BattleParticle particle = CreateParticle(panel, renderQueue);
		particle.SetTexture(container.comboSphereTexture);
		return particle;
	}

	BattleParticle CreateCardParticle(UIPanel panel, int renderQueue)
	{
		BattleParticle particle = CreateParticle(panel, renderQueue);
		particle.SetTexture(container.cardDropTexture);
		return particle;
	}

	/// <summary>
	/// Creating a card also records the drop: the current map index, the unit's wIndex, a count for
	/// its rarity, and the card itself in cards.
	/// </summary>
	BattleItemCard CreateItemCard(CharacterUnit unit)
	{
		UISprite cardSprite = CreateCommonUISprite(container.panelHudUnderRoot);
		BattleItemCard card = new BattleItemCard();
		// The particle factory is passed in rather than called now. It draws 50 below the
		// hud-under panel's queue.
		card.SetResource(cardSprite, null, null, () => CreateCardParticle(container.panelHudUnder, renderQueue_hudUnderPanel - 50));
		card.SetUp();
		// Runs when the card is collected. It increments dropCount and shows it with at least two
		// digits: 7 becomes "07", 123 stays "123".
		card.SetParam(() =>
		{
			dropCount++;
			container.dropLabel.text = dropCount.ToString("D2");
		});
		card.mapPosition = unit.mapPosition;
		cardSprite.cachedGameObject.SetActive(true);
		cardSprite.depth = -40;
		// Rarity is clamped to 1..99, so dropIconList is read at 1..99 and dropRares at 0..98. A
		// rarity of 0 uses icon 1 and counts in dropRares[0].
		int r = Mathf.Clamp(unit.dropCardRarity, 1, 99);
		cardSprite.spriteName = GameConfig.dropIconList[r];
		dropsFloor.Add(mapManager.mapIndex);
		drops.Add(unit.wIndex);
		dropRares[r - 1]++;
		cardSprite.MakePixelPerfect();
		cards.Add(card);
		return card;
	}

	PolyLine CreatePolyLine()
	{
		PolyLine polyLine = Instantiate(container.polyLinePrefab);
		GameUtility.SetTransIdentity(polyLine.cacheTransform, container.panel.cachedTransform);
		polyLine.renderQueue = renderQueue_centerPanel;
		// Starts with a red arrow collapsed at the origin.
		polyLine.SetArrow(PolyLine.ArrowType.Red, Vector2.zero, Vector2.zero, 0, 0);
		return polyLine;
	}

	/// <summary>
	/// widthScale multiplies both ends: 0.5 halves a 10-to-4 taper to 5-to-2.
	/// </summary>
	ConnectLine CreateConnectLine(Vector2 start, Transform parent, float widthScale, int renderQueue)
	{
		ConnectLine connectLine = Instantiate(container.connectLinePrefab);
		GameUtility.SetTransIdentity(connectLine.cacheTransform, parent);
		connectLine.startWidth *= widthScale;
		connectLine.endWidth *= widthScale;
		connectLine.renderQueue = renderQueue;
		connectLine.SetStartPosition(start);
		return connectLine;
	}

	/// <summary>
	/// Common path for named effects. It returns null when esc has no controller for the name.
	/// Otherwise it parents the effect before setting local position, so startP is relative to
	/// parent, then sets unit scale, viewLayer, the base render queue and the active state.
	/// </summary>
	SpriteEffectController CreateEffect(string EffectName, Transform parent, int baseOrderQueue, Vector3 startP, bool active)
	{
		SpriteEffectController effect = esc.CreateEffect(EffectName);
		if (!effect)
			return null;

		effect.cachedTransform.parent = parent;
		effect.cachedTransform.localPosition = startP;
		effect.cachedTransform.localScale = Vector3.one;
		effect.SetLayer(viewLayer);
		effect.SetRenderQueue(baseOrderQueue);
		effect.SetActive(active);

		return effect;
	}

	SpriteEffectController CreateCursorEffect()
	{
		return CreateEffect("sys_0003_cursor", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, false);
	}

	SpriteEffectController CreateSmokeEffect()
	{
		return CreateEffect("sys_0007_kemuri", container.panelCenterRoot, renderQueue_centerPanel, Vector3.back * 3f, true);
	}

	SpriteEffectController CreateSmokeEffect_League()
	{
		return CreateEffect("sys_0131_kemuri_ninkai", container.panelCenterRoot, renderQueue_centerPanel, Vector3.back * 3f, true);
	}

	SpriteEffectController CreateTransEndEffect()
	{
		return CreateEffect("sys_0041_down", container.panelCenterRoot, renderQueue_centerPanel, Vector3.back * 1f, true);
	}

	SpriteEffectController CreateRemoveShadowEffect(Transform parent)
	{
		return CreateEffect("sys_0012_kemuri_b", parent, renderQueue_centerPanel, Vector3.back * 3f, true);
	}

	SpriteEffectController CreateShadowEffect(Transform parent)
	{
		// Shadows and markers sit two above the background panel's queue, behind centre-panel
		// effects.
		return CreateEffect("sys_0008_shadow", parent, renderQueue_bgPanel + 2, Vector3.back, true);
	}

	SpriteEffectController CreateShadowEffect_LHost()
	{
		return CreateEffect("sys_0025_ally_marker", container.panelCenterRoot, renderQueue_bgPanel + 2, Vector3.back, true);
	}

	SpriteEffectController CreateShadowEffect_LGuest()
	{
		return CreateEffect("sys_0026_enemy_marker", container.panelCenterRoot, renderQueue_bgPanel + 2, Vector3.back, true);
	}

	/// <summary>
	/// Plays the sound at creation time, while the effect is returned inactive for the caller to
	/// show.
	/// </summary>
	SpriteEffectController CreateStartEffect()
	{
		audioMng.SEPlay("SE_93_mission_start", ed.getSEVolume, false);
		return CreateEffect("sys_0100_kaishi", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
	}

	SpriteEffectController CreateTowerStart()
	{
		return CreateEffect("sys_0109_sinobi_start", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
	}

	SpriteEffectController CreateBattleStartEffect()
	{
		audioMng.SEPlay("SE_93_mission_start", ed.getSEVolume, false);
		return CreateEffect("sys_0112_sentou_kaishi", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
	}

	/// <summary>
	/// Reads the SE volume from the ExternalData singleton rather than from ed.
	/// </summary>
	SpriteEffectController CreateBossEffect()
	{
		audioMng.SE_UI_play(AudioManager.SE_Type.SE_BOSS_AWAKE_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
		return CreateEffect("sys_0105_boss_toujyou", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
	}

	SpriteEffectController CreateBonusEffect()
	{
		return CreateEffect("sys_0108_raremap_chance", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
	}

	SpriteEffectController CreateLastBossEffect()
	{
		return CreateEffect("sys_0106_sinobi_lastboss", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
	}

	SpriteEffectController CreateBoostGetEffect()
	{
		return CreateEffect("sys_0107_boostget", container.panelHudUnderRoot, renderQueue_hudUnderPanel, centerTopScreenOffset, false);
	}

	SpriteEffectController CreateClearEffect()
	{
		return CreateEffect("sys_0101_tassei", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
	}

	SpriteEffectController CreateFailedEffect()
	{
		return CreateEffect("sys_0102_sippai", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
	}

	SpriteEffectController CreateVictoryEffect()
	{
		return CreateEffect("sys_0103_win", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
	}

	SpriteEffectController CreateVictoryEffect_League()
	{
		return CreateEffect("sys_0103_win_ninkai", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
	}

	SpriteEffectController CreateDefeatEffect()
	{
		return CreateEffect("sys_0104_lose", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
	}

	SpriteEffectController CreateDefeatEffect_League()
	{
		return CreateEffect("sys_0104_lose_ninkai", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
	}

	SpriteEffectController CreateEvenEffect()
	{
		return CreateEffect("sys_0111_draw", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
	}

	SpriteEffectController CreateRemainEvenEffect()
	{
		return CreateEffect("sys_0111_draw_remain", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, false);
	}

	/// <summary>
	/// Every cut-in variant uses the same root, queue and z of -10 and differs only by name.
	/// </summary>
	SpriteEffectController CreateNoIconCutInEffect()
	{
		return CreateEffect("Cutin_5", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10f, false);
	}

	SpriteEffectController CreateCutInEffect()
	{
		return CreateEffect("Cutin_1", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10f, false);
	}

	SpriteEffectController CreateRareCutInEffect()
	{
		return CreateEffect("cutin_3", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10f, false);
	}

	SpriteEffectController CreateSecretNormalCutInEffect()
	{
		return CreateEffect("cutin_4", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10f, false);
	}

	SpriteEffectController CreateSecretCutInEffect()
	{
		return CreateEffect("Cutin_2", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.forward * -10f, false);
	}

	SpriteEffectController CreateChainEffect()
	{
		return CreateEffect("sys_0084_renkei_hatudou", container.panelCenterRoot, renderQueue_centerPanel, centerTopScreenOffset, false);
	}

	SpriteEffectController CreateChainEnemyEffect()
	{
		return CreateEffect("sys_0085_renkei_hatudou", container.panelCenterRoot, renderQueue_centerPanel, centerTopScreenOffset, false);
	}

	SpriteEffectController CreateChangeEffect()
	{
		return CreateEffect("sys_0092_koutai", container.panelCenterRoot, renderQueue_centerPanel, Vector3.forward * -10f, true);
	}

	SpriteEffectController CreateChakraSignEffect()
	{
		return CreateEffect("sys_0094_chakra_standby", container.panelCenterRoot, renderQueue_centerPanel, Vector3.forward * 10f, true);
	}

	SpriteEffectController CreateNoSupportFieldEffect()
	{
		return CreateEffect("sys_0080_aka", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, false);
	}

	SpriteEffectController CreateSupportFieldEffect()
	{
		return CreateEffect("sys_0081_ao", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, false);
	}

	SpriteEffectController CreateChainLinkEffect()
	{
		return CreateEffect("sys_0083_renkei_ao", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateChainHitEffect()
	{
		return CreateEffect("sys_0091_rengeki_chou", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateChainCutInEffect(bool countFirst)
	{
		return CreateEffect(countFirst ? "chain_cutin_2" : "chain_cutin_3", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateConnectCutInEffect()
	{
		return CreateEffect("kyoumei_cutin", container.panelHudUnderRoot, renderQueue_unitPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateHealBarEffect()
	{
		return CreateEffect("sys_0011_recovery_gauge", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.zero, true);
	}

	/// <summary>
	/// Chakra and ExChakra share an effect, as do AtkUp with SpeedUp and AtkDown with SpeedDown.
	/// Heal and any unlisted type fall back to the character recovery effect.
	/// </summary>
	SpriteEffectController CreateItemEmitEffect(BattleItemManager.PotionType type)
	{
		switch (type)
		{
		case BattleItemManager.PotionType.Heal:
			return CreateEffect("sys_0010_recovery_chara", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		case BattleItemManager.PotionType.Chakra:
		case BattleItemManager.PotionType.ExChakra:
			return CreateEffect("sys_0014_recovery_chakra", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		case BattleItemManager.PotionType.AtkUp:
		case BattleItemManager.PotionType.SpeedUp:
			return CreateEffect("sys_0129_emergenceup", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		case BattleItemManager.PotionType.AtkDown:
		case BattleItemManager.PotionType.SpeedDown:
			return CreateEffect("sys_0130_emergencedown", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		}
		return CreateEffect("sys_0010_recovery_chara", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	/// <summary>
	/// Same grouping as CreateItemEmitEffect, with level-up names. Heal and unlisted types get the
	/// item recovery effect.
	/// </summary>
	SpriteEffectController CreateItemLevelUpEffect(BattleItemManager.PotionType type)
	{
		switch (type)
		{
		case BattleItemManager.PotionType.Heal:
			return CreateEffect("sys_0013_recovery_item", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		case BattleItemManager.PotionType.Chakra:
		case BattleItemManager.PotionType.ExChakra:
			return CreateEffect("sys_0015_recovery_chakra2", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		case BattleItemManager.PotionType.AtkUp:
		case BattleItemManager.PotionType.SpeedUp:
			return CreateEffect("sys_0127_itemup", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		case BattleItemManager.PotionType.AtkDown:
		case BattleItemManager.PotionType.SpeedDown:
			return CreateEffect("sys_0128_itemdown", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		}
		return CreateEffect("sys_0013_recovery_item", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateHealCharaEffect()
	{
		return CreateEffect("sys_0010_recovery_chara", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	/// <summary>
	/// Rare and SRare pick their own names. Normal and any other level use the third pair. isChakra
	/// chooses the chakra variant in each pair.
	/// </summary>
	void PlayHealCharaEffect(CharacterUnit unit, GameUtility.ItemLevelType level, bool isChakra)
	{
		String effectName = null;
		switch (level)
		{
			case GameUtility.ItemLevelType.Rare:
				effectName = isChakra ? "sys_0014_recovery_chakra" : "sys_0010_recovery_chara";
				break;
			case GameUtility.ItemLevelType.SRare:
				effectName = isChakra ? "sys_0116_recovery_chakra" : "sys_0112_recovery_chara";
				break;
			case GameUtility.ItemLevelType.Normal:
			default:
				effectName = isChakra ? "sys_0115_recovery_chakra" : "sys_0111_recovery_chara";
				break;
		}

		SpriteEffectController effect = CreateEffect(effectName, container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		// The effect is handed to the unit, set to destroy itself when playback ends, and played
		// at once, so nothing is returned.
		unit.AttachHealEffectFakeTrans(effect);
		effect.SetPlayEndDestroy(true);
		effect.PlayEffect();
	}

	/// <summary>
	/// Boss parts get no mount effect. Other units use their own mountEffectName when esc knows it,
	/// and otherwise the default name.
	/// </summary>
	SpriteEffectController CreateMountEffect(CharacterUnit unit, Transform trans)
	{
		if (unit.isBossParts)
			return null;

		if (esc.IsEffect(unit.mountEffectName))
			return CreateEffect(unit.mountEffectName, trans, renderQueue_centerPanel, Vector3.forward * -10f, true);

		return CreateEffect("sys_0018_mob_append", trans, renderQueue_centerPanel, Vector3.forward * -10f, true);
	}

	SpriteEffectController CreateTeleportEffect()
	{
		return CreateEffect("sys_0019_mob_teleport", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateChainTeleportEffect()
	{
		return CreateEffect("sys_0019_mob_teleport", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	/// <summary>
	/// After creation under panelCenterRoot, it copies the target's world position and local scale
	/// but keeps its own parent.
	/// </summary>
	SpriteEffectController CreateScapeGoatEffect(Transform trans)
	{
		SpriteEffectController effect = CreateEffect("sys_0006_kawarimi", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		effect.cachedTransform.position = trans.position;
		effect.cachedTransform.localScale = trans.localScale;
		return effect;
	}

	/// <summary>
	/// Reuses an instance from SumiLine.Get when one is returned, and otherwise instantiates the
	/// prefab. It is re-parented and reset each time.
	/// </summary>
	public SumiLine CreateSumiLine(Transform trans, bool isFlipX = false)
	{
		SumiLine sumiLine = SumiLine.Get();
		if (sumiLine == null)
			sumiLine = Instantiate(container.sumiLinePrefab);

		GameUtility.SetTransIdentity(sumiLine.cacheTransform, container.panel.cachedTransform);
		// Fixed render queue, not derived from any panel.
		sumiLine.renderQueue = 3010;
		// World position is taken from trans, then the line is lifted 100 local units. isFlipX
		// mirrors it with x scale -1.
		sumiLine.cacheTransform.position = trans.position;
		sumiLine.cacheTransform.localPosition += Vector3.up * 100f;
		sumiLine.cacheTransform.localScale = new Vector3(isFlipX ? -1 : 1, 1, 1);
		return sumiLine;
	}

	/// <summary>
	/// The head position is scaled into ScreenHeight / 2 units, converted by the screen manager,
	/// inverted by the unit, and passed through FlipY as the last step.
	/// </summary>
	public Vector3 GetSumiMapPosition(CharacterUnit unit)
	{
		Vector3 projectionPosition = unit.HeadPosition * this.ScreenHeight / 2f;
		screenMng.FollowConvertToPoint(ref projectionPosition);
		projectionPosition = unit.InvertMapPosition(projectionPosition);
		return projectionPosition.FlipY();
	}

	/// <summary>
	/// Created under panelCenterRoot, then fake-identity attached to parent. It is then moved 10
	/// units toward negative z.
	/// </summary>
	SpriteEffectController TurnStartEffect(Transform parent)
	{
		SpriteEffectController eff = CreateEffect("sys_0093_chakra_recovery", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
		GameUtility.SetTransFakeIdentity(eff.cachedTransform, parent);
		eff.cachedTransform.localPosition += Vector3.back * 10f;
		return eff;
	}

	SpriteEffectController CreateStandBySkillEffect()
	{
		return CreateEffect("sys_0070_jyutu_standby", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateStandBySecretEffect()
	{
		return CreateEffect("sys_0071_ougi_standby", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateStandByRareEffect()
	{
		return CreateEffect("sys_0097_rare_effect", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateExtremeUnitEffect()
	{
		return CreateEffect("sys_0133_ren_effect2", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateSortiePressEffect()
	{
		// Placed 320 units below the hud-under root.
		return CreateEffect("sys_0098_sinobi_shutugeki", container.panelHudUnderRoot, renderQueue_hudUnderPanel, Vector3.down * 320f, true);
	}

	/// <summary>
	/// Created at y 505 under the hud-under root, 60 below its queue. It is then moved under
	/// topRoot with the same local position, so the 505 offset now applies to topRoot.
	/// </summary>
	SpriteEffectController CreateTowerBoostEffect()
	{
		SpriteEffectController effect = CreateEffect("sys_0099_sinobi_boost", container.panelHudUnderRoot, renderQueue_hudUnderPanel - 60, new Vector3(0f, 505f, 0f), true);
		Vector3 localPos = effect.transform.localPosition;
		effect.transform.parent = container.topRoot;
		effect.transform.localPosition = localPos;
		return effect;
	}

	SpriteEffectController CreateStartSkillEffect()
	{
		return CreateEffect("sys_0072_jyutu_hatudou", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateStartSecretEffect()
	{
		return CreateEffect("sys_0073_ougi_hatsdou", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	/// <summary>
	/// Alert and plate-max effects draw 1000 above the unit panel's queue on the hud root.
	/// </summary>
	SpriteEffectController CreateShrinkAlertEffect()
	{
		return CreateEffect("sys_0114_jiantanshuku", container.panelHudRoot, renderQueue_unitPanel + 1000, Vector3.zero, true);
	}

	SpriteEffectController CreateCountDownEffect()
	{
		return CreateEffect("sys_0115_count_ninkai", container.panelHudRoot, renderQueue_unitPanel + 1000, Vector3.zero, true);
	}

	SpriteEffectController CreatePlateSkillMaxEffect()
	{
		return CreateEffect("sys_0118_chakramax", container.panelHudRoot, renderQueue_unitPanel + 1000, Vector3.zero, true);
	}

	SpriteEffectController CreatePlateSecretMaxEffect()
	{
		return CreateEffect("sys_0119_chakramax_ougi", container.panelHudRoot, renderQueue_unitPanel + 1000, Vector3.zero, true);
	}

	SpriteEffectController CreatePlateSkillEffect()
	{
		return CreateEffect("sys_0108_ninjutsu", container.panelHudRoot, renderQueue_hudPanel, Vector3.zero, true);
	}

	SpriteEffectController CreatePlateSecretEffect()
	{
		return CreateEffect("sys_0109_ougi", container.panelHudRoot, renderQueue_hudPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateConnectMountEffect()
	{
		return CreateEffect("sys_0120_kyoumei_effect", container.panelCenterRoot, renderQueue_centerPanel, Vector3.zero, true);
	}

	SpriteEffectController CreateConnectPlateEffect()
	{
		return CreateEffect("sys_0126_kyoumei_chara_eff", container.panelHudRoot, renderQueue_unitPanel + 1000, Vector3.zero, true);
	}

	/// <summary>
	/// Sits 100 above the unit panel's queue, below the +1000 hud effects.
	/// </summary>
	SpriteEffectController CreateMemInEffect()
	{
		return CreateEffect("sys_0135_gauge_in", container.panelHudRoot, renderQueue_unitPanel + 100, Vector3.zero, true);
	}
}
