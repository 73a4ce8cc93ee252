/*
 * Turns server status codes into on-screen error dialogs and sends every API request through one
 * generic Connect<T> routine. Each request body first copies the player id and ssid from
 * ExternalData's UserInfo. HttpConnect runs the request as a coroutine, and the reply is
 * deserialized with Newtonsoft.Json. An OK reply passes through CheckRevision, SetResCommonData
 * and a per-API store callback, which writes into UserInfo, ExternalData or this class's fields;
 * only then does the caller's callback run. StartUp must finish before GetOpenGashaStepUp and the
 * Nekobaa list methods have master data to read. The static Is...ResponseOk methods let a caller
 * stop on any non-OK status.
 */
using Net;
using System;
using System.Collections.Generic;
using UnityEngine;
using System.Linq;

public partial class NetworkManager : SingleObject<NetworkManager>
{
    // 以下常用関数
    /// <summary>通信の結果エラープレートを表示する。返り値は成否</summary>
    public static bool IsConflictResponseOk(StatusCode code)
    {
        // Any status other than OK counts as failure, and OK goes straight to returning true. The
        // two managers are tested separately, so when both singletons exist, both a confirm dialog
        // and an error plate are opened, and each leads back to the boot scene.
        if (code != StatusCode.OK)
        {
            if (SingleObject<CommonManager>.isInstance)
            {
                // The dialog hands its close action to the callback. It is invoked before
                // LoadScene so the dialog is dismissed first and then the boot top scene loads
                // without additional or async options (all flags false, no callback).
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                    CommonManager.ConfirmDialogType.NetworkError, dialogYes =>
                    {
                        dialogYes();
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                    });
            }
            if (SingleObject<PreCommonManager>.isInstance)
            {
                // The error plate takes 0 as its first argument. Its callback only reloads the
                // boot scene, because no close action is handed to it as on the CommonManager
                // path.
                SingleObject<PreCommonManager>.instance.OpenNetwokError(0, () =>
                {
                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                });
            }
            // The dialogs are only opened here, and the method returns at once without waiting for
            // the user. A caller should stop processing the response whenever this returns false.
            return false;
        }
        return true;
    }

    // スタートアップ通信の結果エラープレートを表示する。返り値は成否
    public static bool IsStartUpConflictResponseOk(StatusCode code)
    {
        // The test for OK and the CommonManager dialog are the same as in IsConflictResponseOk.
        // Only the PreCommonManager branch below behaves differently.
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
            if (SingleObject<PreCommonManager>.isInstance)
            {
                // For BadRequest, Forbidden, RequiredNewestVersion and InternalServerError no
                // plate is opened from PreCommonManager, although the method still returns false.
                // Any other failure opens the plate. For example, ServiceUnavailable falls to
                // default and shows the plate, while Forbidden just breaks.
                switch (code)
                {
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
            // Every failure code reaches this line, whichever PreCommonManager case ran, so the
            // result depends only on whether code was OK.
            return false;
        }
        return true;
    }

    // 通信の結果エラー、エラープレートを表示。返り値は成否
    public static bool IsMissionResponseOk(StatusCode code)
    {
        // OK is handled as one case of the switch. Every other case breaks out of the switch to
        // the final return false, so callers get true only for OK.
        switch (code) {    
            case StatusCode.OK:
                return true;
            // Not-open and closed missions only close their dialog and leave the player on the
            // current scene. Only the time-limited case below moves to another scene.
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
                    // Outside the time-limited window, closing the dialog loads the home scene
                    // with Home_Home, not the boot scene used for network errors.
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.Mission_MimtTimeOver, closeDialogOK =>
                        {
                            closeDialogOK();
                            SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneHome, TransitMode.Home_Home, false, false, null);
                        });
                }
                break;
            // Every status not listed above, including the ServiceUnavailable that Connect builds
            // for a transport failure, gets the generic network error dialog and a restart from
            // the boot top.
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
        // This has the same shape as IsMissionResponseOk: OK returns true, not-open and closed PvP
        // only close their dialog, and anything else sends the player back to boot.
        switch (code) {
            case StatusCode.OK:
                return true;
            case StatusCode.NotOpenPvp:
                if (SingleObject<CommonManager>.isInstance)
                {
                    // PvP_NotOpen is closed in place, so the screen that made the request stays
                    // active after the user confirms.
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
        // The gasha-specific cases call CommonManager.instance without the isInstance test that
        // the default branch uses. These callers therefore need a CommonManager to be present
        // whenever a gasha API is answered.
        switch (code) {
            // The four service-unavailable codes for rare, event, friend and step-up gasha share
            // the Gasha_Abolish dialog, and closing it reloads the gasha top scene.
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
                // The tutorial variant shows the same Gasha_Abolish dialog but returns to the boot
                // top instead of the gasha top.
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                    CommonManager.ConfirmDialogType.Gasha_Abolish, closeDialog =>
                    {
                        closeDialog();
                        SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top, false, false, null);
                    });
                break;
            case StatusCode.ServiceUnavailableGashaTicket :// チケット召喚機能停止エラー
                // For a stopped ticket gasha, the dialog only closes and no scene change follows.
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                    CommonManager.ConfirmDialogType.Gasha_Abolish, closeDialog =>
                    {
                        closeDialog();
                    });
                break;
            // OK sits among the other cases. Its position has no effect because switch cases are
            // matched by value, not by order.
            case StatusCode.OK:
                return true;
            case StatusCode.NotOpenGasha:
                // Closing the not-open dialog always returns to Gasha_Top, whatever
                // ticketList_state holds.
                SingleObject<CommonManager>.instance.OpenConfirmDialog(
                CommonManager.ConfirmDialogType.Gasha_NotOpen, closeDialogOK =>
                {
                        // ガシャトップに移動
                        closeDialogOK();
                    SingleObject<SceneManager>.instance.LoadScene(SceneList.SceneGacha, TransitMode.Gasha_Top, false, false, null);
                });
                break;
            // ticketList_state picks the return screen after a closed gasha. The default true
            // loads Gasha_Top, and passing false loads TicketGasha_Top in the same gasha scene.
            case StatusCode.ClosedGasha:
                {
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                    CommonManager.ConfirmDialogType.GashaClose, closeDialogOK =>
                    {
                        // 閉鎖されたらガシャトップに移動
                        closeDialogOK();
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
                // Only the generic fallback checks isInstance here. Without a CommonManager the
                // method still returns false, just without any dialog.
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
        // OK returns true. The cost-limit code shows a cost dialog, and everything else gets the
        // network error path.
        switch (code)
        {
            case StatusCode.OK:
                return true;
            case StatusCode.ExceedCharaTeamMissionCostLimit:
                // The team stays as it is: the connecting display of its upload closes before the dialog.
                SingleObject<CommonManager>.instance.ConnectClose();
                // The deck index is read from ExternalData each time. A value above 0 is passed to
                // the dialog as an extra argument; for example, index 2 opens Team_Mission_Cost
                // with 2. Zero or below opens the same dialog type without it.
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
                // Neither cost dialog loads a scene, so the player stays on the team screen after
                // closing it.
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
        // The list is built fresh on each call and returned empty when the step-up master is
        // missing or has no entries. startUpData itself is read without a null test, so StartUp
        // must have succeeded before this is called.
        List<StepupRareGashaData> resultStepUpRareData = new List<StepupRareGashaData>();
        if (startUpData.m_gasha_stepup == null || startUpData.m_gasha_stepup.Count < 1){
            return resultStepUpRareData;
        }

        // Each step-up master entry is first filtered by its open and end dates through
        // ExternalData.IsOpenDateTime. Entries outside their period are skipped before any user
        // progress is looked at.
        foreach (GashaStepupData stepUpData in startUpData.m_gasha_stepup.Values){
            //期間内確認
            if (!ed.IsOpenDateTime(stepUpData.op_date, stepUpData.ed_date)) { continue; }

            // Zero is a placeholder that TryParse overwrites. It only matters if parsing fails,
            // and in that case the entry is skipped anyway.
            uint gashaRareID = 0;

            // User progress is keyed by the step-up id written as a decimal string, so id 7 is
            // looked up under "7".
            ushort getKeyContent = stepUpData.gasha_stepup_id;
            // This reads whatever u_gasha_stepup the player data holds now. SetResGasha replaces
            // it after each gasha, so the next call sees updated counts.
            Dictionary<string, GashaUserStepupData> userStepUpData = ed.userInfo.playerData.u_gasha_stepup;

            // gasha_rare_ids is a comma-separated list giving one rare gasha per step. An empty
            // string splits into a single empty entry, which TryParse later rejects, so no item is
            // produced for that master.
            string[] arr_gasha_rare_ids = stepUpData.gasha_rare_ids.Split(',');
            if (arr_gasha_rare_ids.Length < 1){ continue; }

            //利用しているレアガシャIDを持ったデータを取得
            if (userStepUpData == null || userStepUpData.Count == 0 || !userStepUpData.ContainsKey(getKeyContent.ToString())){
                //初めての挑戦ならアドレス0番のレアガシャIDを抽出
                if(uint.TryParse(arr_gasha_rare_ids[0], out gashaRareID)){
                    // An id that parses but has no rare gasha master is dropped by the null check
                    // below, without logging.
                    GashaRareData gashaData = ed.GetRareGashaData(gashaRareID);
                    if(gashaData != null) {
                        // The whole id array is copied into the result along with the chosen
                        // step's rare data, so the screen can show every step and the loop limit.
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
                // stepup_count is the number of steps the user has already drawn in this step-up,
                // counted across all loops.
                int getStepupCount = userData.stepup_count;

                //上限値確認※ 値が0だとスキップする*
                //挑戦回数が上限回数を超えていたらスキップ
                if (stepUpData.loop_count_limit > 0 && getStepupCount >= (stepUpData.loop_count_limit * arr_gasha_rare_ids.Length)) {
                    continue;
                }

                //現在の挑戦回数に対しての余剰を引いて利用しているレアガシャIDを持ったデータを取得
                if(uint.TryParse(arr_gasha_rare_ids[getStepupCount % arr_gasha_rare_ids.Length], out gashaRareID)) {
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

        // Entries come out in the enumeration order of m_gasha_stepup. No sort is applied, and
        // skipped or unparsable entries are simply absent.
        return resultStepUpRareData;
    }//GetOpenGashaStepUp

    // 通信の結果エラー、エラープレートを表示
    public static bool IsJewelShopResponseOk(StatusCode code)
    {
        // OK returns true. Not-open and closed items stay on the shop, and any other failure
        // restarts from boot.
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
                    // A closed item reuses the JewelShop_NotOpen dialog type, so the player sees
                    // the same message as for an item that has not opened yet.
                    SingleObject<CommonManager>.instance.OpenConfirmDialog(
                        CommonManager.ConfirmDialogType.JewelShop_NotOpen, closeDialogOK =>
                        {
                            closeDialogOK();
                        });
                }
                break;
            case StatusCode.ServiceUnavailableShopJewel:
                // A stopped jewel shop reuses the Gasha_Abolish dialog and calls
                // CommonManager.instance without the isInstance test, so a CommonManager must
                // exist here.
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
        // The three league-specific failures all send the player home with Home_Home after the
        // dialog. They call CommonManager.instance without the isInstance test used by the default
        // branch.
        switch (code) {
            case StatusCode.OK:
                return true;
            case StatusCode.NotOpenRtpvp:
                // Not-open and closed share the Home_ResPvPOut dialog and the same return home.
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
                // A suspended real-time PvP reuses the Gasha_Abolish dialog but, unlike the gasha
                // cases, returns home.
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

            // Connect calls this for every OK response, because every response type derives from
            // CommonData. Both UserInfo calls run even for an empty id list, and only the telop
            // needs at least one id.
            if (data.achievement_id_list.Count > 0)
            {
                // 称号の情報をインセット
                SingleObject<TutorialManager>.instance.tpm.AddAchievementTelop(data.achievement_id_list);
            }
        }
    }

    #region AchievementGet
    /// <summary>
    /// Every request body constructor in this class calls SetCommonRequestBodyData first, so
    /// player_id and ssid are filled from UserInfo before the API-specific fields.
    /// </summary>
    public class AchievementGetRequestBodyData : CommonRequestBodyData
    {
        /// <summary>
        /// These ids are sent as given. AchievementGet uses the same list afterwards to mark the
        /// matching local achievements as received.
        /// </summary>
        public List<uint> achievement_id_list;
        public AchievementGetRequestBodyData(NetworkManager _nm, List<uint> _achievement_id_list)
        {
            this.SetCommonRequestBodyData(_nm);
            this.achievement_id_list = _achievement_id_list;
        }
    }

    /// <summary>
    /// AchievementGet's reply. Its box fields go to SetBoxCount, because the rewards arrive in the
    /// present box.
    /// </summary>
    [Serializable]
    public class ResAchievementGet : CommonData
    {
        public string box_hash;
        public uint box_count;
        public Dictionary<string, AchievementEventInfoData> achievement_event_info = new Dictionary<string, AchievementEventInfoData>();// 称号獲得時に付随データがあるならセットされる
    }
    
    #endregion AchievementGet

    #region AchievementList  
    /// <summary>
    /// Carries only the common fields. The server works out the list from the player id and ssid
    /// alone.
    /// </summary>
    public class AchievementListRequestBodyData : CommonRequestBodyData
    {
        public AchievementListRequestBodyData(NetworkManager _nm)
        {
            this.SetCommonRequestBodyData(_nm);
        }
    }
    /// <summary>
    /// AchievementList stores this whole object as UserInfo.achievementData, and AchievementGet
    /// later edits its entries in place.
    /// </summary>
    [Serializable]
    public class ResAchievementList : CommonData
    {
        /// <summary>
        /// Keyed by achievement id as a decimal string. AchievementGet looks entries up with
        /// id.ToString().
        /// </summary>
        public Dictionary<string, AchievementData> u_achievement;
    }
    #endregion AchievementList
    /// <summary>
    /// Carries only the common player id and ssid fields.
    /// </summary>
    public class AssetBundleCRCBodyData : CommonRequestBodyData
    {
        public AssetBundleCRCBodyData(NetworkManager _nm)
        {
            this.SetCommonRequestBodyData(_nm);
        }
    }

    /// <summary>
    /// Adds no members of its own. All its content comes from UserCaching.AssetBundleCaches.
    /// </summary>
    [Serializable]
    public class ResAssetBundleCRC : UserCaching.AssetBundleCaches
    {
    }
    /// <summary>
    /// The Auth body is built before the Auth reply arrives, so it carries whatever player id and
    /// ssid UserInfo holds at that moment; with no UserInfo, they stay 0 and null.
    /// </summary>
    public class AuthRequestBodyData : CommonRequestBodyData
    {
        public AuthRequestBodyData(NetworkManager _nm)
        {
            this.SetCommonRequestBodyData(_nm);
        }
    }
    /// <summary>
    /// Auth's reply. player_id is copied to UserInfo.playerId, and the whole object goes to
    /// UserInfo.SetAuthData, which is where later request bodies take the ssid from.
    /// </summary>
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
        /// <summary>
        /// Stays null when the server sends no present info, so readers must handle null.
        /// </summary>
        public PresentInfoData[] present_info = null;
    }
    public class DateRequestBodyData : CommonRequestBodyData
    {
        public DateRequestBodyData(NetworkManager _nm)
        {
            this.SetCommonRequestBodyData(_nm);
        }
    }
    /// <summary>
    /// Date passes this object both to SetBoxCount and to UserInfo.SetPlayerData. u_status is
    /// applied only when present.
    /// </summary>
    [Serializable]
    public class ResDate : CommonData
    {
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
    /// <summary>
    /// Carries only the common player id and ssid fields.
    /// </summary>
    public class MailRequestBodyData : CommonRequestBodyData
    {
        public MailRequestBodyData(NetworkManager _nm)
        {
            this.SetCommonRequestBodyData(_nm);
        }
    }
    /// <summary>
    /// Reply with the mail hash and the count of new mails.
    /// </summary>
    [Serializable]
    public class ResMail : CommonData
    {
        public string mail_hash;
        public ushort mail_new_count;
    }
  
    /// <summary>
    /// word starts as string.Empty, but the constructor always overwrites it with the argument, so
    /// a null argument sends null.
    /// </summary>
    public class NgWordRequestBodyData : CommonRequestBodyData
    {
        public string word = string.Empty;
        public NgWordRequestBodyData(NetworkManager _nm, string _word)
        {
            this.SetCommonRequestBodyData(_nm);
            this.word = _word;
        }
    }
   
    /// <summary>
    /// No fields of its own beyond CommonData, so only the status and common data of the reply are
    /// available.
    /// </summary>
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
    /// <summary>
    /// Holds the full player state. SetResGasha, SetResJewelShop, SetMissionResult and
    /// SetResTutorial later replace single dictionaries or fields of the instance stored in
    /// UserInfo, without fetching the whole player again.
    /// </summary>
    [Serializable]
    public class ResPlayer : CommonData
    {
        public string player_name;  // プレイヤー名
        public ulong public_id;      // 公開ID
        public int group_id;        // 配属グループ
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
        /// Step-up progress keyed by step-up id as a string. GetOpenGashaStepUp reads stepup_count
        /// from it to choose each step.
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
        /// <summary>
        /// Cleared to 0 by RtPvPResult after a won league tutorial CPU battle.
        /// </summary>
        public byte rtpvp_cpu_flag;
        public GashaTicketPossessData[] GetGashaTicketPossessDatas()
        {
            // Returns an empty array instead of null when no tickets arrived. Otherwise it copies
            // the values into a new array in dictionary order, so changing the array leaves
            // u_g_ticket untouched.
            return this.u_g_ticket == null ? new GashaTicketPossessData[]{} : this.u_g_ticket.Values.ToArray<GashaTicketPossessData>();
        }
    }
    public class StartUpRequestBodyData : CommonRequestBodyData
    {
        /// <summary>
        /// Filled by StartUp with UnityEngine.Random.Range(0, int.MaxValue), a fresh integer from 0
        /// up to int.MaxValue - 1 on every call.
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
        /// <summary>
        /// StartUp stores this object in startUpData. The step-up and Nekobaa methods read their
        /// master dictionaries from it, and StartUp copies m_rtpvp_open and the four campaign lists
        /// into ExternalData.
        /// </summary>
        public string base_url_apple_review = null;//!< レビュー用の  urlプレフィックス
        public string base_url_assetbundle = null;//!< 現在使用中のアセットバンドル通信用  urlプレフィックス
        public string url_store = null;                      //!< 課金用ストアのurl プラットホームに合わせる
        public string url_support = null;                    //!< お問合せ窓口 url
        public ushort chara_list_max_cap;                    //!< 保有キャラ枠 上限カウント
        public ushort friend_list_max_cap;                   //!< 支援者数 上限カウント
        public uint friend_point_max_cap;                    //!< フレンドポイント 上限カウント
        public ushort g_ticket_max_cap;                      //!< ガシャチケット所持上限 上限カウント
        public ushort[] mainte_function_status_code_list = new ushort[]{};// 停止中の機能確認  == MainteFunctionCond enum
        /// <summary>
        /// Each m_ dictionary below stays null when the server omits it. Readers in this class test
        /// for null before enumerating those they use.
        /// </summary>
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

    public partial class ResStartUp
    {
        /// <summary>
        /// Builds a new array each time, so callers can keep or change it without affecting
        /// m_g_ticket_expire.
        /// </summary>
        public GashaTicketExpireData[] GetGashaTicketExpireDatas()
        {
            // Returns an empty array rather than null when no ticket expiry master arrived.
            return this.m_g_ticket_expire == null ? new GashaTicketExpireData[]{} : this.m_g_ticket_expire.Values.ToArray<GashaTicketExpireData>();
        }
    }

    #region 通信共通
    /// <summary>全リクエスト共通のボディ</summary>
    public class CommonRequestBodyData
    {
        /// <summary>
        /// Stays 0 when UserInfo is missing, and also before Auth has stored an id.
        /// </summary>
        public ulong player_id;
        public string ssid;
        public void SetCommonRequestBodyData(NetworkManager _nm)
        {
            // With no UserInfo both fields keep their defaults, 0 and null. The ssid is copied
            // only when auth data exists, so a body built before Auth carries a null ssid.
            UserInfo userInfo = _nm.ed.userInfo;
            if (userInfo == null) { return; }
            this.player_id = userInfo.playerId;
            if (userInfo.authData != null)
            {
                this.ssid = userInfo.authData.ssid;
            }
        }
    }

    /// <summary>
    /// One HttpConnect is shared by all requests. Each call starts its own coroutine on this
    /// component, so several requests can be in flight at once.
    /// </summary>
    public HttpConnect hc = new HttpConnect();
    /// <summary>
    /// Set only by a successful StartUp. It stays null until then, and the Nekobaa methods return
    /// empty results while it is null.
    /// </summary>
    public ResStartUp startUpData;
    /// <summary>
    /// FriendList assigns the same response object to both this and requestListData, so both fields
    /// share one instance.
    /// </summary>
    public ResFriendList friendListData;
    public ResFriendList requestListData;
    public ResMailList mailListData;
    public ushort mail_new_count;
    /// <summary>
    /// Replaced on every successful Detail call, holding the last requested player's details.
    /// </summary>
    public ResDetail detailData;
    /// <summary>直前のガシャの応答 (結果画面がこの回のキャラを並べる)</summary>
    public ResGasha gashaData;

    /// <summary>
    /// Looks up the ExternalData singleton on every access instead of caching it, so it follows
    /// whatever instance exists at the time.
    /// </summary>
    private ExternalData ed { get { return SingleObject<ExternalData>.instance; } }
    /// <summary>
    /// Highest main revision seen in any reply. 0 means none seen yet, which CheckRevision treats
    /// as the baseline.
    /// </summary>
    private int mainRevision;
    private int assetbundleRevision;
    /// <summary>
    /// Stays true once set until ResetUpdateRevision is called, whichever later replies arrive.
    /// </summary>
    private bool isUpdateRevision;
    /// <summary>
    /// Replaced by every successful BoxGet, possibly with null, and cleared by ClearBoxExpired.
    /// </summary>
    private ulong[] boxExpired;
    /// <summary>
    /// Starting at DateTime.MinValue makes CheckRankingSelfUpdateTime true until the first
    /// successful RankingSelf.
    /// </summary>
    private DateTime rankingSelfUpdateTime = DateTime.MinValue;
    // 自分のランキングを取り直すまでの間隔（秒）
    private const int RankingSelfUpdateInterval = 300;

    /// <summary>
    /// API を呼ぶ。応答を T にして、成功なら _setData で保存してから _callback を呼ぶ。
    /// 通信できなかったときは _error があればそれを、無ければ ServiceUnavailable を持たせた応答で _callback を呼ぶ
    /// </summary>
    private void Connect<T>(string _api, CommonRequestBodyData _body, Action<T> _setData, Action<CommonData> _callback, Action<string> _error = null) where T : CommonData, new()
    {
        // The first lambda handles a reply body together with the dictionary HttpConnect supplies.
        // The second handles a failure text. Both run when the coroutine finishes, not before
        // Connect returns.
        StartCoroutine(hc.HttpRequest(_api, _body, (text, dic) =>
        {
            T res = null;
            try
            {
                // Malformed JSON is only logged as a warning, never rethrown. Execution continues
                // with a blank T so the caller still gets a callback.
                res = Newtonsoft.Json.JsonConvert.DeserializeObject<T>(text);
            }
            catch (Newtonsoft.Json.JsonException ex)
            {
                Debug.LogWarning(_api + ": " + ex.Message);
            }
            // A null or failed parse becomes new T(). BaseInitialize still receives the
            // dictionary, and the status it ends up with decides whether the stores below run.
            if (res == null) { res = new T(); }
            res.BaseInitialize(dic);
            // Only an OK status updates state, in this order: revision tracking, common
            // achievement data, then the API's own store. _callback runs afterwards, so it already
            // sees the stored data, and it runs for non-OK replies too.
            if ((StatusCode)res.status_code == StatusCode.OK)
            {
                CheckRevision(res);
                SetResCommonData(res);
                if (_setData != null) { _setData(res); }
            }
            if (_callback != null) { _callback(res); }
        },
        text =>
        {
            // On a transport failure with an _error handler, only that handler runs and _callback
            // is skipped. Without one, _callback gets a blank T with status ServiceUnavailable and
            // the text as error_message, which the Is...ResponseOk switches route to their
            // network-error default.
            Debug.LogWarning(_api + ": " + text);
            if (_error != null)
            {
                _error(text);
                return;
            }
            T res = new T();
            res.status_code = (int)StatusCode.ServiceUnavailable;
            res.error_message = text;
            if (_callback != null) { _callback(res); }
        }));
    }

    // 応答のリビジョンが上がっていたら更新ありとする
    private void CheckRevision(CommonData _res)
    {
        // A revision of 0 means nothing has been seen yet, so the first reply only sets the
        // baseline. For example: the first reply has main 5, giving no flag and storing 5; a later
        // reply with 6 sets the flag and stores 6; a reply with 4 changes nothing.
        if ((mainRevision != 0 && _res.main_revision > mainRevision) || (assetbundleRevision != 0 && _res.assetbundle_revision > assetbundleRevision))
        {
            isUpdateRevision = true;
        }
        // Mathf.Max keeps the highest value seen, so an older reply cannot lower the baseline and
        // cause a second change to be flagged.
        mainRevision = Mathf.Max(mainRevision, _res.main_revision);
        assetbundleRevision = Mathf.Max(assetbundleRevision, _res.assetbundle_revision);
    }

    /// <summary>通信中にデータの更新が入ったか</summary>
    public bool CheckRevisionUpdate()
    {
        // This reports only whether a higher revision has appeared since the last reset; it does
        // not say which revision changed.
        return isUpdateRevision;
    }

    public void ResetUpdateRevision()
    {
        // Clearing the flag does not reset the stored revisions, so later replies are still
        // compared against the highest values seen.
        isUpdateRevision = false;
    }

    // 応答の所持品変化をプレイヤーデータへ反映する
    private void SetItemSaveInfo(ItemSaveInfoData _data)
    {
        // Skipped when the reply has no save info or no player data has been loaded yet. Such
        // changes are not merged into UserInfo at all.
        if (_data != null && ed.userInfo.playerData != null)
        {
            ed.userInfo.SetItemSaveInfoData(_data);
        }
    }

    /// <summary>
    /// The body for APIs that need nothing beyond the player id and ssid.
    /// </summary>
    public class EmptyRequestBodyData : CommonRequestBodyData
    {
        public EmptyRequestBodyData(NetworkManager _nm)
        {
            this.SetCommonRequestBodyData(_nm);
        }
    }
    #endregion 通信共通

    #region StartUp
    public void StartUp(Action<CommonData> _callback, Action<Exception> _error = null)
    {
        // The StartUp body gets a new random hkey on every call. A supplied Exception handler is
        // adapted into Connect's string error, so its failure skips _callback; when none is given,
        // Connect reports ServiceUnavailable through _callback instead.
        Connect<ResStartUp>("StartUp", new StartUpRequestBodyData(this, UnityEngine.Random.Range(0, int.MaxValue)),
            res =>
            {
                // The master data is kept here first. The open periods and the four campaign lists
                // are then copied into ExternalData, where other code reads them.
                startUpData = res;
                // 開催期間とキャンペーンは ExternalData が持つ
                ed.m_rtpvp_open = res.m_rtpvp_open;
                ed.SetMissionCampaignListData(res.m_camp_mission);
                ed.SetGrowthCampaignListData(res.m_camp_growth);
                ed.SetPvPCampaignListData(res.m_camp_pvp);
                ed.SetRtPvPCampaignListData(res.m_camp_rtpvp);
            },
            _callback, _error == null ? (Action<string>)null : text => _error(new Exception(text)));
    }
    #endregion StartUp

    #region Auth / Player / Date
    // プレゼントボックスの件数を受け取る
    private void SetBoxCount(string _box_hash, uint _box_count)
    {
        // Creates an empty box list on first use. Only the hash and count are overwritten, so any
        // u_box loaded earlier by BoxList is kept.
        if (ed.userInfo.boxListData == null) { ed.userInfo.boxListData = new ResBoxList(); }
        ed.userInfo.boxListData.box_hash = _box_hash;
        ed.userInfo.boxListData.box_count = _box_count;
    }

    /// <summary>認証。プレイヤー ID と ssid は以後の全リクエストに載る</summary>
    public void Auth(Action<CommonData> _callback)
    {
        Connect<ResAuth>("Auth", new AuthRequestBodyData(this),
            res =>
            {
                // The player id is stored before SetAuthData, and from then on every request body
                // built by SetCommonRequestBodyData carries this id and the ssid from the auth
                // data.
                ed.userInfo.playerId = res.player_id;
                SetBoxCount(res.box_hash, res.box_count);
                ed.userInfo.SetAuthData(res);
            },
            _callback);
    }

    /// <summary>プレイヤーデータ一式</summary>
    public void Player(Action<CommonData> _callback)
    {
        // Replaces the player data with the whole reply, so dictionaries that earlier replies
        // merged in are superseded by the server's copy.
        Connect<ResPlayer>("Player", new PlayerRequestBodyData(this),
            res => { ed.userInfo.SetPlayerData(res); },
            _callback);
    }

    /// <summary>日付 (ログイン日数・プレゼント件数)</summary>
    public void Date(Action<CommonData> _callback)
    {
        // Updates the box count and, when present, the player status; then the whole Date reply is
        // handed to SetPlayerData.
        Connect<ResDate>("Date", new DateRequestBodyData(this),
            res =>
            {
                SetBoxCount(res.box_hash, res.box_count);
                if (res.u_status != null) { ed.userInfo.SetPlayerStatusData(res.u_status); }
                ed.userInfo.SetPlayerData(res);
            },
            _callback);
    }
    #endregion Auth / Player / Date

    #region Achievement
    public void AchievementList(Action<CommonData> _callback)
    {
        // The stored object is the reply itself, and AchievementGet later changes send_flag on its
        // entries.
        Connect<ResAchievementList>("AchievementList", new AchievementListRequestBodyData(this),
            res => { ed.userInfo.achievementData = res; },
            _callback);
    }

    public void AchievementGet(List<uint> _achievement_id_list, Action<CommonData> _callback)
    {
        // After an OK reply, the box count is refreshed and each requested achievement found
        // locally gets send_flag 1. Ids missing from u_achievement are silently skipped, and
        // nothing is marked on failure.
        Connect<ResAchievementGet>("AchievementGet", new AchievementGetRequestBodyData(this, _achievement_id_list),
            res =>
            {
                // 報酬はプレゼントボックスに入る
                SetBoxCount(res.box_hash, res.box_count);
                // 受け取った実績は受取済みにする
                foreach (uint id in _achievement_id_list)
                {
                    AchievementData achievement;
                    // The lookup key is the id as a decimal string, so achievement 12 is found
                    // under "12".
                    if (ed.userInfo.achievementData.u_achievement != null && ed.userInfo.achievementData.u_achievement.TryGetValue(id.ToString(), out achievement)) { achievement.send_flag = 1; }
                }
            },
            _callback);
    }
    #endregion Achievement

    #region Box
    [Serializable]
    public class ResBoxList : CommonData
    {
        public string box_hash;
        public uint box_count;
        /// <summary>
        /// Filled by BoxList and AddBox. SetBoxCount never changes it.
        /// </summary>
        public Dictionary<string, BoxData> u_box;
    }

    [Serializable]
    public class ResPublish : CommonData
    {
    }

    /// <summary>
    /// Carries the box numbers the player chose to receive.
    /// </summary>
    public class BoxGetRequestBodyData : CommonRequestBodyData
    {
        public List<ulong> box_no_list;
        public BoxGetRequestBodyData(NetworkManager _nm, List<ulong> _box_no_list)
        {
            this.SetCommonRequestBodyData(_nm);
            this.box_no_list = _box_no_list;
        }
    }

    [Serializable]
    public class ResBoxGet : CommonData
    {
        public ItemSaveInfoData item_save_info;
        /// <summary>受け取る前に期限切れになっていたプレゼントの番号</summary>
        public ulong[] expired_box_no_list;
    }

    public class AddBoxRequestBodyData : CommonRequestBodyData
    {
        public Dictionary<string, EventInfoData> item_list;
        public AddBoxRequestBodyData(NetworkManager _nm, Dictionary<string, EventInfoData> _item_list)
        {
            this.SetCommonRequestBodyData(_nm);
            this.item_list = _item_list;
        }
    }

    public void BoxList(Action<CommonData> _callback)
    {
        // Replaces the whole box list, including the hash and count that SetBoxCount set.
        Connect<ResBoxList>("BoxList", new EmptyRequestBodyData(this),
            res => { ed.userInfo.boxListData = res; },
            _callback);
    }

    public void BoxGet(List<ulong> _box_no_list, Action<CommonData> _callback)
    {
        // Applies the received items first, then keeps the expired numbers for the screen. That
        // list is overwritten on each OK reply, even with null when the server sends none.
        Connect<ResBoxGet>("BoxGet", new BoxGetRequestBodyData(this, _box_no_list),
            res =>
            {
                SetItemSaveInfo(res.item_save_info);
                boxExpired = res.expired_box_no_list;
            },
            _callback);
    }

    /// <summary>直前の受け取りで期限切れだったプレゼント番号</summary>
    public ulong[] GetBoxExpired()
    {
        // Returns the stored array itself, not a copy, and it may be null.
        return boxExpired;
    }

    /// <summary>
    /// Callers clear this after showing the expired presents, so the next screen does not show them
    /// again.
    /// </summary>
    public void ClearBoxExpired()
    {
        boxExpired = null;
    }

    public void AddBox(Dictionary<string, EventInfoData> _item_list, Action<CommonData> _callback)
    {
        // The AddBox reply is parsed as a full box list and replaces the stored one.
        Connect<ResBoxList>("AddBox", new AddBoxRequestBodyData(this, _item_list),
            res => { ed.userInfo.boxListData = res; },
            _callback);
    }
    #endregion Box

    #region Gasha
    /// <summary>
    /// Shared by the rare, event, friend and tutorial gasha calls. used is sent exactly as the
    /// caller passes it.
    /// </summary>
    public class GashaRequestBodyData : CommonRequestBodyData
    {
        public uint gasha_id;
        public uint play_count;
        public uint used;
        public GashaRequestBodyData(NetworkManager _nm, uint _gasha_id, uint _play_count, uint _used)
        {
            this.SetCommonRequestBodyData(_nm);
            this.gasha_id = _gasha_id;
            this.play_count = _play_count;
            this.used = _used;
        }
    }

    /// <summary>
    /// The base constructor fills the common fields and the gasha fields; only the step-up id is
    /// added here.
    /// </summary>
    public class StepUpGashaRequestBodyData : GashaRequestBodyData
    {
        public ushort gasha_stepup_id;
        public StepUpGashaRequestBodyData(NetworkManager _nm, ushort _gasha_stepup_id, uint _gasha_id, uint _play_count, uint _used)
            : base(_nm, _gasha_id, _play_count, _used)
        {
            this.gasha_stepup_id = _gasha_stepup_id;
        }
    }

    /// <summary>
    /// Uses ushort fields, unlike the uint fields of GashaRequestBodyData. The values are narrowed
    /// by the caller before they reach this constructor.
    /// </summary>
    public class TicketGashaRequestBodyData : CommonRequestBodyData
    {
        public ushort gasha_id;
        public ushort g_ticket_id;
        public ushort used;
        public TicketGashaRequestBodyData(NetworkManager _nm, ushort _gasha_id, ushort _g_ticket_id, ushort _used)
        {
            this.SetCommonRequestBodyData(_nm);
            this.gasha_id = _gasha_id;
            this.g_ticket_id = _g_ticket_id;
            this.used = _used;
        }
    }

    [Serializable]
    public class ResGasha : CommonData
    {
        public ItemSaveInfoData item_save_info;
        public Dictionary<string, GashaUserStepupData> u_gasha_stepup;
        public Dictionary<string, GashaRareCounterEachData> u_gasha_rare_counter_each;
    }

    // ガシャ結果をプレイヤーデータへ反映する
    private void SetResGasha(ResGasha _res)
    {
        // The reply is stored for the result screen before the player-data check, so it is
        // available even when the rest of this method returns early.
        gashaData = _res;
        SetItemSaveInfo(_res.item_save_info);
        if (ed.userInfo.playerData == null) { return; }
        // Each dictionary is replaced whole, and only when present. GetOpenGashaStepUp then reads
        // the new counts: for example, a count going from 4 to 5 over three steps moves the shown
        // step from index 1 to index 2.
        if (_res.u_gasha_stepup != null) { ed.userInfo.playerData.u_gasha_stepup = _res.u_gasha_stepup; }
        if (_res.u_gasha_rare_counter_each != null) { ed.userInfo.playerData.u_gasha_rare_counter_each = _res.u_gasha_rare_counter_each; }
        // Persists UserInfo once, after all three replacements, so they are saved together.
        ed.userInfo.Save();
    }

    public void RareGasha(uint _gasha_id, uint _play_count, uint _used, Action<CommonData> _callback)
    {
        // All six gasha calls share SetResGasha and Connect; they differ only in the API name and
        // the body type.
        Connect<ResGasha>("RareGasha", new GashaRequestBodyData(this, _gasha_id, _play_count, _used), SetResGasha, _callback);
    }

    public void EventGasha(uint _gasha_id, uint _play_count, uint _used, Action<CommonData> _callback)
    {
        Connect<ResGasha>("EventGasha", new GashaRequestBodyData(this, _gasha_id, _play_count, _used), SetResGasha, _callback);
    }

    public void FriendGasha(uint _gasha_id, uint _play_count, uint _used, Action<CommonData> _callback)
    {
        Connect<ResGasha>("FriendGasha", new GashaRequestBodyData(this, _gasha_id, _play_count, _used), SetResGasha, _callback);
    }

    public void TutorialGasha(uint _gasha_id, uint _play_count, uint _used, Action<CommonData> _callback)
    {
        Connect<ResGasha>("TutorialGasha", new GashaRequestBodyData(this, _gasha_id, _play_count, _used), SetResGasha, _callback);
    }

    public void StepUpGasha(ushort _gasha_stepup_id, uint _gasha_id, uint _play_count, uint _used, Action<CommonData> _callback)
    {
        Connect<ResGasha>("StepUpGasha", new StepUpGashaRequestBodyData(this, _gasha_stepup_id, _gasha_id, _play_count, _used), SetResGasha, _callback);
    }

    public void TicketGasha(ushort _gasha_id, ushort _g_ticket_id, ushort _used, Action<CommonData> _callback)
    {
        Connect<ResGasha>("TicketGasha", new TicketGashaRequestBodyData(this, _gasha_id, _g_ticket_id, _used), SetResGasha, _callback);
    }
    #endregion Gasha

    #region Friend
    [Serializable]
    public class ResFriendList : CommonData
    {
        /// <summary>
        /// One reply carries three lists. FriendList stores the object in both friendListData and
        /// requestListData.
        /// </summary>
        public Dictionary<string, FriendData> friend_list;
        public Dictionary<string, FriendData> request_list;
        public Dictionary<string, FriendData> accept_list;
    }

    [Serializable]
    public class ResMailList : CommonData
    {
        public Dictionary<string, MailData> u_mail;
        public Dictionary<string, PlayerData> player_list;
    }

    [Serializable]
    public class ResDetail : CommonData
    {
        public Dictionary<string, PlayerData> player_detail_list;
    }

    public class PlayerIdRequestBodyData : CommonRequestBodyData
    {
        public ulong partner_player_id;
        public PlayerIdRequestBodyData(NetworkManager _nm, ulong _partner_player_id)
        {
            this.SetCommonRequestBodyData(_nm);
            this.partner_player_id = _partner_player_id;
        }
    }

    public class CancelRequestBodyData : CommonRequestBodyData
    {
        /// <summary>
        /// cancel_type is sent as given; this class puts no meaning on its value.
        /// </summary>
        public byte cancel_type;
        public ulong[] partner_player_id_list;
        public CancelRequestBodyData(NetworkManager _nm, byte _cancel_type, ulong[] _partner_player_id_list)
        {
            this.SetCommonRequestBodyData(_nm);
            this.cancel_type = _cancel_type;
            this.partner_player_id_list = _partner_player_id_list;
        }
    }

    public class AcceptRequestBodyData : CommonRequestBodyData
    {
        public byte accept_flag;
        public ulong[] partner_player_id_list;
        public AcceptRequestBodyData(NetworkManager _nm, bool _is_accept, ulong[] _partner_player_id_list)
        {
            this.SetCommonRequestBodyData(_nm);
            // The bool is sent as a byte: 1 for accept, 0 for reject.
            this.accept_flag = (byte)(_is_accept ? 1 : 0);
            this.partner_player_id_list = _partner_player_id_list;
        }
    }

    public class SendRequestBodyData : CommonRequestBodyData
    {
        public ulong partner_player_id;
        public string message;
        public uint mission_id;
        public string lobby_id;
        public string room_password;
        public string region_code;
        public SendRequestBodyData(NetworkManager _nm, ulong _partner_player_id, string _message, uint _mission_id, string _lobby_id, string _room_password, string _region_code)
        {
            this.SetCommonRequestBodyData(_nm);
            this.partner_player_id = _partner_player_id;
            this.message = _message;
            this.mission_id = _mission_id;
            this.lobby_id = _lobby_id;
            this.room_password = _room_password;
            this.region_code = _region_code;
        }
    }

    public void FriendList(Action<CommonData> _callback)
    {
        Connect<ResFriendList>("FriendList", new EmptyRequestBodyData(this),
            res =>
            {
                // Both fields point to the same object, so a change through one is visible through
                // the other.
                friendListData = res;
                requestListData = res;
            },
            _callback);
    }

    /// <summary>フレンド申請</summary>
    public void Request(ulong _partner_player_id, Action<CommonData> _callback)
    {
        // Request, Cancel, Accept and Send parse only CommonData and pass no store, so a reply
        // changes only the revision tracking and common achievement data.
        Connect<CommonData>("Request", new PlayerIdRequestBodyData(this, _partner_player_id), null, _callback);
    }

    /// <summary>フレンド申請の取り消し</summary>
    public void Cancel(byte _cancel_type, ulong[] _partner_player_id_list, Action<CommonData> _callback)
    {
        Connect<CommonData>("Cancel", new CancelRequestBodyData(this, _cancel_type, _partner_player_id_list), null, _callback);
    }

    /// <summary>届いたフレンド申請の承認 (_is_accept) か拒否</summary>
    public void Accept(bool _is_accept, ulong[] _partner_player_id_list, Action<CommonData> _callback)
    {
        Connect<CommonData>("Accept", new AcceptRequestBodyData(this, _is_accept, _partner_player_id_list), null, _callback);
    }

    /// <summary>フレンドへ誘いのメールを送る</summary>
    public void Send(ulong _partner_player_id, string _message, uint _mission_id, string _lobby_id, string _room_password, string _region_code, Action<CommonData> _callback)
    {
        Connect<CommonData>("Send", new SendRequestBodyData(this, _partner_player_id, _message, _mission_id, _lobby_id, _room_password, _region_code), null, _callback);
    }

    public void Detail(ulong _partner_player_id, Action<CommonData> _callback)
    {
        // Only the last Detail reply is kept; a new request replaces the previous player's data.
        Connect<ResDetail>("Detail", new PlayerIdRequestBodyData(this, _partner_player_id),
            res => { detailData = res; },
            _callback);
    }
    #endregion Friend

    #region Mission
    public class StartSoloRequestBodyData : CommonRequestBodyData
    {
        public uint mission_id;
        public ushort[] item_id_list;
        public ulong support_player_id;
        public uint support_chara_id;
        public uint support_chara_level;
        public uint support_skill_level;
        public uint support_ability_count;
        public uint support_luck;
        public uint continue_count;
        public StartSoloRequestBodyData(NetworkManager _nm, uint _mission_id, ushort[] _item_id_list, ulong _support_player_id, uint _support_chara_id, uint _support_chara_level, uint _support_skill_level, uint _support_ability_count, uint _support_luck, uint _continue_count)
        {
            this.SetCommonRequestBodyData(_nm);
            this.mission_id = _mission_id;
            this.item_id_list = _item_id_list;
            this.support_player_id = _support_player_id;
            this.support_chara_id = _support_chara_id;
            this.support_chara_level = _support_chara_level;
            this.support_skill_level = _support_skill_level;
            this.support_ability_count = _support_ability_count;
            this.support_luck = _support_luck;
            this.continue_count = _continue_count;
        }
    }

    [Serializable]
    public class ResStartSolo : CommonData
    {
        public string hash;
        public PlayerStatusData u_status;
        public DropUnitData[] drop_unit_list;       // マップごとのドロップする敵
    }

    public class ResultSoloRequestBodyData : CommonRequestBodyData
    {
        public string hash;
        public uint[] clear_sub_mission_id_list;
        public uint turn_count;
        public ExcludeDropUnitData[] exclude_drop_unit_list;
        public ExcludeDropGemData[] exclude_drop_gem_list;
        public byte sroad_flag;             // 修練場のバトルのクリア(同じミッションの試練のクリアと分ける)
        public ResultSoloRequestBodyData(NetworkManager _nm, string _hash, uint[] _clear_sub_mission_id_list, uint _turn_count, ExcludeDropUnitData[] _exclude_drop_unit_list, ExcludeDropGemData[] _exclude_drop_gem_list)
        {
            this.SetCommonRequestBodyData(_nm);
            this.hash = _hash;
            this.clear_sub_mission_id_list = _clear_sub_mission_id_list;
            this.turn_count = _turn_count;
            this.exclude_drop_unit_list = _exclude_drop_unit_list;
            this.exclude_drop_gem_list = _exclude_drop_gem_list;
            // Computed when the body is built, from ExternalData.battleMode: 1 for a Tower battle
            // and 0 otherwise. The mode must be set before ResultSolo is called.
            this.sroad_flag = (byte)(_nm.ed.battleMode == GameConfig.BattleMode.Tower ? 1 : 0);
        }
    }

    [Serializable]
    public class ResResultSolo : CommonData
    {
        public ItemSaveInfoData item_save_info;
        public uint get_exp;                // 獲得経験値
        public uint get_coin;               // 獲得コイン
        public uint get_friend_point;       // 助っ人の報酬(フレンドポイント)
        public Dictionary<string, MissionData> u_mission;                           // クリアしたミッション
        public Dictionary<string, Dictionary<string, MissionSubData>> u_mission_sub; // 達成したサブミッション
        public Dictionary<string, SRoadData> u_sroad;                               // 修練場で踏破した階層
    }

    public void StartSolo(uint _mission_id, ushort[] _item_id_list, ulong _support_player_id, uint _support_chara_id, uint _support_chara_level, uint _support_skill_level, uint _support_ability_count, uint _support_luck, uint _continue_count, Action<CommonData> _callback)
    {
        Connect<ResStartSolo>("StartSolo", new StartSoloRequestBodyData(this, _mission_id, _item_id_list, _support_player_id, _support_chara_id, _support_chara_level, _support_skill_level, _support_ability_count, _support_luck, _continue_count),
            res =>
            {
                // The hash is stored for the later ResultSolo call. A null drop list becomes an
                // empty list, and UserInfo is saved after the status update.
                ed.userInfo.hash = res.hash;
                ed.userInfo.dropUnitsData = new List<DropUnitData>(res.drop_unit_list ?? new DropUnitData[0]);
                if (res.u_status != null) { ed.userInfo.SetPlayerStatusData(res.u_status); }
                ed.userInfo.Save();
            },
            _callback);
    }

    public void ResultSolo(string _hash, uint[] _clear_sub_mission_id_list, uint _turn_count, ExcludeDropUnitData[] _exclude_drop_unit_list, ExcludeDropGemData[] _exclude_drop_gem_list, Action<CommonData> _callback)
    {
        Connect<ResResultSolo>("ResultSolo", new ResultSoloRequestBodyData(this, _hash, _clear_sub_mission_id_list, _turn_count, _exclude_drop_unit_list, _exclude_drop_gem_list),
            res =>
            {
                // Items are applied first, then the stored mission hash is cleared, then clear
                // progress is merged and the result screen data built. That order lets
                // IsMissionClear see the merged missions.
                SetItemSaveInfo(res.item_save_info);
                ed.userInfo.ClearMissionHash();
                SetMissionResult(res);
            },
            _callback);
    }
    // 結果画面に渡す報酬(経験値・コイン・助っ人の報酬、拾ったユニットと初めて会ったユニット)と、クリア状況
    private void SetMissionResult(ResResultSolo _res)
    {
        // Each dictionary from the reply is merged only when both it and the player data exist,
        // and the player dictionary is created on first use.
        ResPlayer player = ed.userInfo.playerData;
        if (_res.u_mission != null && player != null)
        {
            if (player.u_mission == null) { player.u_mission = new Dictionary<string, MissionData>(); }
            // The merge is key by key. If the player has "101" and "102" and the reply carries
            // "102", entry 102 is replaced and 101 is kept.
            foreach (KeyValuePair<string, MissionData> pair in _res.u_mission) { player.u_mission[pair.Key] = pair.Value; }
        }
        if (_res.u_mission_sub != null && player != null)
        {
            if (player.u_mission_sub == null) { player.u_mission_sub = new Dictionary<string, Dictionary<string, MissionSubData>>(); }
            foreach (KeyValuePair<string, Dictionary<string, MissionSubData>> pair in _res.u_mission_sub) { player.u_mission_sub[pair.Key] = pair.Value; }
        }
        if (_res.u_sroad != null && player != null)
        {
            if (player.u_sroad == null) { player.u_sroad = new Dictionary<string, SRoadData>(); }
            foreach (KeyValuePair<string, SRoadData> pair in _res.u_sroad) { player.u_sroad[pair.Key] = pair.Value; }
        }
        // The mission id comes from ExternalData, not from the reply. isClear is computed after
        // the merge above, so it reflects this result.
        ed.missionResultData = new ExternalData.MissionResultData
        {
            missionId = ed.missionId,
            getExp = _res.get_exp,
            getCoin = _res.get_coin,
            getFriendPoint = _res.get_friend_point,
            isClear = ed.IsMissionClear(ed.missionId),
        };
        // The list is reset before the save info is checked, so when no characters were gained the
        // result screen sees an empty list, never the previous mission's drops.
        ed.dropResultDataList = new List<ExternalData.DropResultData>();
        ItemSaveInfoData save = _res.item_save_info;
        if (save == null || save.u_chara == null) { return; }
        foreach (CharaData chara in save.u_chara.Values)
        {
            // A character is marked new when its chara_id appears as a key in this reply's
            // u_chara_book. For example, chara 305 is new only if "305" is in that dictionary.
            ed.dropResultDataList.Add(new ExternalData.DropResultData
            {
                charaData = chara,
                unit = ed.GetUnit(chara.chara_id),
                isNew = save.u_chara_book != null && save.u_chara_book.ContainsKey(chara.chara_id.ToString()),
            });
        }
    }
    #endregion Mission

    #region Team
    /// <summary>
    /// Generic over the team entry type, so one body class serves mission, PvP and real-time PvP
    /// teams.
    /// </summary>
    public class TeamRequestBodyData<T> : CommonRequestBodyData
    {
        public Dictionary<string, T> team_list;
        public TeamRequestBodyData(NetworkManager _nm, Dictionary<string, T> _team_list)
        {
            this.SetCommonRequestBodyData(_nm);
            this.team_list = _team_list;
        }
    }

    public void TeamMission(Dictionary<string, CharaTeamMissionData> _team_list, Action<CommonData> _callback, Action<string> _error = null)
    {
        // The three team uploads pass _error through. When it is supplied, a transport failure
        // skips _callback and ServiceUnavailable is never reported.
        Connect<CommonData>("TeamMission", new TeamRequestBodyData<CharaTeamMissionData>(this, _team_list), null, _callback, _error);
    }

    public void TeamPvP(Dictionary<string, CharaTeamPvPData> _team_list, Action<CommonData> _callback, Action<string> _error = null)
    {
        Connect<CommonData>("TeamPvP", new TeamRequestBodyData<CharaTeamPvPData>(this, _team_list), null, _callback, _error);
    }

    public void TeamRtPvP(Dictionary<string, CharaTeamLeagueData> _team_list, Action<CommonData> _callback, Action<string> _error = null)
    {
        Connect<CommonData>("TeamRtPvP", new TeamRequestBodyData<CharaTeamLeagueData>(this, _team_list), null, _callback, _error);
    }
    #endregion Team

    #region RtPvP
    public class RtPvPRequestBodyData : CommonRequestBodyData
    {
        public uint season_id;
        public uint title_id;
        public ulong opponent_player_id;
        public string hash;
        public byte ranking_flag;
        public RtPvPRequestBodyData(NetworkManager _nm, uint _season_id = 0, uint _title_id = 0, ulong _opponent_player_id = 0, string _hash = null, byte _ranking_flag = 0)
        {
            // Unused fields keep the defaults 0 and null, so one body type covers every RtPvP call
            // with only the relevant values filled.
            this.SetCommonRequestBodyData(_nm);
            this.season_id = _season_id;
            this.title_id = _title_id;
            this.opponent_player_id = _opponent_player_id;
            this.hash = _hash;
            this.ranking_flag = _ranking_flag;
        }
    }

    public class ModRtPvPRequestBodyData : CommonRequestBodyData
    {
        public uint season_id;
        public uint win_count;
        public uint lose_count;
        public uint draw_count;
        public uint wins_count;
        public uint title_pt;
        public uint title_id;
        public uint ranking_pt;
        public uint loses_count;
        public byte draw_choice_flag;
        public ModRtPvPRequestBodyData(NetworkManager _nm, uint _season_id, uint _win_count, uint _lose_count, uint _draw_count, uint _wins_count, uint _title_pt, uint _title_id, uint _ranking_pt, uint _loses_count, byte _draw_choice_flag)
        {
            // Every count and point is sent exactly as the caller passes it, without checks here.
            this.SetCommonRequestBodyData(_nm);
            this.season_id = _season_id;
            this.win_count = _win_count;
            this.lose_count = _lose_count;
            this.draw_count = _draw_count;
            this.wins_count = _wins_count;
            this.title_pt = _title_pt;
            this.title_id = _title_id;
            this.ranking_pt = _ranking_pt;
            this.loses_count = _loses_count;
            this.draw_choice_flag = _draw_choice_flag;
        }
    }

    /// <summary>バトルの結果報告(結果・降参・ターン・コンボ・GetLeagueResultInfo の内訳)</summary>
    public class RtPvPResultRequestBodyData : CommonRequestBodyData
    {
        public uint season_id;
        public string hash;
        public uint result;
        public uint giveup;
        public uint turn;
        public uint combo;
        public string result_info;
        /// <summary>
        /// All values are read from the opponent data when the body is built, so they must be set
        /// before RtPvPResult is called.
        /// </summary>
        public RtPvPResultRequestBodyData(NetworkManager _nm, UserInfo.OpponentPlayerData _data, string _hash, string _result_info)
        {
            this.SetCommonRequestBodyData(_nm);
            this.season_id = _data.seasonId;
            this.hash = _hash;
            this.result = _data.leagueResultType;
            this.giveup = _data.giveupType;
            this.turn = _data.turn;
            this.combo = _data.combo;
            this.result_info = _result_info;
        }
    }

    [Serializable]
    public class ResRtPvPTop : CommonData
    {
        public Dictionary<string, RtPvPData> u_rtpvp;
    }

    [Serializable]
    public class ResRtPvPResult : ResRtPvPTop
    {
        public PlayerStatusData u_status;
    }

    /// <summary>バトル開始の応答: 勝ち・負け・引き分けそれぞれで得るもの</summary>
    [Serializable]
    public class ResRtPvPStart : CommonData
    {
        public WinResultInfoData win_result_info;
        public LoseResultInfoData lose_result_info;
        public DrawResultInfoData draw_result_info;
    }

    [Serializable]
    public class ResRtPvPLogCurrent : CommonData
    {
        public Dictionary<string, RtPvPLogCurrentData> log_list;
    }

    [Serializable]
    public class ResRtPvPPracticeLogCurrent : ResRtPvPLogCurrent
    {
        public RtPvPPracticeData u_rtpvp_practice;                              // フレンド対戦の成績
    }

    [Serializable]
    public class ResRtPvPLogPast : CommonData
    {
        public Dictionary<string, RtPvPLogPastData> log_list;
    }

    [Serializable]
    public class ResRtPvPRankingLogList : CommonData
    {
        public Dictionary<string, RtPvPOpenData> log_list;
    }

    [Serializable]
    public class ResRtPvPRanking : CommonData
    {
        public Dictionary<string, RtPvPRankingData> ranking_list;
    }

    public void RtPvPTop(uint _season_id, bool _with_ranking, Action<CommonData> _callback)
    {
        // The bool is sent as ranking_flag 1 or 0. u_rtpvp is replaced only when the reply
        // includes it.
        Connect<ResRtPvPTop>("RtPvPTop", new RtPvPRequestBodyData(this, _season_id, 0, 0, null, (byte)(_with_ranking ? 1 : 0)),
            res => { if (res.u_rtpvp != null) { ed.u_rtpvp = res.u_rtpvp; } },
            _callback);
    }

    public void ModRtPvP(uint _season_id, uint _win_count, uint _lose_count, uint _draw_count, uint _wins_count, uint _title_pt, uint _title_id, uint _ranking_pt, uint _loses_count, byte _draw_choice_flag, Action<CommonData> _callback)
    {
        // The reply is parsed as an RtPvPTop and applied the same way, so the server's updated
        // records replace the local ones.
        Connect<ResRtPvPTop>("ModRtPvP", new ModRtPvPRequestBodyData(this, _season_id, _win_count, _lose_count, _draw_count, _wins_count, _title_pt, _title_id, _ranking_pt, _loses_count, _draw_choice_flag),
            res => { if (res.u_rtpvp != null) { ed.u_rtpvp = res.u_rtpvp; } },
            _callback);
    }

    public void RtPvPLogCurrent(uint _season_id, Action<CommonData> _callback)
    {
        // A missing log list becomes an empty dictionary, so readers never get null after an OK
        // reply.
        Connect<ResRtPvPLogCurrent>("RtPvPLogCurrent", new RtPvPRequestBodyData(this, _season_id),
            res => { ed.logListCurrent = res.log_list ?? new Dictionary<string, RtPvPLogCurrentData>(); },
            _callback);
    }

    public void RtPvPPracticeLogCurrent(Action<CommonData> _callback)
    {
        // Practice logs and practice record both fall back to new empty objects when missing.
        Connect<ResRtPvPPracticeLogCurrent>("RtPvPPracticeLogCurrent", new RtPvPRequestBodyData(this),
            res => { ed.logListFriendBattle = res.log_list ?? new Dictionary<string, RtPvPLogCurrentData>(); ed.u_rtpvpPractice = res.u_rtpvp_practice ?? new RtPvPPracticeData(); },
            _callback);
    }

    public void RtPvPLogPast(Action<CommonData> _callback)
    {
        Connect<ResRtPvPLogPast>("RtPvPLogPast", new RtPvPRequestBodyData(this),
            res => { ed.logListPast = res.log_list ?? new Dictionary<string, RtPvPLogPastData>(); },
            _callback);
    }

    public void RtPvPRankingLogList(Action<CommonData> _callback)
    {
        Connect<ResRtPvPRankingLogList>("RtPvPRankingLogList", new RtPvPRequestBodyData(this),
            res => { ed.rRankigLogList = res.log_list ?? new Dictionary<string, RtPvPOpenData>(); },
            _callback);
    }

    /// <summary>称号別ランキング（上位）</summary>
    public void RtPvPTRankingTotal(uint _season_id, uint _title_id, Action<CommonData> _callback)
    {
        // Each of the four ranking calls fills its own ExternalData field, with an empty
        // dictionary when the reply has no list.
        Connect<ResRtPvPRanking>("RtPvPTRankingTotal", new RtPvPRequestBodyData(this, _season_id, _title_id),
            res => { ed.tRankingTotalList = res.ranking_list ?? new Dictionary<string, RtPvPRankingData>(); },
            _callback);
    }

    /// <summary>称号別ランキング（自分の周り）</summary>
    public void RtPvPTRankingAround(uint _season_id, uint _title_id, Action<CommonData> _callback)
    {
        Connect<ResRtPvPRanking>("RtPvPTRankingAround", new RtPvPRequestBodyData(this, _season_id, _title_id),
            res => { ed.tRankingAroundList = res.ranking_list ?? new Dictionary<string, RtPvPRankingData>(); },
            _callback);
    }

    /// <summary>全体ランキング（上位）</summary>
    public void RtPvPRRankingTotal(uint _season_id, Action<CommonData> _callback)
    {
        Connect<ResRtPvPRanking>("RtPvPRRankingTotal", new RtPvPRequestBodyData(this, _season_id),
            res => { ed.rRankingTotalList = res.ranking_list ?? new Dictionary<string, RtPvPRankingData>(); },
            _callback);
    }

    /// <summary>全体ランキング（自分の周り）</summary>
    public void RtPvPRRankingAround(uint _season_id, Action<CommonData> _callback)
    {
        Connect<ResRtPvPRanking>("RtPvPRRankingAround", new RtPvPRequestBodyData(this, _season_id),
            res => { ed.rRankingAroundList = res.ranking_list ?? new Dictionary<string, RtPvPRankingData>(); },
            _callback);
    }

    public void RtPvPStartHost(uint _season_id, ulong _opponent_player_id, string _hash, Action<CommonData> _callback, Action _error = null)
    {
        // The parameterless error handler is adapted by discarding the failure text. When it is
        // given, _callback does not run on a transport failure.
        Connect<ResRtPvPStart>("RtPvPStartHost", new RtPvPRequestBodyData(this, _season_id, 0, _opponent_player_id, _hash), SetResultInfo, _callback,
            _error == null ? (Action<string>)null : text => _error());
    }

    public void RtPvPStartGuest(uint _season_id, Action<CommonData> _callback)
    {
        Connect<ResRtPvPStart>("RtPvPStartGuest", new RtPvPRequestBodyData(this, _season_id), SetResultInfo, _callback);
    }

    // 結果画面が結果に合わせて読む、勝ち・負け・引き分けの獲得内訳
    private void SetResultInfo(ResRtPvPStart _res)
    {
        // Each of the three breakdowns falls back to a new empty object, so the result screen can
        // read whichever outcome occurs without null checks.
        ed.win_result_info = _res.win_result_info ?? new WinResultInfoData();
        ed.lose_result_info = _res.lose_result_info ?? new LoseResultInfoData();
        ed.draw_result_info = _res.draw_result_info ?? new DrawResultInfoData();
    }

    /// <summary>残してあるバトルの結果(SetLeagueResultData)と内訳を報告し、届いたら消す</summary>
    public void RtPvPResult(Action<CommonData> _callback)
    {
        // The body is built now from the stored opponent data, the mission hash and
        // GetLeagueResultInfo. The values sent are those held at the moment of the call.
        Connect<ResRtPvPResult>("RtPvPResult", new RtPvPResultRequestBodyData(this, ed.userInfo.opponentPlayerData, ed.userInfo.hash, ed.GetLeagueResultInfo()),
            res =>
            {
                if (res.u_rtpvp != null) { ed.u_rtpvp = res.u_rtpvp; }
                if (res.u_status != null) { ed.userInfo.SetPlayerStatusData(res.u_status); }
                // A won tutorial CPU battle clears the player's flag on the server: the league opens through its unlock page.
                if (ed.isTargetLeagueTutorialBattle && ed.userInfo.opponentPlayerData.leagueResultType == 1) { ed.userInfo.playerData.rtpvp_cpu_flag = 0; ed.userInfo.isLeagueOpenState = true; }
                // The stored result is deleted only inside this OK-only store. After a failed call
                // it stays, so a later RtPvPResult sends it again.
                ed.DeleteLeagueResultData();
                // Both match histories, league and friend battle, are cleared together once the
                // result has been accepted.
                ed.leagueRecordMatchingInfos.Clear(); ed.leagueFriendBattleRecordMatchingInfos.Clear();
            },
            _callback);
    }

    public void RtPvPPracticeStartHost(ulong _opponent_player_id, string _hash, Action<CommonData> _callback, Action _error = null)
    {
        // The practice start sends season 0 and title 0 with the opponent and hash. It stores
        // nothing beyond the common data.
        Connect<CommonData>("RtPvPPracticeStartHost", new RtPvPRequestBodyData(this, 0, 0, _opponent_player_id, _hash), null, _callback,
            _error == null ? (Action<string>)null : text => _error());
    }

    public void RtPvPPracticeStartGuest(Action<CommonData> _callback)
    {
        Connect<CommonData>("RtPvPPracticeStartGuest", new RtPvPRequestBodyData(this), null, _callback);
    }
    #endregion RtPvP

    #region PvP
    public class PvPRequestBodyData : CommonRequestBodyData
    {
        public uint pvp_id;
        public PvPRequestBodyData(NetworkManager _nm, uint _pvp_id)
        {
            this.SetCommonRequestBodyData(_nm);
            this.pvp_id = _pvp_id;
        }
    }

    [Serializable]
    public class ResRankingSelf : CommonData
    {
        public uint ranking;
    }

    /// <summary>自分のランキングを取り直す時期か</summary>
    public bool CheckRankingSelfUpdateTime()
    {
        // True when at least 300 seconds have passed since the last successful RankingSelf. If the
        // update happened at time t, t+299s gives false and t+300s gives true; the initial
        // MinValue makes it true at once.
        return (DateTime.Now - rankingSelfUpdateTime).TotalSeconds >= RankingSelfUpdateInterval;
    }

    public void RankingSelf(uint _pvp_id, Action<CommonData> _callback)
    {
        Connect<ResRankingSelf>("RankingSelf", new PvPRequestBodyData(this, _pvp_id),
            res =>
            {
                // The rank is saved to UserInfo and the timestamp refreshed only on an OK reply,
                // so a failed call leaves the next check true.
                ed.userInfo.SavePvPRanking(res.ranking);
                rankingSelfUpdateTime = DateTime.Now;
            },
            _callback);
    }
    #endregion PvP

    #region Shop
    public class JewelShopRequestBodyData : CommonRequestBodyData
    {
        public uint jewel_shop_id;
        public JewelShopRequestBodyData(NetworkManager _nm, uint _jewel_shop_id)
        {
            this.SetCommonRequestBodyData(_nm);
            this.jewel_shop_id = _jewel_shop_id;
        }
    }

    [Serializable]
    public class ResJewelShop : CommonData
    {
        public ItemSaveInfoData item_save_info;
        public Dictionary<string, JewelShopData> u_jewel_shop;
        public Dictionary<string, JewelShopLimitedData> u_jewel_shop_limited;
        public Dictionary<string, JewelLimitedData> u_jewel_limited;
    }

    // ショップの購入状況をプレイヤーデータへ反映する
    private void SetResJewelShop(ResJewelShop _res)
    {
        // Items are applied first. Each purchase dictionary is then replaced only when present,
        // and UserInfo is saved once at the end.
        SetItemSaveInfo(_res.item_save_info);
        if (ed.userInfo.playerData == null) { return; }
        if (_res.u_jewel_shop != null) { ed.userInfo.playerData.u_jewel_shop = _res.u_jewel_shop; }
        if (_res.u_jewel_shop_limited != null) { ed.userInfo.playerData.u_jewel_shop_limited = _res.u_jewel_shop_limited; }
        if (_res.u_jewel_limited != null) { ed.userInfo.playerData.u_jewel_limited = _res.u_jewel_limited; }
        ed.userInfo.Save();
    }

    public void JewelShopList(Action<CommonData> _callback)
    {
        // List, normal purchase and limited purchase all share SetResJewelShop.
        Connect<ResJewelShop>("JewelShopList", new EmptyRequestBodyData(this), SetResJewelShop, _callback);
    }

    public void JewelShop(uint _jewel_shop_id, Action<CommonData> _callback)
    {
        Connect<ResJewelShop>("JewelShop", new JewelShopRequestBodyData(this, _jewel_shop_id), SetResJewelShop, _callback);
    }

    public void JewelShopLimited(uint _jewel_shop_limited_id, Action<CommonData> _callback)
    {
        // The limited id travels in the jewel_shop_id field, because the body class is shared with
        // JewelShop.
        Connect<ResJewelShop>("JewelShopLimited", new JewelShopRequestBodyData(this, _jewel_shop_limited_id), SetResJewelShop, _callback);
    }

    [Serializable]
    public class ResShopExtend : CommonData
    {
        public PlayerStatusData u_status;
    }

    /// <summary>キャラ枠拡張</summary>
    public void ShopCharaList(Action<CommonData> _callback)
    {
        // Both slot extensions apply the returned status directly to the player.
        Connect<ResShopExtend>("ShopCharaList", new EmptyRequestBodyData(this),
            res => { ed.userInfo.SetPlayerStatusData(res.u_status); },
            _callback);
    }

    /// <summary>フレンド枠拡張</summary>
    public void ShopFriendList(Action<CommonData> _callback)
    {
        Connect<ResShopExtend>("ShopFriendList", new EmptyRequestBodyData(this),
            res => { ed.userInfo.SetPlayerStatusData(res.u_status); },
            _callback);
    }
    #endregion Shop

    #region Chara
    public class CharaGrowthRequestBodyData : CommonRequestBodyData
    {
        public ulong base_chara_no;
        public ulong[] material_chara_no_list;
        public Dictionary<string, CharaMaterialData> material_list;
        public uint cost;
        public uint[] camp_growth_id_list;
        public CharaGrowthRequestBodyData(NetworkManager _nm, ulong _base_chara_no, ulong[] _material_chara_no_list, Dictionary<string, CharaMaterialData> _material_list, uint _cost, uint[] _camp_growth_id_list)
        {
            this.SetCommonRequestBodyData(_nm);
            this.base_chara_no = _base_chara_no;
            this.material_chara_no_list = _material_chara_no_list;
            this.material_list = _material_list;
            this.cost = _cost;
            this.camp_growth_id_list = _camp_growth_id_list;
        }
    }

    public class SaleRequestBodyData : CommonRequestBodyData
    {
        public ulong[] chara_no_list;
        public Dictionary<string, CharaMaterialData> material_list;
        public uint coin;
        public SaleRequestBodyData(NetworkManager _nm, ulong[] _chara_no_list, Dictionary<string, CharaMaterialData> _material_list, uint _coin)
        {
            this.SetCommonRequestBodyData(_nm);
            this.chara_no_list = _chara_no_list;
            this.material_list = _material_list;
            this.coin = _coin;
        }
    }

    [Serializable]
    public class ResItemSaveInfo : CommonData
    {
        public ItemSaveInfoData item_save_info;
    }

    public void CharaGrowth(ulong _base_chara_no, ulong[] _material_chara_no_list, Dictionary<string, CharaMaterialData> _material_list, uint _cost, uint[] _camp_growth_id_list, Action<CommonData> _callback)
    {
        // The base character is read before SetItemSaveInfo applies the reply, and again after it.
        // The before and after pair is handed to MixResultData for the result screen.
        Connect<ResItemSaveInfo>("CharaGrowth", new CharaGrowthRequestBodyData(this, _base_chara_no, _material_chara_no_list, _material_list, _cost, _camp_growth_id_list),
            res =>
            {
                // 合成前と合成後のベースキャラを結果画面用に残す
                CharaData before = ed.GetPlayerCharaData(_base_chara_no);
                SetItemSaveInfo(res.item_save_info);
                ExternalData.MixResultData mixResult = new ExternalData.MixResultData();
                mixResult.SetCharaData(before, ed.GetPlayerCharaData(_base_chara_no));
                ed.mixResultData = mixResult;
            },
            _callback);
    }

    public void Sale(ulong[] _chara_no_list, Dictionary<string, CharaMaterialData> _material_list, uint _coin, Action<CommonData> _callback)
    {
        // Sale only applies the returned save info. The coin value sent is whatever the caller
        // computed.
        Connect<ResItemSaveInfo>("Sale", new SaleRequestBodyData(this, _chara_no_list, _material_list, _coin),
            res => { SetItemSaveInfo(res.item_save_info); },
            _callback);
    }
    #endregion Chara

    #region Tutorial
    public class TutorialRequestBodyData : CommonRequestBodyData
    {
        public uint tutorial_id;
        public TutorialRequestBodyData(NetworkManager _nm, uint _tutorial_id)
        {
            this.SetCommonRequestBodyData(_nm);
            this.tutorial_id = _tutorial_id;
        }
    }

    [Serializable]
    public class ResTutorial : CommonData
    {
        public int tutorial_id;
    }

    private void SetResTutorial(ResTutorial _res)
    {
        if (ed.userInfo.playerData == null) { return; }
        // The server's tutorial id overwrites the local one, whatever value the request sent, and
        // is then saved.
        ed.userInfo.playerData.tutorial_id = _res.tutorial_id;
        ed.userInfo.Save();
    }

    public void Tutorial(uint _tutorial_id, Action<CommonData> _callback)
    {
        Connect<ResTutorial>("Tutorial", new TutorialRequestBodyData(this, _tutorial_id), SetResTutorial, _callback);
    }
    #endregion Tutorial

    #region Debug
    // デバッグ用 API はサーバーの値を書き換え、書き換え後のプレイヤーデータを返す
    public class DebugRequestBodyData : CommonRequestBodyData
    {
        /// <summary>
        /// type and value1 to value3 are general slots. Each debug method chooses which of its
        /// arguments goes into which slot.
        /// </summary>
        public uint type;
        public uint value1;
        public uint value2;
        public uint value3;
        public uint[] values;
        /// <summary>
        /// Typed as object, so any dictionary can be assigned and serialized as it stands.
        /// </summary>
        public object data_list;
        public DebugRequestBodyData(NetworkManager _nm, uint _type = 0, uint _value1 = 0, uint _value2 = 0, uint _value3 = 0)
        {
            this.SetCommonRequestBodyData(_nm);
            this.type = _type;
            this.value1 = _value1;
            this.value2 = _value2;
            this.value3 = _value3;
        }
    }

    private void DebugConnect(string _api, DebugRequestBodyData _body, Action<CommonData> _callback)
    {
        // Every debug call that uses this parses the reply as a full ResPlayer and replaces the
        // player data with it.
        Connect<ResPlayer>(_api, _body,
            res => { ed.userInfo.SetPlayerData(res); },
            _callback);
    }

    public void ModPlayerRank(uint _player_rank, Action<CommonData> _callback)
    {
        DebugConnect("ModPlayerRank", new DebugRequestBodyData(this, 0, _player_rank), _callback);
    }

    public void AddPlayerExp(uint _exp, Action<CommonData> _callback)
    {
        DebugConnect("AddPlayerExp", new DebugRequestBodyData(this, 0, _exp), _callback);
    }

    public void ModStamina(uint _stamina, Action<CommonData> _callback)
    {
        DebugConnect("ModStamina", new DebugRequestBodyData(this, 0, _stamina), _callback);
    }

    public void ModPvPEnergy(uint _pvp_energy, Action<CommonData> _callback)
    {
        DebugConnect("ModPvPEnergy", new DebugRequestBodyData(this, 0, _pvp_energy), _callback);
    }

    public void ModItem(uint _item_type, uint _num, Action<CommonData> _callback)
    {
        // The item type goes into type and the amount into value1. ModPvPPoint and ModPvPWinLose
        // likewise use type for the PvP id.
        DebugConnect("ModItem", new DebugRequestBodyData(this, _item_type, _num), _callback);
    }

    public void ModLoginCount(uint _total, uint _continuity, Action<CommonData> _callback)
    {
        // The total count goes into value1 and the continuity count into value2.
        DebugConnect("ModLoginCount", new DebugRequestBodyData(this, 0, _total, _continuity), _callback);
    }

    public void ModPvPPoint(uint _pvp_id, uint _point, Action<CommonData> _callback)
    {
        DebugConnect("ModPvPPoint", new DebugRequestBodyData(this, _pvp_id, _point), _callback);
    }

    public void ModPvPWinLose(uint _pvp_id, uint _win, uint _lose, Action<CommonData> _callback)
    {
        DebugConnect("ModPvPWinLose", new DebugRequestBodyData(this, _pvp_id, _win, _lose), _callback);
    }

    public void ModGashaStepUpCount(uint _count, Action<CommonData> _callback)
    {
        DebugConnect("ModGashaStepUpCount", new DebugRequestBodyData(this, 0, _count), _callback);
    }

    public void ResetGasha(Action<CommonData> _callback)
    {
        DebugConnect("ResetGasha", new DebugRequestBodyData(this), _callback);
    }

    public void ModTutorial(uint _tutorial_id, Action<CommonData> _callback)
    {
        DebugConnect("ModTutorial", new DebugRequestBodyData(this, 0, _tutorial_id), _callback);
    }

    public void AddSupportPassive(uint[] _points, Action<CommonData> _callback)
    {
        // The points array is sent in values, and the numeric slots stay 0.
        DebugRequestBodyData body = new DebugRequestBodyData(this);
        body.values = _points;
        DebugConnect("AddSupportPassive", body, _callback);
    }

    public void AddChara(Dictionary<string, EventInfoData> _chara_list, Action<CommonData> _callback)
    {
        DebugRequestBodyData body = new DebugRequestBodyData(this);
        body.data_list = _chara_list;
        DebugConnect("AddChara", body, _callback);
    }

    public void ModChara(Dictionary<string, CharaData> _chara_list, Action<CommonData> _callback)
    {
        DebugRequestBodyData body = new DebugRequestBodyData(this);
        body.data_list = _chara_list;
        DebugConnect("ModChara", body, _callback);
    }

    public void ModCharaMaterial(Dictionary<string, CharaMaterialData> _material_list, Action<CommonData> _callback)
    {
        DebugRequestBodyData body = new DebugRequestBodyData(this);
        body.data_list = _material_list;
        DebugConnect("ModCharaMaterial", body, _callback);
    }

    public void ModCharaBook(Dictionary<string, CharaBookData> _book_list, Action<CommonData> _callback)
    {
        DebugRequestBodyData body = new DebugRequestBodyData(this);
        body.data_list = _book_list;
        DebugConnect("ModCharaBook", body, _callback);
    }

    public void ModMission(Dictionary<string, MissionData> _mission_list, Action<CommonData> _callback)
    {
        DebugRequestBodyData body = new DebugRequestBodyData(this);
        body.data_list = _mission_list;
        DebugConnect("ModMission", body, _callback);
    }

    /// <summary>プレイヤーをサーバーから削除する</summary>
    public void DelPlayer(Action<CommonData> _callback)
    {
        // Sends the common fields with all debug slots at 0 and stores nothing locally, so any
        // local player data stays as it is.
        Connect<CommonData>("DelPlayer", new DebugRequestBodyData(this), null, _callback);
    }

    /// <summary>承認待ちのダミーフレンドを追加する</summary>
    public void AddFriendRequest(Action<CommonData> _callback)
    {
        Connect<CommonData>("AddFriendRequest", new DebugRequestBodyData(this), null, _callback);
    }

    /// <summary>課金 API のデバッグモードを切り替える（1:ON 0:OFF）</summary>
    public void ModShopiOSVerify511(Action<CommonData> _callback, byte _mode)
    {
        // The byte mode is widened into the type slot; value1 to value3 stay 0.
        Connect<CommonData>("ModShopiOSVerify511", new DebugRequestBodyData(this, _mode), null, _callback);
    }
    #endregion Debug

    #region Nekobaa
    /// <summary>販売中の商品一覧。限定ショップは _jewel_limited_id の限定コインで買える商品</summary>
    public List<JewelShopListData> GetNekobaaProductList(uint _shop_type, uint _jewel_limited_id = 0)
    {
        // The Limited type is delegated to the per-coin list, filtered by _jewel_limited_id, which
        // defaults to 0. Every other type is filtered by jewel_shop_type.
        if (_shop_type == (uint)GameConfig.JewelShopType.Limited)
        {
            return GetNekobaaProductLimitedList(_jewel_limited_id);
        }
        List<JewelShopListData> list = new List<JewelShopListData>();
        // While StartUp has not supplied the shop master, an empty list is returned instead of
        // failing.
        if (startUpData == null || startUpData.m_jewel_shop == null) { return list; }
        foreach (JewelShopMasterData data in startUpData.m_jewel_shop.Values)
        {
            if (data.jewel_shop_type != _shop_type || !ed.IsOpenDateTime(data.op_date, data.ed_date)) { continue; }
            // 購入回数の上限に達した商品は並べない（0 は無制限）
            JewelShopData bought;
            // Without player data, no purchase counts are known, so no item is hidden by its
            // limit.
            Dictionary<string, JewelShopData> u_jewel_shop = ed.userInfo.playerData != null ? ed.userInfo.playerData.u_jewel_shop : null;
            // An item is hidden once bought up to its limit. With limit_count 3, a get_count of 3
            // hides it and 2 keeps it; a limit_count of 0 never hides it.
            if (data.limit_count > 0 && u_jewel_shop != null && u_jewel_shop.TryGetValue(data.jewel_shop_id.ToString(), out bought) && bought.get_count >= data.limit_count) { continue; }
            list.Add(new JewelShopListData(data.jewel_shop_id, data.get_item_package));
        }
        return list;
    }

    public List<JewelShopListData> GetNekobaaProductLimitedList(uint _jewel_limited_id)
    {
        List<JewelShopListData> list = new List<JewelShopListData>();
        if (startUpData == null || startUpData.m_jewel_shop_limited == null) { return list; }
        foreach (JewelShopLimitedMasterData data in startUpData.m_jewel_shop_limited.Values)
        {
            // Only items for the requested limited coin and inside their period are considered.
            // The same purchase-limit rule as for normal items then applies.
            if (data.jewel_limited_id != _jewel_limited_id || !ed.IsOpenDateTime(data.op_date, data.ed_date)) { continue; }
            JewelShopLimitedData bought;
            Dictionary<string, JewelShopLimitedData> u_jewel_shop_limited = ed.userInfo.playerData != null ? ed.userInfo.playerData.u_jewel_shop_limited : null;
            if (data.limit_count > 0 && u_jewel_shop_limited != null && u_jewel_shop_limited.TryGetValue(data.jewel_shop_limited_id.ToString(), out bought) && bought.get_count >= data.limit_count) { continue; }
            list.Add(new JewelShopListData(data.jewel_shop_limited_id, data.get_item_package));
        }
        return list;
    }

    /// <summary>ショップ種別ごとの販売中商品数</summary>
    public Dictionary<uint, int> GetNekobaaProductCount()
    {
        Dictionary<uint, int> dic = new Dictionary<uint, int>();
        foreach (GameConfig.JewelShopType type in Enum.GetValues(typeof(GameConfig.JewelShopType)))
        {
            // Every enum value gets an entry. Limited is the sum of the per-coin counts; the
            // others count their filtered lists.
            dic[(uint)type] = type == GameConfig.JewelShopType.Limited ? GetNekobaaProductLimitedCount().Values.Sum() : GetNekobaaProductList((uint)type).Count;
        }
        return dic;
    }

    /// <summary>限定コインごとの販売中商品数</summary>
    public Dictionary<ushort, int> GetNekobaaProductLimitedCount()
    {
        Dictionary<ushort, int> dic = new Dictionary<ushort, int>();
        if (startUpData == null || startUpData.m_jewel_limited_open == null) { return dic; }
        foreach (JewelLimitedMasterData data in startUpData.m_jewel_limited_open.Values)
        {
            // One entry per limited coin in the open list, counted with the same filters as
            // GetNekobaaProductLimitedList.
            dic[data.jewel_limited_id] = GetNekobaaProductLimitedList(data.jewel_limited_id).Count;
        }
        return dic;
    }

    /// <summary>まだ見ていない商品があるか</summary>
    public bool IsNotSeenProductsExistAtNekobaaShop(GameConfig.JewelShopType _shop_type)
    {
        // True as soon as one listed item has not been seen according to UserInfo. Items hidden by
        // date or purchase limit are never considered.
        return GetNekobaaProductList((uint)_shop_type).Any(data => !ed.userInfo.IsSawJewelShopItems(data.jewel_shop_id));
    }

    public bool IsNotSeenProductsExistAtNekobaaShopLimited(uint _jewel_limited_id)
    {
        // Uses the limited list for this coin and the limited-shop seen record, checked with each
        // item's jewel_shop_id.
        return GetNekobaaProductLimitedList(_jewel_limited_id).Any(data => !ed.userInfo.IsSawJewelLimitedShopItems(data.jewel_shop_id));
    }
    #endregion Nekobaa
}
