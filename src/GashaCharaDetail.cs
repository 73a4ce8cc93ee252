/*
 * Fills one character page of a gasha item. The name, second name and rarity icon are set at once,
 * and the card arrives later, placed by the trimming data when its asynchronous load finishes.
 */
using UnityEngine;

/// <summary>
/// ガチャ一覧の1項目で、バナーの後ろに並ぶ排出キャラの1ページ: キャラのカード (切り抜き位置と拡大率で置く) と名前。
/// </summary>
public class GashaCharaDetail : LanguageUtil
{
	public UITexture cardTexture;
	public UILabel nameLabel;
	public UILabel name2Label;
	/// <summary>レア度の印</summary>
	public UISprite rareSprite;

	/// <summary>
	/// _unit を出す。カードは読み込み終わってから _trimming の位置・拡大率で置く。
	/// </summary>
	public void Initialize(Unit _unit, DataCardTrimming _trimming)
	{
		nameLabel.text = ed.GetLanguageData(_unit.langId);
		name2Label.text = ed.GetLanguageData(_unit.langId2);
		rareSprite.spriteName = string.Format("icon_rare_{0}", _unit.rare);

		// Hidden until the load ends, so the card never shows before its texture, position and
		// scale are set.
		cardTexture.enabled = false;
		// 一覧の項目は作った後で閉じているページの下へ移されて止まるので、読み込みは常駐のコルーチンで行い、
		// 読み終わる前にページが消えていれば何もしない
		GlobalCoroutine.Go(ed.abrm.LoadUnitCardTextureCoroutine(_unit.cardImageId, (tex) => {
			if (this == null) return;
			cardTexture.mainTexture = tex;
			cardTexture.material = ResourceManager.CreateMaterial(tex);
			// Position and scale are applied after the pixel-perfect sizing, so the trimming
			// values are the ones that remain.
			cardTexture.MakePixelPerfect();
			cardTexture.transform.localPosition = _trimming.GetPosition();
			cardTexture.transform.localScale = _trimming.GetScalef();
			cardTexture.enabled = true;
		}));
	}

	/// <summary>
	/// Destroys the material assigned in the load callback, since in Unity a runtime material
	/// outlives the GameObject that used it.
	/// </summary>
	void OnDestroy()
	{
		if (cardTexture != null && cardTexture.material != null)
		{
			Destroy(cardTexture.material);
		}
	}
}
