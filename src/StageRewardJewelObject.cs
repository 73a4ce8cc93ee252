/*
 * Shows reward jewel progress as now, a localized separator, then max, and replaces the jewel
 * tween with the perfect mark once now reaches max.
 */
using System;
using UnityEngine;

public class StageRewardJewelObject : MonoBehaviour {
	public UITexture perfectTexture;
	public UILabel numberLabel;
	public TweenColor jewelTween;

	public void SetState(int now, int max) {
		numberLabel.text = String.Format("{0}{1}{2}", now, SingleObject<ExternalData>.instance.GetLanguageData("comnon_name_464"), max);

		//報酬獲得数が最大の場合は全部まわったマークを出す
		bool isMax = (now >= max);
		perfectTexture.enabled = isMax;
		jewelTween.enabled = !isMax;
	}
}
