/*
 * Drives the two expandable description panels of a unit's detail view, one for the normal skill
 * and one for the hidden skill. Each panel's Initialize fills its labels, resets it to Default
 * size, and enables clicking only when the label helper reports a shortened text. A click on
 * either panel flips it between Default and Expand and sets the other panel to the mirrored state,
 * so one expands while the other shortens. Each frame, Update steps every panel whose
 * isAreaTransform flag is set toward its target height (and, for the hidden skill, its target
 * position) until it lands exactly, then clears the flag.
 */
using UnityEngine;

/// <summary>
/// 説明文の省略・省略されてた所を表示するスキルの処理
/// スキル説明文左横の操作部分の制御
/// </summary>
public class UnitDetailSkillInfoEx : MonoBehaviour {
	public enum TransformType
	{
		Shorten,
		Default,
		Expand,
		MAX
	}

	/// <summary>
	/// Frame heights below this value use a tiled sprite instead of a sliced one; see
	/// SpriteTypeChange.
	/// </summary>
	private static readonly int	SPRITE_TYPE_CHANGE_SIZE					= 20;
	
	/// <summary>
	/// SetState indexes this array: 0 for Shorten and Default, 1 for Expand.
	/// </summary>
	private static readonly string[]	STATE_SPRITE_PATH					= new string[]{"common_accordion_btn_open", "common_accordion_btn_close"};
	
	/// <summary>
	/// Holds the shared state and behavior of one description panel; subclasses supply the size
	/// targets and the animation through Update, TransformArea and InitializeAreaTransform.
	/// </summary>
	[System.Serializable]
	public class SkillDetailBase
	{
		public GameObject		obj;
		public UISprite			frame;
		public UILabel			skillName;
		public UILabel			skillInfo;
		public UILabel			useChakura;
		public GameObject		header;
		public UIPanel			panel;
		public UISprite			transformStateSprite;					//説明文が省略されている・省略「されてた所」を表示とかを示すフレーム左のスプライト
		public BoxCollider		boxCollider;							//説明文が省略されている・省略「されてた所」を表示してる時にクリックで開閉できるように
		
		/// <summary>
		/// Set by either ChangeTransformType method and cleared when a subclass's animation reaches
		/// its target; Update does nothing while it is false.
		/// </summary>
		[System.NonSerialized]
		public bool             isAreaTransform;						//スキルの大きさが変わるか
		/// <summary>
		/// Added to the frame height in SetRectPanel to give the clip region a margin.
		/// </summary>
		[Range(-20f, 20f)]
		public	float			adjustPanelSize				= 10.0f;	//パネルサイズの微調整
		
		/// <summary>
		/// Also serves as the index into the subclasses' targetFrameHeight and targetPos arrays, so
		/// those arrays need an entry for each state used.
		/// </summary>
		[System.NonSerialized]
		public TransformType	transType					= TransformType.Default;
		
		/// <summary>
		/// allowFontSizeRange is passed straight to the label helper; the subclasses use the
		/// default of -1.
		/// </summary>
		public void Initialize(ExternalData ed, int allowFontSizeRange = -1)
		{
			isAreaTransform						= false;
			// Snaps the panel back to Default size before the label is measured, undoing any
			// earlier expansion.
			InitializeAreaTransform();
			
			// A true result turns on the click collider and the open/close sign; otherwise both
			// stay off and the panel cannot be toggled.
			if (TS.Utility.ChangeExpandLabel(skillInfo, allowFontSizeRange) == true)	//説明文が省略されているかどうか
			{
				//説明文が省略されている時クリックできるようにして、開閉サイン表示
				boxCollider.enabled				= true;
				transformStateSprite.gameObject.SetActive(true);
			}
			else
			{
				//説明文が省略されていないとき
				boxCollider.enabled				= false;
				transformStateSprite.gameObject.SetActive(false);
			}
		}
		
		public virtual void Update(float animSpeed)
		{
		}
		
		public virtual void InitializeAreaTransform()
		{
		}
		
