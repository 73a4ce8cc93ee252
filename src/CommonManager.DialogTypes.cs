/*
 * Defines the nested CommonManager enums that choose which common dialog, frame window, confirm
 * dialog, mask mode or nested window to show, and which part of a team a connect skill detail
 * covers. The Japanese comments beside the members give the message each one stands for. Most of
 * these enums end with a None member placed last, so its value is one more than the last real
 * member. CommonDialogType has no None and numbers every member by hand.
 */
using UnityEngine;

public partial class CommonManager
{
    #region 汎用ダイアログタイプ指定用 enum
    //! 汎用ダイアログタイプ指定用enum
    public enum CommonDialogType {
        /// <summary>
        /// Members are numbered by hand from 0 to 48 with no gaps, so any int in that range maps to
        /// exactly one member, and moving a line does not change its value.
        /// </summary>
        BattleContinue              = 0,    ///< コンティニューしますか？
        BattleContinueConfirm       = 1,    ///< 本当にコンティニューしますか？

        ShopStaminaRecoveryConfirm  = 2,    ///< XPを消費して <b>$$パワー</b> まで回復

        StaminaRecoveryConfirm      = 3,    ///< アイテムを消費してスタミナを回復
        PvPRecoveryConfirm          = 4,    ///< アイテムを消費してPvPスタミナを回復
        JewelPurchase               = 5,    ///< 該当のアイテムを購入するにはジュエルが足りません。ジュエルを購入しますか？

        BattleGiveUp                = 6,    ///< 挑戦を終了しますか？

        FullMyFriendListPurchase    = 7,    ///< マイ仲間が上限です。『仲間BOXを買う』で追加購入できます。
        FullMyCharaListPurchase     = 8,    ///< 武器保管庫が上限です。『武器保管庫を増やす』で追加購入できます。

        RequestAllRemoveConfirm     = 9,    ///< メール申請一斉拒否
        AcceptAllRemoveConfirm      = 10,    ///< メール申請一斉承認

        MailCancel                  = 11,    ///<  メール申請拒否

        ShopCharaListConfirm        = 12,   ///<  武器保管庫を #### 枠増やしますか？

        ShopFriendListConfirm       = 13,   ///<  桜　XXXXを友達仲間境界を #### 枠追加しますか？

        MissionRejoin               = 14,   ///< 挑戦を再開しますか？

