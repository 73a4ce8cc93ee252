using UnityEngine;

/// <summary>
/// 横に並んだ項目をページのように送るリスト (NGUI のスクロールビュー + UICenterOnChild)。
/// scrollView (クリップするパネル) が動き、contents の子が1項目ずつ itemSize 間隔で並ぶ。
/// target が中央の項目、max が項目数。
/// </summary>
public class RollListAdviser : MonoBehaviour
{
	/// <summary>スクロールするパネルのトランスフォーム</summary>
	public Transform scrollView;
	/// <summary>項目の親 (UICenterOnChild 付き)</summary>
	public Transform contents;
	/// <summary>項目の間隔</summary>
	public float itemSize = 100f;

	[System.NonSerialized] public UIScrollView scrollViewScript;
	[System.NonSerialized] public UIPanel panel;
	[System.NonSerialized] public UICenterOnChild centerOnChild;
	[System.NonSerialized] public SpringPanel springPanel;

	/// <summary>項目数</summary>
	[System.NonSerialized] public int max;
	/// <summary>中央の項目</summary>
	[System.NonSerialized] public int target;
	/// <summary>Initialize 済みか</summary>
	protected bool initFlag;

	/// <summary>For quick access to EXTERNAL DATA.</summary>
	public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

	public virtual void Awake()
	{
		scrollViewScript = scrollView.GetComponent<UIScrollView>();
		panel = scrollView.GetComponent<UIPanel>();
		centerOnChild = contents.GetComponent<UICenterOnChild>();
		// 項目の親の中央寄せを、スクロールビューに知らせる
		scrollViewScript.centerOnChild = centerOnChild;
	}

	public virtual void Start()
	{
		// 中央寄せの動きはこの SpringPanel で行う (止まっている間は無効)
		springPanel = scrollView.GetComponent<SpringPanel>();
		if (springPanel == null)
		{
			springPanel = scrollView.gameObject.AddComponent<SpringPanel>();
			springPanel.target = scrollView.localPosition;
			springPanel.enabled = false;
		}
	}

	/// <summary>
	/// 項目数を数え直し、_setIndex 番目の項目を中央に寄せる
	/// </summary>
	public virtual void Initialize(int _setIndex = 0)
	{
		max = contents.childCount;
		SetCenterChild(_setIndex);
		initFlag = true;
	}

	/// <summary>
	/// _setIndex 番目の項目を中央に寄せる (範囲外は端の項目)
	/// </summary>
	public virtual void SetCenterChild(int _setIndex = 0)
	{
		if (contents.childCount < 1)
		{
			return;
		}
		target = Mathf.Clamp(_setIndex, 0, contents.childCount - 1);
		centerOnChild.CenterOn(contents.GetChild(target));
		springPanel = scrollView.GetComponent<SpringPanel>();
	}

	/// <summary>
	/// 動いている中央寄せを今の位置で止める
	/// </summary>
	public void StopScroll()
	{
		if (springPanel != null)
		{
			springPanel.enabled = false;
		}
	}
}