		/// <summary>
		/// Example: a frame 15 high is below 20 and becomes Tiled; a frame 20 high stays Sliced.
		/// </summary>
		protected void SpriteTypeChange()
		{
			//背景画像の大きさがScliecedの大きさより小さくならないように
			if (frame.localSize.y < SPRITE_TYPE_CHANGE_SIZE)
			{
				frame.type						= UIBasicSprite.Type.Tiled;
			}
			else
			{
				frame.type						= UIBasicSprite.Type.Sliced;
			}
		}
	
		/// <summary>
		/// クリックが入った時のスキル説明文とスキル面積の制御
		/// 間接的にアニメーションする
		/// </summary>
		public void ChangeTransformTypeWithClick()
		{
			// Shorten and Default both open to Expand, and Expand closes to Default, never to
			// Shorten. MAX leaves the state unchanged.
			switch(transType)
			{
				case TransformType.Shorten:
				case TransformType.Default:
					transType				= TransformType.Expand;
					break;

				case TransformType.Expand:
					transType				= TransformType.Default;
					break;
			}
			// The frame is shown for any non-Default target; for Default it stays visible until
			// the animation ends, which hides it.
			if (transType != TransformType.Default)
			{
				frame.alpha					= 1.0f;
			}
			isAreaTransform					= true;
		}

		/// <summary>
		/// 2つのスキル共に変えたい時のスキル説明文とスキル面積の制御
		/// 間接操作
		/// </summary>
		public void ChangeTransformTypeWithoutClick(TransformType anotherTransType)
		{
			// Mirrors the other panel: its Shorten makes this one Expand, its Expand makes this
			// one Shorten, and Default matches Default.
			switch (anotherTransType)
			{
				case TransformType.Shorten:
					transType				= TransformType.Expand;
					break;

				case TransformType.Default:
					transType				= TransformType.Default;
					break;

				case TransformType.Expand:
					transType				= TransformType.Shorten;
					break;
			}
			if (transType != TransformType.Default)
			{
				frame.alpha					= 1.0f;
			}
			isAreaTransform					= true;
		}
		
		/// <summary>
		/// 説明文が省略されてる・省略されてた所が表示されてる時のを表すのに画像を変える
		/// </summary>
		public void SetState()
		{
			// Checks the sprite component's enabled flag, not whether its GameObject is active.
			if (transformStateSprite.enabled == false)	return;

			int index							= 0;
			switch (transType)
			{
				case TransformType.Shorten:
				case TransformType.Default:
					index						= 0;
					break;

				case TransformType.Expand:
					index						= 1;
					break;
			}
			transformStateSprite.spriteName		= UnitDetailSkillInfoEx.STATE_SPRITE_PATH[index];
		}
		
		public void SetActive(bool _active)
		{
			obj.SetActive(_active);
		}
		
		/// <summary>
		/// Scroll表示範囲の為にパネルサイズを調整
		/// </summary>
		public void SetRectPanel()
		{
			// A zero height counts as 1 so the clip region never collapses. Example: frame height
			// 100 and adjustPanelSize 10 give a height of 110 and a y of the frame's y minus 55.
			float changeHeight				= (frame.localSize.y != 0f ? frame.localSize.y : 1f) + adjustPanelSize;
			panel.SetRect(panel.baseClipRegion.x
			              , frame.transform.localPosition.y - frame.localSize.y * 0.5f - adjustPanelSize * 0.5f
						  , panel.baseClipRegion.z
						  , changeHeight);
		}
	}
	
	/// <summary>
	/// Skill用
	/// </summary>
	[System.Serializable]
	public class SkillDetail : SkillDetailBase
	{
		/// <summary>
		/// Indexed by TransformType: 0 Shorten, 1 Default, 2 Expand.
		/// </summary>
		public int[]					targetFrameHeight			= new int[3];		//操作サイン・説明文の状態別大きさmin・default・max
		/// <summary>
		/// Only index 0 (set at initialization) and index 1 (used by SetInfoInNoSSkill) are read.
		/// </summary>
		public float[]					targetPos					= new float[2];		//操作サインがクリックされた時の操作部分の位置min・max
		
		
		public void Initialize(Unit _unit, ExternalData ed)
		{
			Skill skill						= ed.GetSkill(_unit.skillId);
			
			skillName.text					= ed.GetLanguageData(skill.langNameID);
			skillInfo.text					= ed.GetSkillInfoText(_unit.skillId);
			useChakura.text					= _unit.chakuraMax.ToString();
			
			Initialize(ed);
		}
		public override void Update(float animSpeed)
		{
			if (isAreaTransform == false)	return;
			// Always animates toward the panel's own transType.
			TransformArea(true, transType, animSpeed);
		}