        MissionRejoinConfirm        = 15,   ///< クエストを再開しますか？
		MailDeleteConfirm           = 16,   ///< 通知を本当に1件削除しますか？
		AllMailDeleteConfirm        = 17,   ///< 通知を全て削除しますか？
		TitleConfirmationMove       = 18,   ///< データを引き継いでタイトル画面に戻ります。よろしいでしょうか？
		MultiMissionTeamConfirmation              = 19,   ///< 一緒に遊ぶ仲間のバトルパーティーでよいですか？
		LvMaxCharaMixConfirmation              = 20,   ///< ドラゴンLV最大までアップします<br>よろしいですか？
		PlusMaxCharaMixConfirmation              = 21,   ///< ドラゴンLV最大まで以下のパラメータがアップします<br>HP<br>パワー<br>素早さ<br>よろしいですか？
		HpPowerMaxCharaMixConfirmation              = 22,   ///< ドラゴンLV最大まで以下のパラメータがアップします<br>HP<br>パワー<br>よろしいですか？
		HpSpeedMaxCharaMixConfirmation              = 23,   ///< ドラゴンLV最大まで以下のパラメータがアップします<br>HP<br>素早さ<br>よろしいですか？
		PowerSpeedMaxCharaMixConfirmation              = 24,   ///< ドラゴンLV最大まで以下のパラメータがアップします<br>パワー<br>素早さ<br>よろしいですか？
		HpMaxCharaMixConfirmation              = 25,   ///< ドラゴンLV最大まで以下のパラメータがアップします<br>HP<br>よろしいですか？
		PowerMaxCharaMixConfirmation              = 26,   ///< ドラゴンLV最大まで以下のパラメータがアップします<br>パワー<br>よろしいですか？
		SpeedMaxCharaMixConfirmation              = 27,   ///< ドラゴンLV最大まで以下のパラメータがアップします<br>素早さ<br>よろしいですか？
		LuckMaxCharaMixConfirmation              = 28,   ///< ドラゴンLV最大まで以下のパラメータがアップします<br>運<br>よろしいですか？
		ApplicationQuit         = 29,   ///< ゲームを終了しますか？
		SettingChangeLanguage         = 30,   ///< ゲームを再起動しますか
		LeaveMultiPlayRoomConfirmation              = 31,   ///< 現在まで獲得した報酬を受け取って、一緒に遊ぶを終了しますか？
		ApplicationReviewConfirm= 32,   ///< ゲームが楽しかったら評価してください。
		/// <summary>
		/// The body is a format string filled from values, so the caller must pass the expected
		/// arguments.
		/// </summary>
		DeadlineCloseTicketPop  = 33,   ///< チケットの有効期限は#プレイヤーID最後の一桁#と#チケットID最後の一桁#が一致するか不一致かで変動します。#XX/XX開催#
        DebugPuctureBookAddAll  = 34,   ///< デバッグで図鑑更新をするかどうか
        SettingChangeVoice      = 35,   ///< ゲームを再起動しますか
		PvPRejoin =	36,				    ///< 挑戦を再開しますか？
		PvPRejoinConfirm =	37,			///< 闘技場を再開しますか？
		AbilityMaxCharaMixConfirmation = 38,	///< ドラゴンLV最大まで以下のパラメータがアップします<br>攻撃範囲<br>よろしいですか？
        TowerChangeCharacterConfirm = 39,///< 一緒に遊ぶ仲間のバトルパーティーでよいですか？
        TowerAutoBrigadeConfirm = 40,    ///< 一緒に遊ぶ仲間のバトルパーティーでよいですか？
        TowerRejoin = 41,                ///< 挑戦を再開しますか？
        TowerRejoinConfirm = 42,         ///< 神ノ試練を再開しますか？
        NetworkConnectError = 43,        ///<  ネットワークの接続が失敗しました。<br> 通信環境のよい場所で再度お試しください。      
        DeadlineCloseGemLimited          = 44,   ///< 区分ジュエルの終了時刻を告知します。
        LeagueExpandSearch = 45,            ///< 自動でユーザーをさがしますか？ 
        LeagueWillEnterHostRoom = 46,       ///< 招待者がいるルームに入場します。
        LeagueWillDeleteHostRoom = 47,      ///< 自分が作成したルームを削除して検索し直しますか？
        LeagueFriendBattleNotExistRoom = 48, ///< 対象ルームはありません
        /// <summary>
        /// No number is given here, so this member takes 49, one past
        /// LeagueFriendBattleNotExistRoom. Because CommonDialogType has no None member,
        /// default(CommonDialogType), such as an unset field, is BattleContinue.
        /// </summary>
        BeginnerAchievementComplete,        ///<  初心者応援キャンペーン達成ダイアログ
    }

    /// <summary>
    /// default(CommonFrameWindowType) is ClearCacheConfirm, not None, so an unset value names a
    /// real window.
    /// </summary>
    public enum CommonFrameWindowType
    {
        /// <summary>
        /// Only these two types open a window in OpenFrameWindow; None opens nothing.
        /// </summary>
        ClearCacheConfirm   = 0,
        DownloadAllCacheConfirm = 1,

        /// <summary>
        /// None takes the value 2 from its position after DownloadAllCacheConfirm.
        /// </summary>
        None,
    }

