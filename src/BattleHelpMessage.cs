/*
 * Shows a battle help banner that opens by scaling up from a flat line, stays, and closes again.
 * Update steps the phase through In, Loop, End and Exit on a timer, and only Loop can wait
 * indefinitely, when loop is set. ViewMessage takes a battle or a tutorial message and FreeWord
 * takes any text. A tutorial message blocks battle messages until it is closed with None.
 */
using UnityEngine;
using GameBattle;
//******************************************
// バトルヘルプメッセージ
//******************************************

public class BattleHelpMessage : MonoBehaviour
{
	public enum MessageType
	{
		None,
		Bind,
		SkillLack,
		SkillBind,
		ChangeBind,
		SingleTarget,
		MultiPlayer,
		ConnectWait,
		NextTap,
		ExCounter,

		// Other names the battle processes use for the same messages.
		Info = SingleTarget,		// 単体対象の技の案内
		Touch = None,				// 自分が操作する番（案内無し）
		Message = MultiPlayer,		// 他のプレイヤーが操作中
		FriendTime = MultiPlayer,	// 対戦相手が操作中
	}

	private enum HelpPhase
	{
		In,
		Loop,
		End,
		Exit,
	}

	private const float cHelpViewInTime = 0.3f;
	private const float cHelpViewLoopTime = 1.5f;
	private const float cHelpViewEndTime = 0.3f;
	/// <summary>
	/// Reciprocals turn the remaining time into a 1-to-0 fraction; for example 0.15 s left of the
	/// 0.3 s phase gives 0.5.
	/// </summary>
	private const float cHelpViewInTimeInv = 1f/cHelpViewInTime;
	private const float cHelpViewEndTimeInv = 1f/cHelpViewEndTime;

	[SerializeField]
	private UISprite ui;
	[SerializeField]
	private UILabel text;

	private HelpPhase phase = HelpPhase.Exit;
	private MessageType type;
	/// <summary>
	/// Current tutorial message; while it is not None, the MessageType overload returns at once.
	/// </summary>
	private BattleTutorialContents.HelpMessageType tType;
	private float viewTime;
	private float lerpT;
	/// <summary>
	/// When true the Loop phase never ends on its own, and the banner stays until a None message
	/// starts End.
	/// </summary>
	private bool loop;

	private GameObject _cachedGameObject;
	public GameObject cachedGameObject {
		get { if (!_cachedGameObject) { _cachedGameObject = gameObject; } return _cachedGameObject; }
	}

	private Transform _cachedTransform;
	public Transform cachedTransform {
		get { if (!_cachedTransform) { _cachedTransform = transform; } return _cachedTransform; }
	}

	/// <summary>
	/// ヘルプメッセージを表示中かどうか
	/// </summary>
	/// <value><c>true</c> if this instance is open; otherwise, <c>false</c>.</value>
	public bool isOpen
	{
		get
		{
			return phase != HelpPhase.Exit;
		}
	}

	/// <summary>
	/// ヘルプメッセージが表示されていないかどうか
	/// </summary>
	/// <value><c>true</c> if this instance is close; otherwise, <c>false</c>.</value>
	public bool isClose
	{
		get
		{
			return phase == HelpPhase.Exit;
		}
	}

	/// <summary>
	/// 現在のヘルプメッセージの種類
	/// </summary>
	/// <value>The type of the message.</value>
	public MessageType messageType
	{
		get
		{
			return type;
		}
	}
	
	/// <summary>
	/// 表示中でなければ、Typeを無しに変更
	/// </summary>
	public void CloseTypeReset()
	{
		if (isClose)
		{
			type = MessageType.None;
		}
	}

	private void Start()
	{
		cachedGameObject.SetActive(false);
	}

	private void Update()
	{
		// The timer is clamped at 0, so a phase ends on the first frame its time runs out.
		viewTime = Mathf.Max(0, viewTime - Time.deltaTime);
		switch (phase)
		{
		case HelpPhase.In:
			if (0 < viewTime)
			{
				// Opening: lerpT is 1 minus the eased remaining fraction, and is set to exactly 1
				// when Loop starts with its 1.5 s timer.
				lerpT = 1-GameUtility.EaseInQuart(viewTime*cHelpViewInTimeInv);
			}
			else
			{
				lerpT = 1;
				phase = HelpPhase.Loop;
				viewTime = cHelpViewLoopTime;
			}
			break;
		case HelpPhase.Loop:
			if (viewTime <= 0 && !loop)
			{
				lerpT = 1;
				phase = HelpPhase.End;
				viewTime = cHelpViewEndTime;
			}
			break;
		case HelpPhase.End:
			if (0 < viewTime)
			{
				// Closing uses the eased remaining fraction directly; at 0 the object is hidden
				// and Exit returns before the scale line.
				lerpT = GameUtility.EaseInQuart(viewTime*cHelpViewEndTimeInv);
			}
			else
			{
				cachedGameObject.SetActive(false);
				phase = HelpPhase.Exit;
				return;
			}
			break;
		case HelpPhase.Exit:
			return;
		}
		// Vector3.right has zero y and z, so lerpT 0 is a flat line and 1 is full size.
		cachedTransform.localScale = Vector3.Lerp(Vector3.right, Vector3.one, lerpT);
	}