		/// <summary>
		/// 説明文クリックが入った時のスキル説明文とスキル面積の制御
		/// </summary>
		public void TransformArea(bool _isAnimation, TransformType _transType, float animSpeed = 0f)
		{
			if (_isAnimation)
			{
				//説明文の大きさを変えるアニメーション用
				int	y						= targetFrameHeight[(int)_transType];
				// Each step covers animSpeed of the remaining gap, truncated toward zero but at
				// least 1, so the height never overshoots and lands exactly. Example: a gap of 100
				// at speed 0.4 moves 40; a gap of 2 gives 0.8, which becomes 1.
				int size					= UnitDetailSkillInfoEx.CheckMinValue((y - frame.localSize.y) * animSpeed);
				
				frame.SetDimensions((int)frame.localSize.x, (int)(frame.localSize.y + size));
				SetRectPanel();
				
				// True only when the height equals the target exactly, which the step rule
				// guarantees.
				if (frame.localSize.y <= y &&
					frame.localSize.y >= y)
				{
					if (transType == TransformType.Default)
					{
						// A panel that has closed back to Default hides its frame.
						frame.alpha			= 0.0f;	
					}
					// Re-applies the final size without animation, which also recalculates the
					// panel rect.
					TransformArea(false, transType);
					isAreaTransform			= false;
				}
			}
			else
			{
				//説明ADV等を開く・フリック時の大きさの変化用
				int	y						= targetFrameHeight[(int)_transType];
				// Jumps straight to the target height.
				frame.SetDimensions((int)frame.localSize.x, y);
				SetRectPanel();
			}
			SpriteTypeChange();
		}
	
		public override void InitializeAreaTransform()
		{
			transType								= TransformType.Default;
			// Places the panel at targetPos[0] before sizing it.
			obj.transform.localPosition				= new Vector2(obj.transform.localPosition.x, targetPos[0]);
			frame.alpha								= 1.0f;
			
			SetState();
			TransformArea(false, transType);
		}
	}
	
	/// <summary>
	/// 隠しスキル用
	/// </summary>
	[System.Serializable]
	public class SSkillDetail : SkillDetailBase
	{
		/// <summary>
		/// Moved to the frame's lower edge each time the size changes.
		/// </summary>
		public	UILabel				skillNotes;					//隠しスキル説明文左横の進化条件
		public	UISprite			decoration;					//古文書アイコン枠
		/// <summary>
		/// Widgets recolored by GrayOut; the frame, the description, decoration and skillNotes are
		/// recognized by reference and get their own colors.
		/// </summary>
		[SerializeField]
		private	UIWidget[]			grayOut						= null;
		
		public int[]				targetFrameHeight			= new int[3];		//操作サイン・説明文の状態別大きさmin・default・max
		/// <summary>
		/// Indexed by TransformType, so Shorten, Default and Expand each have their own position.
		/// </summary>
		public float[]				targetPos					= new float[3];		//操作サインがクリックされた時の操作部分の位置min・default・max
		
		
		/// <summary>
		/// Holds the unit given to Initialize; SetInfoInNoSSkill sets it to null.
		/// </summary>
		[System.NonSerialized]
		public Unit					evoUnit						= new Unit();
		
		
		public void Initialize(Unit _unit, ExternalData ed)
		{
			Skill skill						= ed.GetSkill(_unit.sSkillId);
			
			skillName.text					= ed.GetLanguageData(skill.langNameID);
			skillInfo.text					= ed.GetSkillInfoText(_unit.sSkillId);
			// The hidden skill shows twice the unit's chakuraMax.
			useChakura.text					= (_unit.chakuraMax * 2).ToString();
			// Formats the unit's rare value into a language entry.
			skillNotes.text					= string.Format(ed.GetLanguageData("system_679"), _unit.rare);
			evoUnit							= _unit;
			
			Initialize(ed);
		}
		public override void Update (float animSpeed)
		{
			if (isAreaTransform == false)	return;
			TransformArea(true, animSpeed);
		}
		public override void InitializeAreaTransform()
		{
			// Unlike the normal skill, this panel's position comes from targetPos for Default
			// inside TransformArea.
			transType								= TransformType.Default;
			frame.alpha								= 1.0f;
			
			SetState();
			TransformArea(false);
		}
		