    //! 汎用ダイアログタイプ指定用enum
    public enum ConfirmDialogType {
        /// <summary>
        /// The values after NetworkConflict are implicit, so adding a member in the middle shifts
        /// all later numbers. Types without a case in OpenConfirmDialog show the generic dialog.
        /// </summary>
        NetworkConflict = 0, //! 現在アクセスが混み合っており、サーバーに回線が接続できませんでした。<br>時間を空けて、再度ゲームを起動してください。
        /// <summary>
        /// BadRequest is 1, Unauthorized is 2, and so on; each value is the member's position
        /// counted from NetworkConflict.
        /// </summary>
        BadRequest,
        Unauthorized,
        VersionUp,
        Forbidden,
        SuspendedAccount,
        TransferDenyInTutorial,
        Maintenance,
        NameInputError,
        NotCreateNewUser,
        GameDataUpdate,         //! マスター更新

		/// <summary>
		/// The members from here on keep counting from GameDataUpdate without a break; blank lines
		/// and changed indentation have no effect on the numbers.
		/// </summary>
		StaminaRecoveryFull,    //! XPのスタミナは最大値です。
		PvPRecoveryFull,    //! 闘技場スタミナは最大値です。
		StaminaRecoveryComplete,
		PvPStaminaRecoveryComplete,
		NoOpenPvP,
		ClosePvP,
		NoLogListPvP,
		TeamCostOver, //! 選択しているユニットたちのCostが、選択チームの最大Costを超えています。 /n Cost 2/5
		IdCopySuccess,
		IdCopyError,
		NextDay,
		FriendRequestApply,
		FriendAlreadyRequest,       //! 既にこの相手には申請済みです。
		FriendAlready,              //! 既に仲間です。
		FullMyFriendList,           //! マイ仲間リストがいっぱいです。
		FullMyFriendRequestList,    //! 申請リストがいっぱいです。
		FullPartnerFriendList,      //! 友達リストがいっぱいです。
		FullPartnerFriendRequestList,//! 招待リストがいっぱいです。
		FriendInvaitMailApply,       //! XXXXがいっぱいです。
		FriendInvaitMailFailure,     //! メールが送れませんでした
		FriendInvaitMailNGWord,      //! NGワードが入っているので送れませんでした
		FriendInvaitMailOverText,    //! 文字数が80文字を超えているので送れません
		FriendInvaitMailNoText,      //! 本文がないので送れません。
		FriendNoRequestList,         //! 仲間申請はありません
		FriendNoAcceptList,           //! 受け取った申請はありません
		FriendNoList,                //! マイ仲間がいません
		RequestNoList,               //! ポストトレーにアイテムがありません
		AcceptNoList,                //! 近況トレーにアイテムがありません
		FriendMailNoList,            //! 仲間招待メールのリストに対象がありません
		NothingSearchFriend,         //! 検索結果がありません
		SearchMySelf,                 //! 自分には申請できません
		FriendAcceptOk,              //! 仲間にしますか？
		FriendAcceptCancel,         //! がキャンセルしました
		FriendRequestCancel,        //! 申請をキャンセルしました。
		FriendWasAlreadyRequested,  //! 他の人が申請を送りました。
		Friend_Irreversible,          //! 仲間リストから削除したユーザーとは申請できません。
		MailProtectMax,              //! 保管できる報酬がない
		GashaNoOpen,                //! 現在、このガチャは開催されていません。
		GashaClose,                 //! このガチャは終了しました。
		/// <summary>
		/// GashaStartError fills its body straight from values rather than from the concatenated
		/// parts string.
		/// </summary>
		GashaStartError,            // ガチャスタートエラー
        StaminaLow,                 //! XPが足りません。回復後にチャレンジしてください。
		StageNoList,                //! 挑戦できるクエストがありません。
		MissionNoOpen,              //! 対象の場所からクエストにチャレンジできません
		MissionClose,               //! 場所は終了しました。
		ExceedLimit,                //! 選択可能キャラ数が上限を超えています
		LocationMultiNoLeader,      //! ルームマスターと対象のユーザーが一緒に遊ぶでないので失敗しました。
		LocationMultiKickout,       //! ルームマスターに追放されたので戻ります。
		MultiConnectError,          //! 回線が混み合っているので、時間を空けて再度お試しください。
		MultiRoomCreateError,       //! おそらくいっぱいなので部屋が作れなかったです。作り直してください
		NoSearchMultiRoomList,      //!  部屋リストのに表示できる部屋がありません。
		MultiNoMember,              //! マルチを開始できない人数です
		MultiDisconnectError,       //! サーバーから切断されました。バトル報酬受け取りがエラーなので、戻ります。
		MultiWrongRoomId,           //! ルームIDが間違っている
		MultiNothingRoomId,           //! 入力してください
		MultiShortRoomId,           //! ルームIDの文字数が足りていません
		MultiWrongPassword,         //! 部屋のパスワードが間違っている
		MultiNothingPassword,     //! 入力してください
		MultiShortPassword,         //! パスワード文字数が足りません。2文字以下にできません
		MultiNotMatchPassword,      //! パスワードが一致していません
		MultiWrongComment,          //! 入力する文字が間違っています
		/// <summary>
		/// The dialog text gets its length limit through the language key, not through this enum.
		/// </summary>
		MultiLongComment,           //! 20文字以内で入力してください
		MultiRoomNotExist,          //! ルームが存在していません
		MultiRoomFull,              //! 部屋が満員です
		MultiConnectOut,            //! 接続できませんでしたので、ルームからも退出します。
		MultiHostRoomBreakUp,       //! ルームが解散されました。集会場に戻ります
		MultiGuestRoomBreakUp,      //! ルームが解散されているので戻ります。
		MultiMemberLost,            //! 全滅したので一緒に遊ぶ区分は終了
		PresentNoList,              //! ZZ中にお知らせは1つもありません
		ShopCharaListApply,         //! 武器保管庫を #### 枠増やしますか？
		ShopCharaListLimit,         //! 武器保管庫はこれ以上枠を増やせません
		ShopFriendListApply,        //! 桜　XXXXを友達仲間境界を #### 枠追加しますか？
		ShopFriendListLimit,        //! 友達仲間境界はこれ以上枠増やせません。
		ShopPurchaseError,          //! 決済処理がエラーなので、再度購入してください。
		ShopPurchaseCancel,         //! 購入をキャンセルしました
		ShopPurchaseSuccess,        //! 購入できました
		ExceedPurchaseLimit,        //! 制限により購入できません。
		ExceedStoneLimit,        //! 所持石以上購入できません。
		ClosedJewelShopItem,        //! 商品が売り切れました。
		NekobaaBuySuccess,        //! ネコバーで購入できました
		NekobaaCloseItem,        //! 対象のアイテムが終了されました
		NekobaaPointShortage,        //! ポイントが足りなかったので交換できませんでした
		NoGoogleAccount, //! Google Playゲームサービスにログインされていません。
		BattleResultRankUpStamina,		// ランクが上がった画面でスタミナを回復する表示
		BattleResultRankUpStaminaPvP,	// ランクが上がった画面でPvPスタミナを回復する表示
        HardMissionOpenConfirm, //ハードクエストがOpenしてます。
		ShopCampaignUpdate, //ShopのCampaignが更新されました。
		TowerNonperiodic, // 「神の試練」挑戦期間外
        LeagueNonperiodic,// 「退会」挑戦期間外
        LeagueClosedSeason, // 「退会」シーズンクローズ
        LeagueConnectOut, // 「退会」キャラ選択画面から戻る時
        LeagueConnectOutBack, // 「戻る」
        LeagueBenefitAchieved, // ステータス獲得状態
        LeagueBenefitUnachieved, // ステータス非獲得状態
        LeagueBenefitActivated, // ステータス適用状態
        LeagueFriendBattleNotExistTargetRoom, // 退会区分フレンド対戦で存在しないルームを検索
        LeagueFriendBattleDisconnectedFromOpponent, //フレンド対戦で相手との接続が切れた
        LeagueFriendBattleOpponentLeftFromRoom, //フレンド対戦で相手がルームから退出した
        LeagueFriendBattleSearchTargetRoom, //フレンド対時で自動検索する
        LeagueFriendBattleDeletedHostRoom, //フレンド対戦で相手ルームが削除された場合
        LeagueFriendBattleRoomIsFull, //フレンド対戦で満員になった場合
        LeagueFriendBattleShortPassword, //フレンド対戦で入力桁数不足
        LeagueFriendBattleResultOverReceptionTime, //フレンド対戦結果で受付時間外
        LeagueFriendBattleResultOpponentLeftFromRoom, //フレンド対戦で相手が結果に進む前にルームから退出した
        LeagueFriendBattleCannotRematch, //フレンド再戦不可能
        AppleServerError, //Appleサーバーエラー、購入後の処理に失敗しました。<br>課金された場合は復帰後に「不明な購入」のリストから回収してください
        NetworkError,               //! 通信に失敗しました。タイトルに戻ります。
        TeamCostOverLocationClose,  //! チームコストが超過しているので移動できません
        Team_Mission_Cost,          //! クエストのチームコストが超過しています
        Mission_NotOpen,            //! クエストは開催されていません
        Mission_Closed,             //! クエストは終了しました
        Mission_MimtTimeOver,       //! クエストの制限時間を過ぎました
        PvP_NotOpen,                //! 闘技場は開催されていません
        PvP_Closed,                 //! 闘技場は終了しました
        Gasha_NotOpen,              //! ガチャは開催されていません
        Gasha_Abolish,              //! ガチャは終了しました
        JewelShop_NotOpen,          //! ショップは開いていません
        Home_ResPvPOut,             //! 闘技場から退出しました
        /// <summary>
        /// None is last, so its value equals the number of real members above it, and it goes up by
        /// one whenever a member is added anywhere before it.
        /// </summary>
        None
    }

