using Net;
using P31RestKit;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using M4uContext;

public partial class NetworkManager : SingleObject<NetworkManager>
{
    // 以下常用関数
    /// <summary>通信の結果エラープレートを表示する。返り値は成否</summary>
    public static bool IsConflictResponseOk(StatusCode code)
    {
        // Any code other than OK counts as failure. When both CommonManager and PreCommonManager
        // exist, each opens its own network error dialog, and both send the player back to the
        // boot scene.
        if (code != StatusCode.OK)
        {
            if (SingleObject<CommonManager>.isInstance)
            {
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                    CommonManager.ConfirmDialogType.NetworkError, dialogYes =>
                    {
                        // Close the dialog before loading the boot scene so the dialog does not
                        // carry over into the scene change.
                        dialogYes();
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                    });
            }
            if (SingleObject<PreCommonManager>.isInstance)
            {
                SingleObject<PreCommonManager>.instance.OpenNetwokError(0, () =>
                {
                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                });
            }
            // The dialogs run asynchronously, so callers get false straight away and must stop
            // their own flow without waiting for the player's answer.
            return false;
        }
        return true;
    }

    // スタートアップ通信の結果エラープレートを表示する。返り値は成否
    public static bool IsStartUpConflictResponseOk(StatusCode code)
    {
        // This is the startup variant. It differs only in the PreCommonManager branch below, which
        // leaves some codes without a generic dialog.
        if ( code != StatusCode.OK )
        {
            if ( SingleObject<CommonManager>.isInstance)
            {
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                    CommonManager.ConfirmDialogType.NetworkError, dialogYes =>
                    {
                        dialogYes();
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                    } );
            }
            // This branch is taken only when PreCommonManager exists. If CommonManager also
            // exists, it has already queued its own dialog above, whatever the code.
            if (SingleObject<PreCommonManager>.isInstance)
            {
                switch (code)
                {
                    // These four codes get no generic network error from PreCommonManager. The
                    // method still returns false, so the caller is left to respond to them.
                    case StatusCode.BadRequest:
                    case StatusCode.Forbidden:
                    case StatusCode.RequiredNewestVersion:
                    case StatusCode.InternalServerError:
                        break;
                    default:
                        SingleObject<PreCommonManager>.instance.OpenNetwokError(0, () =>
                        {
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                        });
                        break;
                }
            }
            return false;
        }
        return true;
    }

    // 通信の結果エラー、エラープレートを表示。返り値は成否
    public static bool IsMissionResponseOk(StatusCode code)
    {
        // NotOpenMission and ClosedMission only close their dialog and leave the player on the
        // current screen. Only the limited-time case goes home, and any other failure restarts
        // from boot.
        switch (code) {    
            case StatusCode.OK:
                return true;
            case StatusCode.NotOpenMission:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.Mission_NotOpen, closeDialogOK =>
                        {
                            closeDialogOK();
                        });

                }
                break;
            case StatusCode.ClosedMission:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.Mission_Closed, closeDialogOK =>
                        {
                            // 閉鎖されたら閉じる
                            closeDialogOK();
                        });
                }
                break;
            case StatusCode.ExceedLimitedTimesMission:
                // 期間限定ミッション時間外
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.Mission_MimtTimeOver, closeDialogOK =>
                        {
                            closeDialogOK();
                            // The limited-time mission has ended, so go back to the home screen
                            // instead of staying on a mission screen that can no longer be used.
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false, false, null);
                        });
                }
                break;
            default:
                if ( SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.NetworkError, dialogYes =>
                        {
                            dialogYes();
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                        });
                }
                break;
        }
        return false;
    }

    // 通信の結果エラー、エラープレートを表示
    public static bool IsPvPResponseOk(StatusCode code)
    {
        // A PvP that is not open or is closed only shows a dialog, with no scene change. Any other
        // non-OK code restarts from boot.
        switch (code) {
            case StatusCode.OK:
                return true;
            case StatusCode.NotOpenPvp:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.PvP_NotOpen, closeDialog =>
                        {
                            closeDialog();
                        });
                }
                break;
            case StatusCode.ClosedPvp:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.PvP_Closed, closeDialog =>
                        {
                            closeDialog();
                        });
                }
                break;
            default:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.NetworkError, dialogYes =>
                        {
                            dialogYes();
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                        });
                }
                break;
        }
        return false;
    }

    // 通信の結果エラー、エラープレートを表示。返り値は成否
    public static bool IsGashaResponseOk(StatusCode code, bool ticketList_state = true)
    {
        // Unlike the default branch, the gasha-specific branches call CommonManager.instance
        // without an isInstance check, so they assume CommonManager already exists.
        switch (code) {
            // Rare, event, friend and step-up summons that are out of service all return to the
            // gasha top screen.
            case StatusCode.ServiceUnavailableGashaRare:
            case StatusCode.ServiceUnavailableGashaEvent:
            case StatusCode.ServiceUnavailableGashaFriend:
            case StatusCode.ServiceUnavailableGashaStepup:
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                    CommonManager.ConfirmDialogType.Gasha_Abolish, closeDialog =>
                    {
                        closeDialog();
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false, false, null);
                    });
                break;
            case StatusCode.ServiceUnavailableGashaTutorial:// 召喚機能停止（召喚チュートリアル）エラー
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                    CommonManager.ConfirmDialogType.Gasha_Abolish, closeDialog =>
                    {
                        closeDialog();
                        // A tutorial summon that is out of service goes back to boot rather than
                        // to the gasha top screen.
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                    });
                break;
            case StatusCode.ServiceUnavailableGashaTicket :// チケット召喚機能停止エラー
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                    CommonManager.ConfirmDialogType.Gasha_Abolish, closeDialog =>
                    {
                        // A ticket summon that is out of service only closes the dialog and keeps
                        // the current screen.
                        closeDialog();
                    });
                break;
            case StatusCode.OK:
                return true;
            case StatusCode.NotOpenGasha:
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                CommonManager.ConfirmDialogType.Gasha_NotOpen, closeDialogOK =>
                {
                        // ガシャトップに移動
                        closeDialogOK();
                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false, false, null);
                });
                break;
            case StatusCode.ClosedGasha:
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                    CommonManager.ConfirmDialogType.GashaClose, closeDialogOK =>
                    {
                        // 閉鎖されたらガシャトップに移動
                        closeDialogOK();
                        // ticketList_state defaults to true, which returns to the normal gasha
                        // top. Passing false returns to the ticket gasha top instead.
                        if (ticketList_state)
                        {
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false, false, null);
                        }
                        else
                        {
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.TicketGasha_Top, false, false, null);
                        }
                    });
                }
                break;
            default:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.NetworkError, dialogYes =>
                        {
                            dialogYes();
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                        });
                }
                break;
        }
        return false;
    }

    // パーティミッションコスト超過通信の結果エラー、エラープレートを表示。返り値は成否
    public static bool IsTeamMissionCostResponseOk(StatusCode code)
    {
        switch (code)
        {
            case StatusCode.OK:
                return true;
            case StatusCode.ExceedCharaTeamMissionCostLimit:
                // A deck index above 0 is passed to the dialog as an extra argument. For 0 or
                // below, the dialog opens without an index.
                int teamCostOverDeckIndex = SingleObject<ExternalData>.instance.GetTeamCostOverDeckIndex();
                if (teamCostOverDeckIndex > 0)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.Team_Mission_Cost,
                        closeDialog =>
                        {
                            closeDialog();
                        },
                        teamCostOverDeckIndex
                    );
                }
                else
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.Team_Mission_Cost,
                        closeDialog =>
                        {
                            closeDialog();
                        }
                    );
                }
                break;
            default:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.NetworkError, dialogYes =>
                        {
                            dialogYes();
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                        });
                }
                break;
        }
        return false;
    }

    /// <summary>
    /// ステップアップガシャで現在取得可能なデータリストを取得
    /// </summary>
    /// <returns>期間内レアガシャデータリスト</returns>
    public List<StepupRareGashaData> GetOpenGashaStepUp()
    {
        // The result is never null. It is empty when there are no step-up masters or when nothing
        // is open right now.
        List<StepupRareGashaData> resultStepUpRareData = new List<StepupRareGashaData>();
        if (startUpData.m_gasha_stepup == null || startUpData.m_gasha_stepup.Count < 1){
            return resultStepUpRareData;
        }

        // Each open step-up yields at most one entry: the rare gasha for the player's current
        // step.
        foreach (GashaStepupData stepUpData in startUpData.m_gasha_stepup.Values){
            //期間内確認
            if (!ed.IsOpenDateTime(stepUpData.op_date, stepUpData.ed_date)) { continue; }

            uint gashaRareID = 0;

            // Player step-up progress is keyed by the step-up id as a decimal string, so the
            // ushort is converted with ToString before each lookup.
            ushort getKeyContent = stepUpData.gasha_stepup_id;
            Dictionary<string, GashaUserStepupData> userStepUpData = ed.userInfo.playerData.u_gasha_stepup;

            // gasha_rare_ids is a comma-separated list of rare gasha ids, one per step, in step
            // order.
            string[] arr_gasha_rare_ids = stepUpData.gasha_rare_ids.Split(',');
            if (arr_gasha_rare_ids.Length < 1){ continue; }

            //利用しているレアガシャIDを持ったデータを取得
            if (userStepUpData == null || userStepUpData.Count == 0 || !userStepUpData.ContainsKey(getKeyContent.ToString())){
                //初めての挑戦ならアドレス0番のレアガシャIDを抽出
                if(uint.TryParse(arr_gasha_rare_ids[0], out gashaRareID)){
                    GashaRareData gashaData = ed.GetRareGashaData(gashaRareID);
                    if(gashaData != null) {
                        StepupRareGashaData stepupRareData = new StepupRareGashaData();
                        stepupRareData.gashaRareData = gashaData;
                        stepupRareData.gasha_stepup_id = stepUpData.gasha_stepup_id;
                        stepupRareData.gasha_rare_ids = arr_gasha_rare_ids;
                        stepupRareData.loop_count_limit = stepUpData.loop_count_limit;
                        stepupRareData.op_date = stepUpData.op_date;
                        stepupRareData.ed_date = stepUpData.ed_date;
                        resultStepUpRareData.Add(stepupRareData);
                    }
                }
            }else{
                //挑戦済
                GashaUserStepupData userData = userStepUpData[getKeyContent.ToString()];
                // stepup_count is the total number of steps the player has taken, counted across
                // loops.
                int getStepupCount = userData.stepup_count;

                //上限値確認※ 値が0だとスキップする*
                //挑戦回数が上限回数を超えていたらスキップ
                if (stepUpData.loop_count_limit > 0 && getStepupCount >= (stepUpData.loop_count_limit * arr_gasha_rare_ids.Length)) {
                    continue;
                }

                //現在の挑戦回数に対しての余剰を引いて利用しているレアガシャIDを持ったデータを取得
                if(uint.TryParse(arr_gasha_rare_ids[getStepupCount % arr_gasha_rare_ids.Length], out gashaRareID)) {
                    // As in the first-try branch, an id that does not parse or has no rare gasha
                    // data drops this step-up without raising an error.
                    GashaRareData gashaData = ed.GetRareGashaData(gashaRareID);
                    if(gashaData != null) {
                        StepupRareGashaData stepupRareData = new StepupRareGashaData();
                        stepupRareData.gashaRareData = gashaData;
                        stepupRareData.gasha_stepup_id = stepUpData.gasha_stepup_id;
                        stepupRareData.gasha_rare_ids = arr_gasha_rare_ids;
                        stepupRareData.loop_count_limit = stepUpData.loop_count_limit;
                        stepupRareData.op_date = stepUpData.op_date;
                        stepupRareData.ed_date = stepUpData.ed_date;
                        resultStepUpRareData.Add(stepupRareData);
                    }
                }
            }//if !userStepUpData
        }//foreach

        return resultStepUpRareData;
    }//GetOpenGashaStepUp

    // 通信の結果エラー、エラープレートを表示
    public static bool IsJewelShopResponseOk(StatusCode code)
    {
        // Not-open and closed shop items both show the JewelShop_NotOpen dialog and stay on the
        // current screen.
        switch (code)
        {
            case StatusCode.OK:
                return true;
            case StatusCode.NotOpenJewelShopItem:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.JewelShop_NotOpen, closeDialogOK =>
                        {
                            closeDialogOK();
                        });
                }
                break;
            case StatusCode.ClosedJewelShopItem:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.JewelShop_NotOpen, closeDialogOK =>
                        {
                            closeDialogOK();
                        });
                }
                break;
            // The shop being out of service reuses the Gasha_Abolish dialog, and calls
            // CommonManager.instance without an isInstance check.
            case StatusCode.ServiceUnavailableShopJewel:
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                       CommonManager.ConfirmDialogType.Gasha_Abolish, closeDialog =>
                       {
                           closeDialog();
                       });
                break;
            default:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.NetworkError, dialogYes =>
                        {
                            dialogYes();
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                        });
                }
                break;
        }
        return false;
    }

    /// <summary>通信の結果エラープレートを表示する。返り値は成否</summary>
    public static bool IsLeagueResponseOk(StatusCode code)
    {
        // The three league-specific codes all return to home. Any other failure restarts from
        // boot.
        switch (code) {
            case StatusCode.OK:
                return true;
            case StatusCode.NotOpenRtpvp:
                // This call has no isInstance guard, so CommonManager must already exist when a
                // league response is checked.
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.Home_ResPvPOut, closeDialog =>
                        {
                            closeDialog();
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false, false, null);
                        });
                break;
            case StatusCode.ClosedRtpvp:
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.Home_ResPvPOut, closeDialog =>
                        {
                            closeDialog();
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false, false, null);
                        });
                break;
            case StatusCode.ServiceUnavailableRtpvp:
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                       CommonManager.ConfirmDialogType.Gasha_Abolish, closeDialog =>
                       {
                           closeDialog();
                           SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false, false, null);
                       });
                break;
            default:
                if (SingleObject<CommonManager>.isInstance)
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.NetworkError, dialogYes =>
                        {
                            dialogYes();
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                        });
                }
                break;
        }
        return false;
    }

    // セットリクエストレスポンス共通（今はお知らせと称号を処理）
    protected void SetResCommonData(CommonData data)
    {
        // 称号を表示する項目に追加
        if ( data != null && ed.userInfo != null && data.achievement_id_list != null)
        {
            // 開始時称号を追加
            ed.userInfo.AddNewBeginner(data.achievement_id_list);

            // 取得した称号の番号を玩家データに追加
            ed.userInfo.AddGetAchievements(data.achievement_id_list);

            // Beginner and obtained achievements are recorded even for an empty list. The telop is
            // queued only when at least one id arrived. The whole block is skipped when data,
            // userInfo or the list is null.
            if (data.achievement_id_list.Count > 0)
            {
                // 称号の情報をインセット
                SingleObject<TutorialManager>.instance.tpm.AddAchievementTelop(data.achievement_id_list);
            }
        }
    }

    #region AchievementGet
    public class AchievementGetRequestBodyData : CommonRequestBodyData
    {
        /// <summary>
        /// These are the achievement ids sent to the server. The list is stored as passed, not
        /// copied.
        /// </summary>
        public List<uint> achievement_id_list;
        public AchievementGetRequestBodyData(NetworkManager _nm, List<uint> _achievement_id_list)
        {
            this.SetCommonRequestBodyData(_nm);
            this.achievement_id_list = _achievement_id_list;
        }
    }

    [Serializable]
    public class ResAchievementGet : CommonData
    {
        public string box_hash;
        public uint box_count;
        /// <summary>
        /// This is initialised to an empty dictionary, so it is not null even when the response
        /// leaves it out.
        /// </summary>
        public Dictionary<string, AchievementEventInfoData> achievement_event_info = new Dictionary<string, AchievementEventInfoData>();// 称号獲得時に付随データがあるならセットされる
    }
    
    #endregion AchievementGet

    #region AchievementList  
    public class AchievementListRequestBodyData : CommonRequestBodyData
    {
        public AchievementListRequestBodyData(NetworkManager _nm)
        {
            this.SetCommonRequestBodyData(_nm);
        }
    }
    [Serializable]
    public class ResAchievementList : CommonData
    {
        public Dictionary<string, AchievementData> u_achievement;
    }
    #endregion AchievementList
    public class AssetBundleCRCBodyData : CommonRequestBodyData
    {
        public AssetBundleCRCBodyData(NetworkManager _nm)
        {
            this.SetCommonRequestBodyData(_nm);
        }
    }

    [Serializable]
    public class ResAssetBundleCRC : UserCaching.AssetBundleCaches
    {
    }
    public class AuthRequestBodyData : CommonRequestBodyData
    {
        public AuthRequestBodyData(NetworkManager _nm)
        {
            this.SetCommonRequestBodyData(_nm);
        }
    }
    [Serializable]
    public class ResAuth : CommonData
    {
        public ulong player_id;
        public string ssid;
        public string box_hash;
        public uint box_count;
        public uint friend_new_count;
        public uint friend_accept_count;
        public byte news_flag;
        public byte event_news_flag;
        public PresentInfoData[] present_info = null;
    }
    public class DateRequestBodyData : CommonRequestBodyData
    {
        public DateRequestBodyData(NetworkManager _nm)
        {
            this.SetCommonRequestBodyData(_nm);
        }
    }
    [Serializable]
    public class ResDate : CommonData
    {
        /// <summary>
        /// The flag fields below mark the first time their matching count is reported. The server
        /// sends them as byte values.
        /// </summary>
        public uint purchase_price;// 課金額
        public uint login_total_count;                      // ログイン累計日数
        public byte login_total_flag;                       // ログイン累計日数の初回フラグ
        public uint login_continuity_count;                 // ログイン日数
        public byte login_continuity_flag;                  // ログイン日数の初回フラグ
        public string box_hash;
        public uint box_count;

        // 以下支援キャラ絡みのサーバーのみで管理しているもの
        public uint support_passive_friend_count;   // フレンドが自分の呼んだ回数
        public uint support_passive_guest_count;    // 援助された数
        public uint support_passive_friend_point;   // フレンドポイント
        public PlayerStatusData u_status;            // 通算金銭歴更新通知
        public LoginBonusComebackInfoData loginbonus_comeback_info; // 復帰状態
    }
    public class MailRequestBodyData : CommonRequestBodyData
    {
        public MailRequestBodyData(NetworkManager _nm)
        {
            this.SetCommonRequestBodyData(_nm);
        }
    }
    [Serializable]
    public class ResMail : CommonData
    {
        public string mail_hash;
        public ushort mail_new_count;
    }
  
    public class NgWordRequestBodyData : CommonRequestBodyData
    {
        /// <summary>
        /// Starts as an empty string, and the constructor always overwrites it with the passed
        /// word.
        /// </summary>
        public string word = string.Empty;
        public NgWordRequestBodyData(NetworkManager _nm, string _word)
        {
            this.SetCommonRequestBodyData(_nm);
            this.word = _word;
        }
    }
   
    [Serializable]
    public class ResNgWord : CommonData
    {
    }
    public class PlayerRequestBodyData : CommonRequestBodyData
    {
        public PlayerRequestBodyData(NetworkManager _nm)
        {
            this.SetCommonRequestBodyData(_nm);
        }
    }
    [Serializable]
    public class ResPlayer : CommonData
    {
        public string player_name;  // プレイヤー名
        public ulong public_id;      // 公開ID
        public int group_id;        // 配属グループ
        /// <summary>
        /// Tutorial progress is an id that points into tutorial_master.
        /// </summary>
        public int tutorial_id;  // チュートリアル進行状況 tutorial_master参照
        public uint purchase_price;        // 課金額
        public byte comeback_flag;
        public ulong support_chara_no;  // 対象プレイヤー所持キャラナンバー
        public PlayerStatusData u_status;
        public Dictionary<string, ProductSaleData> u_product_sale;
        public Dictionary<string, ProductBonusData> u_product_bonus;
        public Dictionary<string, JewelShopData> u_jewel_shop;
        public Dictionary<string, JewelLimitedData> u_jewel_limited;
        public Dictionary<string, JewelShopLimitedData> u_jewel_shop_limited;
        public Dictionary<string, GashaRareCounterEachData> u_gasha_rare_counter_each; // ガシャレア確変カウンター
        /// <summary>
        /// The keys are step-up ids as decimal strings. GetOpenGashaStepUp reads this dictionary to
        /// find the player's current step.
        /// </summary>
        public Dictionary<string, GashaUserStepupData> u_gasha_stepup;
        public Dictionary<string, GashaTicketPossessData> u_g_ticket;
        public Dictionary<string, CharaData> u_chara;
        public Dictionary<string, CharaMaterialData> u_chara_material;
        public Dictionary<string, CharaBookData> u_chara_book;
        public Dictionary<string, CharaTeamMissionData> u_chara_team_mission;
        public Dictionary<string, CharaTeamPvPData> u_chara_team_pvp;
        public Dictionary<string, CharaTeamLeagueData> u_chara_team_rtpvp;
        public Dictionary<string, MissionData> u_mission;
        public Dictionary<string, MissionLimitedData> u_mission_limited;
        public Dictionary<string, Dictionary<string, MissionSubData>> u_mission_sub;
        public Dictionary<string, MissionDropCompleteData> u_mission_drop_complete;
        public Dictionary<string, PlayerPvPData> u_pvp;
        public Dictionary<string, SRoadData> u_sroad;
        public uint rtpvp_frame_id;
        public byte rtpvp_cpu_flag;
        public GashaTicketPossessData[] GetGashaTicketPossessDatas()
        {
            // Returns an empty array rather than null when the player holds no ticket data.
            return this.u_g_ticket == null ? new GashaTicketPossessData[]{} : this.u_g_ticket.Values.ToArray<GashaTicketPossessData>();
        }
    }
    public class StartUpRequestBodyData : CommonRequestBodyData
    {
        /// <summary>
        /// hkey is sent as given with the startup request. Its meaning is set by the server.
        /// </summary>
        public int hkey;
        public StartUpRequestBodyData(NetworkManager _nm, int _hkey)
        {
            this.SetCommonRequestBodyData(_nm);
            this.hkey = _hkey;
        }
    }
    [Serializable]
    public partial class ResStartUp : CommonData
    {
        public string base_url_apple_review = null;//!< レビュー用の  urlプレフィックス
        public string base_url_assetbundle = null;//!< 現在使用中のアセットバンドル通信用  urlプレフィックス
        public string url_store = null;                      //!< 課金用ストアのurl プラットホームに合わせる
        public string url_support = null;                    //!< お問合せ窓口 url
        public ushort chara_list_max_cap;                    //!< 保有キャラ枠 上限カウント
        public ushort friend_list_max_cap;                   //!< 支援者数 上限カウント
        public uint friend_point_max_cap;                    //!< フレンドポイント 上限カウント
        public ushort g_ticket_max_cap;                      //!< ガシャチケット所持上限 上限カウント
        /// <summary>
        /// This defaults to an empty array, so it is not null when the response leaves it out. The
        /// values are the codes of functions currently stopped for maintenance.
        /// </summary>
        public ushort[] mainte_function_status_code_list = new ushort[]{};// 停止中の機能確認  == MainteFunctionCond enum
        public Dictionary<string, ProductLimitData> m_product_limit;
        public Dictionary<string, ProductData> m_product;
        public Dictionary<string, ProductBonusMasterData> m_product_bonus;
        public Dictionary<string, JewelShopMasterData> m_jewel_shop;
        public Dictionary<string, JewelLimitedMasterData> m_jewel_limited_open;
        public Dictionary<string, JewelShopLimitedMasterData> m_jewel_shop_limited;
        public Dictionary<string, LoginBonusTotalData> m_loginbonus_total;
        public Dictionary<string, LoginBonusContinuityData> m_loginbonus_continuity;
        public Dictionary<string, BannerData> m_banner ;
        public Dictionary<string, BackgroundData> m_background;
        public Dictionary<string, GrowthCampData> m_camp_growth;
        public Dictionary<string, MissionCampData> m_camp_mission;
        public Dictionary<string, MissionCampSubCategoryData> m_camp_mission_subcategory;
        public Dictionary<string, PvPCampData> m_camp_pvp;
        public Dictionary<string, RtPvPCampData> m_camp_rtpvp;
        public Dictionary<string, StageOpenData> m_mission_stage_open;
        public Dictionary<string, MissionLimitedUserData> m_mission_limited;
        public Dictionary<string, GashaFriendData> m_gasha_friend;
        public Dictionary<string, GashaRareData> m_gasha_rare;
        /// <summary>
        /// These are the step-up summon masters, keyed by string. GetOpenGashaStepUp returns an
        /// empty list when this is null or empty.
        /// </summary>
        public Dictionary<string, GashaStepupData> m_gasha_stepup;
        public Dictionary<string, PvPData> m_pvp;
        public Dictionary<string, RtPvPOpenData> m_rtpvp_open;
        public Dictionary<string, GashaTicketExpireData> m_g_ticket_expire;
        public Dictionary<string, GashaTicketOpenData> m_gasha_g_ticket;
        public Dictionary<string, CharaBoostData> m_chara_boost;
        public Dictionary<string, AchievementOpenData> m_achievement_open;
        public Dictionary<string, PlayerNotificationData> u_notification;
        public Dictionary<string, DescriptionData> m_description;
        public Dictionary<string, DescriptionOpenData> m_description_open;
        public Dictionary<string, BGMOpenData> m_bgm_open;
        public Dictionary<string, NewsData> m_news;
    }
}