		/// <summary>
		/// 説明文クリックが入った時のスキル説明文とスキル面積の制御
		/// </summary>
		public void TransformArea(bool _isAnimation, float animSpeed = 0f)
		{
			if (_isAnimation)
			{
				//説明文の大きさを変える為のアニメーション用

				//位置の調整
				float y						= targetPos[(int)transType];
				
				//説明文の大きさの増減
				float defY						= targetFrameHeight[(int)transType];
				// Uses the same step rule as the normal skill's height: a share of the gap,
				// truncated toward zero but at least 1.
				int size						= UnitDetailSkillInfoEx.CheckMinValue((defY - frame.localSize.y) * animSpeed);
			
				// The position step is also kept to at least one unit; a step that would pass
				// targetPos lands on it.
				float moveY						= UnitDetailSkillInfoEx.CheckMinValue((targetPos[(int)transType] - obj.transform.localPosition.y) * animSpeed);
				
				float nextY						= obj.transform.localPosition.y + moveY;
				if (Mathf.Abs(moveY) >= Mathf.Abs(y - obj.transform.localPosition.y))
				{
					nextY						= y;
				}
				obj.transform.localPosition			= new Vector3(obj.transform.localPosition.x, nextY, obj.transform.localPosition.z);
				frame.SetDimensions((int)frame.localSize.x, (int)(frame.localSize.y + size));
				SetRectPanel();
				
				//進化条件
				skillNotes.transform.localPosition		= new Vector2(skillNotes.transform.localPosition.x, frame.transform.localPosition.y - frame.localSize.y * 0.5f);
				
				// Completion is judged by position alone; the height may still be short of its
				// target, so the non-animated call below sets it exactly.
				if (obj.transform.localPosition.y <= y &&
					obj.transform.localPosition.y >= y)
				{
					if (transType == TransformType.Default)
					{
						frame.alpha			= 0.0f;	
					}
					TransformArea(false);
					isAreaTransform			= false;
				}
			}
			else
			{
				//位置と説明文の大きさ
				obj.transform.localPosition				= new Vector2(obj.transform.localPosition.x, targetPos[(int)transType]);
				frame.SetDimensions((int)frame.localSize.x, targetFrameHeight[(int)transType]);
				SetRectPanel();
				
				//進化条件
				skillNotes.transform.localPosition		= new Vector2(skillNotes.transform.localPosition.x, frame.transform.localPosition.y - frame.localSize.y * 0.5f);
			}
			SpriteTypeChange();
		}
		
		/// <summary>
		/// 古文書アイコンと隣の部分をグレーに
		/// </summary>
		public void GrayOut(bool isGray)
		{
			if (grayOut == null)	return;
			
			int length					= grayOut.Length;
			for (int i = 0; i < length; i++)
			{
				// skillNotes is shown only while gray; because it is set inside the loop, an empty
				// array leaves it as it was.
				skillNotes.enabled	= isGray;
				//枠
				if (grayOut[i] == frame)
				{
					// Each recognized widget has its own normal and gray color; skillNotes is left
					// alone, and any other widget switches between white and mid gray.
					grayOut[i].color		= isGray == false ? new Color(1, 1, 1, 1) : new Color(0.21960784f, 0.1882353f, 0.15686275f, 1);
				}
				//説明文
				else if (grayOut[i] == skillInfo)
				{
					grayOut[i].color		= isGray == false ? new Color(0, 0, 0, 1) : new Color(0.5f, 0.5f, 0.5f, 1);
				}
				//古文書アイコンの枠
				else if (grayOut[i] == decoration)
				{
					grayOut[i].color		= isGray == false ? new Color(0.7019608f, 0.03529412f, 0.019607844f, 1) : new Color(0.40392157f, 0.03529412f, 0.019607844f, 1);
				}
				//進化条件
				else if (grayOut[i] == skillNotes)
				{
					//何も代入してない
				}
				else
				{
					grayOut[i].color		= isGray == false ? new Color(1, 1, 1, 1) : new Color(0.5f, 0.5f, 0.5f, 1);
				}
			}
		}
	}
	
