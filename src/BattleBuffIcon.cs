/*
 * Drives a battle status icon: an icon sprite, a counter label, and a row of rank sprites whose
 * count and up or down art follow a signed rank. `count` toggles `active`, which shows or hides
 * all parts together, while `rank` picks how many rank sprites show and which art they use. `Init`
 * must run first, because the loops run over `optionLen`, which stays 0 until then.
 */
using UnityEngine;

public class BattleBuffIcon : MonoBehaviour
{
	private const string UPPER_NAME = "battle_arrow_up_status_{0:D2}";
	private const string LOWER_NAME = "battle_arrow_down_status_{0:D2}";

	[SerializeField]
	private UISprite icon;

	[SerializeField]
	private UILabel counter;

	[SerializeField]
	private UISprite[] options = new UISprite[0];
	private int optionLen, optionRank;
	private bool isUpper = true;

	/// <summary>
	/// Shows only the first |rank| rank sprites, and only while active. Returns early when the
	/// state is unchanged.
	/// </summary>
	public bool active {
		get { return enabled; }
		set {
			if (enabled == value) return;

			enabled = value;
			icon.enabled = value;
			counter.enabled = value;

			int rank = Mathf.Abs(optionRank);

			for (int i=optionLen-1; 0 <= i; --i) {
				options[i].enabled = (i < rank) && value;
			}
		}
	}

	/// <summary>
	/// A positive rank picks the up art and zero or less picks the down art. For example, rank -2
	/// on an active icon shows sprites 0 and 1, named with index 01 and 02 in the down format.
	/// </summary>
	public int rank {
		get { return optionRank; }
		set {
			if (optionRank == value) return;

			optionRank = value;

			bool act = enabled;
			int  abs = Mathf.Abs(optionRank);

			isUpper = 0 < optionRank;

			for (int i=optionLen-1; 0 <= i; --i) {
				options[i].enabled = (i < abs) && act;
				options[i].spriteName = string.Format(isUpper ? UPPER_NAME : LOWER_NAME, i + 1);
			}
		}
	}

	/// <summary>
	/// Any value of 0 or less hides the whole icon.
	/// </summary>
	public int count {
		set {
			if (!counter) return;

			counter.text = value.ToString();
			active = 0 < value;
		}
	}

	private Transform _cachedTransform = null;
	public Transform cachedTransform {
		get {
			if (_cachedTransform == null)
				_cachedTransform = transform;
			return _cachedTransform;
		}
	}
	
	private GameObject _cachedGameObject = null;
	public GameObject cachedGameObject {
		get {
			if (_cachedGameObject == null)
				_cachedGameObject = gameObject;
			return _cachedGameObject;
		}
	}

	public void Init()
	{
		counter.targetLanguage = GameManager.instance.cachedGameObject;
		// Rank starts at the sprite count, so setting that same rank later returns early without
		// renaming any sprite.
		optionLen = optionRank = options.Length;
	}

	public void BattleUpdate()
	{
	}
}
