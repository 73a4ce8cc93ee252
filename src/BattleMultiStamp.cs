/*
 * Spawns the multi-stamp controller for a battle and enforces a 1.5-second cool-down between
 * stamps. Initialize gives the controller a callback that runs when a stamp is used. That callback
 * raises the shared flag and switches off the target colliders. Each Update then adds elapsed
 * time, and once the wait reaches the interval it clears the flag and turns the colliders back on.
 * The flag is static, so every instance reads and writes the same value.
 */
using UnityEngine;

/// <summary>
/// バトル時のマルチスタンプ処理
/// </summary>
public class BattleMultiStamp : MonoBehaviour {

	public GameObject MultiStampControllerPrefab;
	MultiStampController multiStampController;

	const float multiStampInterval = 1.5f;				// スタンプの挿せる間隔
	public static bool isUsedmultiStamp = false;		// スタンプを使用したか
	float multiStampIntervalWait = 0;					// スタンプの挿せる間隔用・カウント

	/// <summary>
	/// マルチスタンプ生成と初期処理
	/// </summary>
	public void Initialize()
	{
		// The null guard means repeated Initialize calls create the controller only once.
		if( multiStampController == null )
		{
			multiStampController = ResourceManager.CreateObject<MultiStampController>(MultiStampControllerPrefab,transform);
			multiStampController.Initialize(SingleObject<ExternalData>.instance.GetMultiStampDataList(SingleObject<ExternalData>.instance.getPlayerRank),() => SetMultiStampInterval());
		}

	}

	public void Update()
	{
		UpdateMultiStampInterval();
	}

	// 1.5秒後にスタンプの有効化.
	public void UpdateMultiStampInterval()
	{
		if( isUsedmultiStamp )
		{
			if (multiStampInterval > multiStampIntervalWait)
			{
				multiStampIntervalWait += Time.deltaTime;
			}
			else
			{
				// This branch runs on the first frame whose count is already at or past 1.5, so
				// the pause lasts the interval plus up to one frame.
				multiStampIntervalWait = 0;
				isUsedmultiStamp = false;
				multiStampController.SetTargetActiveCollider(true);
			}
		}

	}

	// スタンプの挿せる間隔用
	public void SetMultiStampInterval()
	{
		isUsedmultiStamp = true;
		multiStampController.SetTargetActiveCollider(false);
	}

	/// <summary>
	/// スタンプの表示制御用
	/// </summary>
	/// <param name="_active">有効ならtrue</param>
	public void SetActive(bool _active)
	{
		if( multiStampController != null )
			multiStampController.SetTargetActive(_active);

	}

	/// <summary>
	/// スタンプ内のコライダーの表示制御用
	/// </summary>
	/// <param name="_active">有効ならtrue</param>
	public void SetActiveCollider(bool _active)
	{
		if( multiStampController != null )
			multiStampController.SetTargetActiveCollider(_active);
	}

}