	public void ViewMessage(MessageType type)
	{
		if (tType != BattleTutorialContents.HelpMessageType.None)
		{
			return;
		}
		// Asking again for the message already shown does not restart the animation.
		if (this.type == type && type != MessageType.None && phase != HelpPhase.Exit)
		{
			return;
		}
		// None only starts closing from In or Loop; during End or Exit it changes nothing, and
		// type keeps its value until CloseTypeReset runs after Exit.
		if (type == MessageType.None)
		{
			switch (phase)
			{
			case HelpPhase.In:
			case HelpPhase.Loop:
				lerpT = 1;
				phase = HelpPhase.End;
				viewTime = cHelpViewEndTime;
				this.type = type;
				break;
			}
			return;
		}

		phase = HelpPhase.In;
		viewTime = cHelpViewInTime;
		lerpT = 0;
		this.type = type;

		switch (type)
		{
		case MessageType.None:
			break;
		case MessageType.Bind:
			text.text = GameUtility.HelpBind;
			loop = false;
			break;
		case MessageType.SkillBind:
			text.text = GameUtility.HelpSkillBind;
			loop = false;
			break;
		case MessageType.SkillLack:
			text.text = GameUtility.HelpSkillLack;
			loop = false;
			break;
		case MessageType.ChangeBind:
			text.text = GameUtility.HelpChangeBind;
			loop = false;
			break;
		case MessageType.SingleTarget:
			text.text = GameUtility.HelpSingleTarget;
			loop = true;
			break;
		case MessageType.MultiPlayer:
			text.text = GameUtility.HelpMultiPlayer;
			loop = true;
			break;
		case MessageType.ConnectWait:
			text.text = GameUtility.HelpConnectWait;
			loop = true;
			break;
		case MessageType.NextTap:
			text.text = GameUtility.HelpNextTap;
			loop = true;
			break;
		case MessageType.ExCounter:
			text.text = GameUtility.HelpExCounter;
			loop = true;
			break;
		}
		// The object is activated and flattened right away, so the first In frame starts from zero
		// height.
		cachedGameObject.SetActive(true);
		cachedTransform.localScale = Vector3.right;
	}

	public void ViewMessage(BattleTutorialContents.HelpMessageType type)
	{
		// As in the other overload, None closes only from In or Loop; otherwise tType keeps its
		// old value and battle messages stay blocked.
		if (type == BattleTutorialContents.HelpMessageType.None)
		{
			switch (phase)
			{
			case HelpPhase.In:
			case HelpPhase.Loop:
				lerpT = 1;
				phase = HelpPhase.End;
				viewTime = cHelpViewEndTime;
				tType = type;
				break;
			}
			return;
		}
		
		phase = HelpPhase.In;
		viewTime = cHelpViewInTime;
		lerpT = 0;
		tType = type;
		
		switch (tType)
		{
		case BattleTutorialContents.HelpMessageType.None:
			break;
		// Every tutorial message loops, so each stays until closed.
		case BattleTutorialContents.HelpMessageType._1_0:
			text.text = global::BattleTutorialContents.HelpTutorial1_0;
			loop = true;
			break;
		case BattleTutorialContents.HelpMessageType._1_1:
			text.text = BattleTutorialContents.HelpTutorial1_1;
			loop = true;
			break;
		case BattleTutorialContents.HelpMessageType._1_2:
			text.text = BattleTutorialContents.HelpTutorial1_2;
			loop = true;
			break;
		case BattleTutorialContents.HelpMessageType._1_3:
			text.text = BattleTutorialContents.HelpTutorial1_3;
			loop = true;
			break;
		case BattleTutorialContents.HelpMessageType._1_4:
			text.text = BattleTutorialContents.HelpTutorial1_4;
			loop = true;
			break;
		case BattleTutorialContents.HelpMessageType._1_5:
			text.text = BattleTutorialContents.HelpTutorial1_5;
			loop = true;
			break;
		case BattleTutorialContents.HelpMessageType._2_0:
			text.text = BattleTutorialContents.HelpTutorial2_0;
			loop = true;
			break;
		case BattleTutorialContents.HelpMessageType._2_1:
			text.text = BattleTutorialContents.HelpTutorial2_1;
			loop = true;
			break;
		case BattleTutorialContents.HelpMessageType._2_2:
			text.text = BattleTutorialContents.HelpTutorial2_2;
			loop = true;
			break;
		case BattleTutorialContents.HelpMessageType._2_3:
			text.text = BattleTutorialContents.HelpTutorial2_3;
			loop = true;
			break;
		}
		cachedGameObject.SetActive(true);
		cachedTransform.localScale = Vector3.right;
	}
	
	public void FreeWord(string text, bool loop)
	{
		phase = HelpPhase.In;
		viewTime = cHelpViewInTime;
		lerpT = 0;
		// Clears the tutorial message so battle messages are accepted again, but type is left
		// unchanged.
		tType = global::BattleTutorialContents.HelpMessageType.None;
		
		this.text.text = text;
		this.loop = loop;
		cachedGameObject.SetActive(true);
		cachedTransform.localScale = Vector3.right;
	}
}
