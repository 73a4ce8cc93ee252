/*
 * Each button holds one SelectGashaData, built by whichever Initialize method matches its gasha
 * kind. That method also fills the count and cost labels and the free, bonus and limit markers.
 * Step-up setup runs the rare setup first and then rebuilds the data around the step-up record. On
 * a click the stored data goes to ed.selectGashaData, and the type chosen at setup decides which
 * confirm screen the parent page opens.
 */
using System.Linq;
using UnityEngine;

/// <summary>
/// ガチャ一覧の1項目にある回すボタン: 回す回数と消費する数を出し、押すとその内容を ExternalData.selectGashaData に
/// 入れてガチャの確認へ進む。レア封入・ステップアップ・フレンド・チケットの各ガチャで使う。
/// </summary>
public class GashaButton : LanguageUtil
{
	/// <summary>回す回数</summary>
	public UILabel countLabel;
	/// <summary>消費する数</summary>
	public UILabel consumeLabel;
	/// <summary>チケットの所持数</summary>
	public UILabel possessLabel;
	/// <summary>ステップアップの段階</summary>
	public UILabel stepLabel;
	/// <summary>回せる残り回数</summary>
	public UILabel limitLabel;
	/// <summary>回せる残り回数の表示の親</summary>
	public GameObject limitObject;
	/// <summary>初回無料の印</summary>
	public GameObject freeObject;
	/// <summary>ボーナスの印</summary>
	public GameObject bonusObject;

	/// <summary>ボタンが載っているガチャ一覧 (ドラッグ中の指離しは押したことにしない)</summary>
	[System.NonSerialized]
	public UIScrollView scroller;

	/// <summary>押したときに選ぶガチャ</summary>
	SelectGashaData selectData = new SelectGashaData();

	/// <summary>
	/// レア封入ガチャ
	/// </summary>
	public void InitializeRareGasha(uint _gashaId, uint _count, byte _bonusFlag, uint _bonusCount, byte _firstFreeFlag, uint _firstFreeCount, uint _consume, uint _gashaRareType)
	{
		// The inner SelectGashaData carries the type, id, count, cost and the player's jewel
		// count. The outer call pairs it with the rare gasha record for _gashaId.
		selectData = new SelectGashaData(ed.GetRareGashaData(_gashaId), new SelectGashaData((SelectGashaData.GashaType)_gashaRareType, _gashaId, _count, string.Empty, _consume, ed.getPlayerJewel));

		SetLabels(_count, _consume);
		freeObject.SetActive(_firstFreeFlag > 0 && _firstFreeCount > 0);
		bonusObject.SetActive(_bonusFlag > 0);
	}

	/// <summary>
	/// ステップアップガチャ: レア封入と同じに、今の段階 (所持のステップアップ回数 + 1 / 段階数) を出す
	/// </summary>
	public void InitializeStepupGasha(ushort _stepupId, uint _gashaId, uint _count, byte _bonusFlag, uint _bonusCount, byte _firstFreeFlag, uint _firstFreeCount, uint _consume, uint _gashaRareType, int _stepCount, Net.GashaUserStepupData _userStepupData)
	{
		InitializeRareGasha(_gashaId, _count, _bonusFlag, _bonusCount, _firstFreeFlag, _firstFreeCount, _consume, _gashaRareType);
		// This runs after the rare setup, so the labels and markers set there stay. selectData is
		// then rebuilt around the open step-up entry whose id matches _stepupId.
		selectData = new SelectGashaData(SingleObject<NetworkManager>.instance.GetOpenGashaStepUp().Find(data => data.gasha_stepup_id == _stepupId), selectData);
		selectData.gasha_stepup_id = _stepupId;

		int step = _userStepupData != null ? _userStepupData.stepup_count : 0;
		// The step shown is stepup_count mod the step total, plus one. With stepup_count 5 and 3
		// steps it shows "3/3", 6 wraps back to "1/3", and a missing user record shows "1/N".
		// Mathf.Max stops a step total of 0 from dividing by zero and gives "1/0".
		stepLabel.text = string.Format("{0}/{1}", step % Mathf.Max(1, _stepCount) + 1, _stepCount);
	}