    /// <summary>
    /// Values count up from NetworkConflict = 0: InheritSuccess is 1, FrameBadgeConfirm is 11 and
    /// None is 12.
    /// </summary>
    public enum ConfirmFrameWindowType
    {
        /// <summary>
        /// NetworkConflict and None have no case and fall back to the generic confirm dialog.
        /// </summary>
        NetworkConflict = 0,
        InheritSuccess,
        InheritFailureInputError,
        InheritFailureSameDevice,
        ClearCacheComplete,
        DownloadedAllCache,
        DownloadCompleted,
        TowerFirstTimeWarning,
        TowerChangeBrigadeWarning,
        TowerEmptyBrigadeWarning,
        NoUnitDropAdress,
		FrameBadgeConfirm,	//! 称号確認ウインドウ

		None
    }

	/// <summary>
	/// Fade is 0, Transit is 1 and None is 2, so default(eMask) is Fade, not None.
	/// </summary>
	public enum eMask{
		/// <summary>
		/// Fade keeps only the system camera taking input, Transit blocks every camera, and None
		/// turns all cameras on; None is the default of MaskEvent.
		/// </summary>
		Fade = 0,
		Transit,
		None,
	}

	/// <summary>
	/// The nested window code expects specific values for each type: a Unit; a List&lt;Unit&gt; and
	/// a TeamConnectSkillDetailType; CharaData, with an optional second one; or a uint unit id,
	/// plus a List&lt;Unit&gt; for the unit list.
	/// </summary>
	public enum CommonNestedWindowType
	{
		/// <summary>
		/// UnitConnectSkillDetail is 0 and None is 6, with each member one more than the one above;
		/// default(CommonNestedWindowType) is UnitConnectSkillDetail.
		/// </summary>
		UnitConnectSkillDetail,
		TeamConnectSkillDetail,
        MissionStatus,
        LeagueStatus,
        ConnectSkillUnitList,
        ConnectSkillTabUnitList,

		None
	}
	/// <summary>
	/// TeamAll is 0 and TeamFront is 1, and there is no None member, so an unset value means
	/// TeamAll.
	/// </summary>
	public enum TeamConnectSkillDetailType
	{
		/// <summary>
		/// Passed with the team list to the location connect skill header, which decides from it
		/// which part of the team to show.
		/// </summary>
		TeamAll,
		TeamFront
	}
    #endregion // enum
}