	/// <summary>
	/// Both panels must be assigned, because Update, the click handlers and SetState use both.
	/// </summary>
	public SkillDetail						skillDetail;
	public SSkillDetail						sSkillDetail;
	
	/// <summary>
	/// The share of the remaining gap covered per frame by the panel animations. At 0 the animation
	/// never moves, because the step works out to 0.
	/// </summary>
	[Range(0, 1f)]
	public float							AnimSpeed						= 0.4f;
	
	public ExternalData ed
	{
		get { return SingleObject<ExternalData>.instance; }
	}
	
	/// <summary>
	/// Fills only the panel chosen by _isSSkill; the other keeps its previous contents.
	/// </summary>
	public void Initialize(Unit _unit, bool _isSSkill)
	{
		if (_isSSkill)
		{
			sSkillDetail.Initialize(_unit, ed);
		}
		else
		{
			skillDetail.Initialize(_unit, ed);
		}
	}
	/// <summary>
	/// Steps both panels each frame; each returns at once unless an animation is pending.
	/// </summary>
	private void Update()
	{
		skillDetail.Update(AnimSpeed);
		sSkillDetail.Update(AnimSpeed);
	}

	/// <summary>
	/// 説明文クリックが入った時のスキル説明文とスキル面積の制御
	/// Event OnClick
	/// </summary>
	public void OnClickSkillDetail()
	{
		// Plays the tab sound, toggles the normal skill panel, mirrors the hidden one, then
		// refreshes both state sprites.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume, false);
		
		//スキル説明文の大きさを操作
		skillDetail.ChangeTransformTypeWithClick();
		//もう1つの説明文もそれに合わせて変える
		sSkillDetail.ChangeTransformTypeWithoutClick(skillDetail.transType);
	
		//状態を表す画像変更
		SetState();
	}

	/// <summary>
	/// 説明文クリックが入った時のスキル説明文とスキル面積の制御
	/// Event OnClick
	/// </summary>
	public void OnClickSSKillDetail()
	{
		// Works like OnClickSkillDetail with the roles swapped: the hidden skill panel toggles and
		// the normal one mirrors it.
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_TAB_CHOICE, SingleObject<ExternalData>.instance.getSEVolume, false);
		
		//隠しスキル説明文の大きさを操作
		sSkillDetail.ChangeTransformTypeWithClick();
		//もう1つの説明文もそれに合わせて変える
		skillDetail.ChangeTransformTypeWithoutClick(sSkillDetail.transType);
	
		//状態を表す画像変更
		SetState();
	}
	
	/// <summary>
	/// 説明文が省略されてる・省略されてた所が表示されてる時のを表すのに画像を変える
	/// </summary>
	public void SetState()
	{
		skillDetail.SetState();
		sSkillDetail.SetState();
	}
	
	/// <summary>
	/// For units without a hidden skill, the normal panel is fixed at targetPos[1] and Expand
	/// height, and both panels lose their click collider.
	/// </summary>
	public void SetInfoInNoSSkill()
	{
		skillDetail.transformStateSprite.gameObject.SetActive(false);
		skillDetail.obj.transform.localPosition		= new Vector2(skillDetail.obj.transform.localPosition.x, skillDetail.targetPos[1]);
		skillDetail.boxCollider.enabled				= false;
		sSkillDetail.boxCollider.enabled			= false;
		// Changes only the size; transType stays as it was.
		skillDetail.TransformArea(false, TransformType.Expand);
		sSkillDetail.evoUnit						= null;
	}
	
	
	/// <summary>
	/// 1以下の時、プラス1は常に大きくして1からなのでマイナスかで判断
	/// </summary>
	public static int CheckMinValue(float _value)
	{
		// Example: 40.7 gives 40, -0.3 gives -1, 0.5 gives 1, and 0 gives 0.
		if (_value == 0)	return 0;
		
		if (_value >= 1.0f || _value <= -1.0f)
		{
			return (int)_value;
		}
		return _value < 0.0f ? -1 : 1;
	}
}
