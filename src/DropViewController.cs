/*
 * Initialize rebuilds hidden icons from the gasha response, then Update reveals one every interval
 * seconds through ShowNext until the tap prompt appears. OnClick either reveals the rest at once
 * or ends the run and calls the exit callback, and Close only deactivates the view.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// この回に手に入れたキャラ (直前のガシャの応答 NetworkManager.gashaData の所持品変化) をアイコンで1体ずつ並べて見せるビュー (ガチャの結果)。
/// 並べ終わるとタップの案内を出し、タップで終わりの処理 (SetExitCallback) を呼ぶ。
/// 並べている途中のタップは、SetFirstExit(true) ならそのまま終わり、そうでなければ残りを一度に並べる。
/// </summary>
public class DropViewController : MonoBehaviour
{
	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public GameObject unitIconBasePrefab;
	public GameObject unitIconTexturePrefab;
	/// <summary>アイコンを並べるグリッド</summary>
	public UIGrid grid;
	/// <summary>1体ずつ出す間隔 (秒)</summary>
	public float interval = 0.3f;

	/// <summary>並べ終わった後の「タップ」の案内</summary>
	[NonSerialized]
	public GameObject tapLabelObject;

	bool isFirstExit;
	Action exitCallback;

	List<UnitIconBase> icons = new List<UnitIconBase>();
	int shownCount;
	float elapsed;
	bool isInitialized;

	/// <summary>並べている途中のタップで終わるか</summary>
	public void SetFirstExit(bool _isFirstExit)
	{
		isFirstExit = _isFirstExit;
	}

	/// <summary>タップで終わる時の処理</summary>
	public void SetExitCallback(Action _callback)
	{
		exitCallback = _callback;
	}

	/// <summary>
	/// 手に入れたキャラのアイコンを作り (隠したまま)、1体目から順に出し始める
	/// </summary>
	public void Initialize()
	{
		gameObject.SetActive(true);
		// Icons from an earlier run are destroyed first, so calling Initialize again does not
		// stack icons in the grid.
		foreach (UnitIconBase icon in icons)
		{
			Destroy(icon.gameObject);
		}
		icons.Clear();

		NetworkManager.ResGasha gashaData = ed.nm.gashaData;
		if (gashaData != null && gashaData.item_save_info != null && gashaData.item_save_info.u_chara != null)
		{
			foreach (Net.CharaData charaData in gashaData.item_save_info.u_chara.Values)
			{
				UnitIconBase icon = ResourceManager.CreateObject<UnitIconBase>(unitIconBasePrefab, grid.transform);
				icon.iconTexture = ResourceManager.CreateObject<UITexture>(unitIconTexturePrefab, icon.transform);
				icon.EditUnitData(charaData);
				icon.gameObject.SetActive(false);
				icons.Add(icon);
			}
		}
		grid.Reposition();

		shownCount = 0;
		elapsed = 0f;
		// With no characters isAllShown is already true, so the prompt shows at once and the first
		// click exits.
		tapLabelObject.SetActive(isAllShown);
		isInitialized = true;
	}

	/// <summary>ビューを閉じる</summary>
	public void Close()
	{
		isInitialized = false;
		gameObject.SetActive(false);
	}

	bool isAllShown { get { return shownCount >= icons.Count; } }

	void Update()
	{
		if (!isInitialized || isAllShown)
		{
			return;
		}
		elapsed += Time.deltaTime;
		if (elapsed >= interval)
		{
			// elapsed goes back to zero instead of subtracting interval, so at most one icon
			// appears per frame and leftover time is dropped.
			elapsed = 0f;
			ShowNext();
		}
	}

	void ShowNext()
	{
		icons[shownCount].gameObject.SetActive(true);
		shownCount++;
		if (isAllShown)
		{
			tapLabelObject.SetActive(true);
		}
	}

	void OnClick()
	{
		if (!isInitialized)
		{
			return;
		}
		if (!isAllShown && !isFirstExit)
		{
			while (!isAllShown)
			{
				ShowNext();
			}
			return;
		}
		// Clearing isInitialized stops Update and ignores further clicks until Initialize runs
		// again, so the callback fires once per run.
		isInitialized = false;
		if (exitCallback != null)
		{
			exitCallback();
		}
	}
}