	/// <summary>
	/// フレンドガチャ (フレンドポイントで回す)
	/// </summary>
	public void InitializeFriendGasha(uint _gashaId, uint _count, byte _bonusFlag, uint _bonusCount, int _consume)
	{
		// First throws if no friend gasha record has this id. The friend point balance goes where
		// the rare setup passes jewels.
		selectData = new SelectGashaData(SingleObject<NetworkManager>.instance.startUpData.m_gasha_friend.Values.First(data => data.gasha_friend_id == _gashaId), new SelectGashaData(SelectGashaData.GashaType.Friend, _gashaId, _count, string.Empty, (uint)_consume, ed.getFriendPoint));
		selectData.bonus_flag = _bonusFlag;
		selectData.bonus_count = _bonusCount;

		SetLabels(_count, (uint)_consume);
		freeObject.SetActive(false);
		bonusObject.SetActive(_bonusFlag > 0);
		LimitGashaCountDisable();
	}

	/// <summary>
	/// チケットガチャ: _isTen なら10回、そうでなければ1回。所持数を出す
	/// </summary>
	public void InitializeTicketGasha(uint _gashaTicketId, uint _ticketId, uint _consume, bool _isTen, uint _possess)
	{
		// Only two counts are possible here: 10 when _isTen is set, otherwise 1.
		uint count = _isTen ? 10u : 1u;
		selectData = new SelectGashaData(SingleObject<NetworkManager>.instance.startUpData.m_gasha_g_ticket.Values.First(data => data.gasha_g_ticket_id == _gashaTicketId), count, _consume, _possess, _ticketId, _possess, false);

		SetLabels(count, _consume);
		possessLabel.text = _possess.ToString();
		freeObject.SetActive(false);
		bonusObject.SetActive(false);
		LimitGashaCountDisable();
	}

	/// <summary>
	/// 回せる回数に上限があるガチャは上限を出す
	/// </summary>
	public void SetLimitGashaCount(Net.GashaRareData _data)
	{
		// A limit of 0 means no cap, so the marker is hidden and the label emptied.
		bool isLimit = _data.continuity_count_limit > 0;
		limitObject.SetActive(isLimit);
		limitLabel.text = isLimit ? _data.continuity_count_limit.ToString() : string.Empty;
	}

	/// <summary>回せる回数の上限を出さない</summary>
	public void LimitGashaCountDisable()
	{
		limitObject.SetActive(false);
	}

	void SetLabels(uint _count, uint _consume)
	{
		countLabel.text = _count.ToString();
		consumeLabel.text = _consume.ToString();
	}

	/// <summary>
	/// 押したガチャを選び、種類に応じた確認へ進む
	/// </summary>
	void OnClick()
	{
		if (scroller != null && scroller.isDragging)
		{
			return;
		}
		SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, ed.getSEVolume);
		// This is stored before the confirm screen opens, so that screen reads this button's
		// choice.
		ed.selectGashaData = selectData;

		GashaPageManager gpm = GetComponentInParent<GashaPageManager>();
		switch (selectData.gasha_type)
		{
			case SelectGashaData.GashaType.Friend:
				gpm.OpenFriendGashaConfirm();
				break;
			case SelectGashaData.GashaType.Ticket:
				gpm.OpenTicketGashaConfirm();
				break;
			case SelectGashaData.GashaType.Tutorial:
				gpm.OpenTutorialGashaConfirm();
				break;
			case SelectGashaData.GashaType.Event:
			case SelectGashaData.GashaType.EventOneMulti:
			case SelectGashaData.GashaType.DailySingle:
			case SelectGashaData.GashaType.DailyEventOneMulti:
				gpm.OpenEventGashaConfirm();
				break;
			// Every type not listed opens the rare confirm, including the rare and step-up kinds
			// passed in through _gashaRareType.
			default:
				gpm.OpenRareGashaConfirm();
				break;
		}
	}
}
