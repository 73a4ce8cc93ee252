/*
 * Debug menu button handlers for a partial page manager. Each handler plays the select sound, then
 * changes page through sm, opens an input window, edits local data on ed, or sends a request
 * through nm and reports the response status in a dialog. That dialog's OK action moves to another
 * debug page or reloads the boot scene. Most handlers end in OpenConfirmDialog or
 * OpenCommonDialog, which wrap the shared frame windows. Material handlers turn a character's
 * recipe into per-material counts for one request, bulk release sends sale requests in batches
 * until a pass finds nothing to sell, and league handlers fetch league top data before opening
 * their windows.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using static GameConfig;
using Net;

public partial class DebugAPIPageManager : ManagerPageBase {

    // Debug: チュートリアル /////////////////////////////////////////////////////////////

    private void ChangeTutorialSuccess()
    {
        // The final true is passed through as isCloseNowPage, and OK reloads the boot scene at the
        // top entry instead of switching debug pages, so the game restarts from the title with the
        // updated tutorial progress.
        OpenConfirmDialog(string.Empty, "チュートリアルの進行を更新しました\nタイトルへ戻ります", () =>
        {
            sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
        }, true);
    }

    /// <summary>
    /// The failure path does not restart; OK only returns to the PvP API debug page.
    /// </summary>
    private void ChangeTutorialFailed()
    {
        OpenConfirmDialog(string.Empty, "チュートリアルの進行更新に失敗しました", 
        () => {
          sm.TransitTo(TransitMode.Debug_PvPAPI);
        }, true);
    }

    // Debug: System API /////////////////////////////////////////////////////////////

    /// <summary>
    /// ログイン回数変更. ページへ.
    /// </summary>
    public void OnClickModLoginCount()
    {
        // Every handler in this file that plays this sound uses the same call: the select effect
        // at the volume read from ExternalData, with the final flag false.
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        // The page transition comes first and the input window is opened after it, so the window
        // is shown on the login-count input page.
        sm.TransitTo(TransitMode.Debug_ModLoginInput);
        pageModLoginInputWindow.Open();
    }

    /// <summary>
    /// ログイン回数変更OK.
    /// </summary>
    public void OnClickModLoginCountInputOk()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // Sends the two values currently entered in the input window (total and consecutive) in
        // one request; the values are read when the button is pressed, not when the window was
        // opened.
        nm.ModLoginCount(pageModLoginInputWindow.InputedTotal, pageModLoginInputWindow.InputedContinuity, (res) => {

            StatusCode status_code = (StatusCode)res.status_code;
            // Any status other than OK counts as a failure; both outcomes lead back to the System
            // API page, and only the message differs.
            if(status_code != StatusCode.OK){
                OpenConfirmDialog(string.Empty, "ログイン回数変更に失敗しました", () => {
                  sm.TransitTo(TransitMode.Debug_SystemAPI);
                }, true);
                return;
            }
            OpenConfirmDialog(string.Empty, "ログイン回数を変更しました", () => {
              sm.TransitTo(TransitMode.Debug_SystemAPI);
            }, true);
        });
    }

    /// <summary>
    /// キャラクター覚醒素材差し込み.
    /// </summary>
    public void OnClickAddEvolveMaterials()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // Collects one entry per distinct material id, with num counting how often that id appears
        // in the recipe.
        List<CharaMaterialData> material_datas = new List<CharaMaterialData>();
        // The target character comes from the add-character debug page's current selection, and
        // its Normal-mode unit supplies the recipe.
        uint chara_id = dataPageAddCharaParam.addCharaData.chara_id;
        Unit unit = ed.GetUnit(chara_id, BattleMode.Normal);
        uint[] recipe = unit.GetRecipe();
        // 覚醒素材リストから必要数を集計.
        foreach (uint materialCharaId in recipe)
        {
            // An id of 0 marks an empty recipe slot and is skipped. For example, a recipe of {5,
            // 0, 5, 7} yields id 5 with num 2 and id 7 with num 1.
            if (materialCharaId < 1)
            {
                continue;
            }
            // Linear search of the list; this is fine because recipes are short and each id is
            // added only once, with repeats incrementing num.
            CharaMaterialData materialData = material_datas.Find(data => {
                return (data.chara_id == materialCharaId);
            });
            if (materialData == null)
            {
                CharaMaterialData data = new CharaMaterialData();
                data.chara_id = materialCharaId;
                data.num = 1;
                material_datas.Add(data);
            } else {
                materialData.num++;
            }
        }
        // The request body is keyed by the material id as a string. Add cannot throw on a
        // duplicate key because material_datas already holds each id only once.
        Dictionary<string, CharaMaterialData> body_params = new Dictionary<string, CharaMaterialData>();
        foreach(CharaMaterialData data in material_datas)
        {
            body_params.Add(data.chara_id.ToString(), data);
        }
        // An empty body means the recipe had no nonzero ids, so no request is sent. The "cannot
        // awaken" dialog then has a no-op OK that leaves the page unchanged.
        if (body_params.Count > 0)
        {
            nm.ModCharaMaterial(body_params, (res) => {
                StatusCode status_code = (StatusCode)res.status_code;
                // The return page is chosen from where the current transition is headed:
                // Debug_CharacterStatus if the transition target is that page, otherwise
                // Debug_CharacterEnhanced. Success and failure both return to the same page.
                TransitMode mode = (TransitMode)(ed.transitParam.to == (uint)TransitMode.Debug_CharacterStatus ? TransitMode.Debug_CharacterStatus : TransitMode.Debug_CharacterEnhanced);
                if(status_code != StatusCode.OK){
                    OpenConfirmDialog(string.Empty, "覚醒素材追加に失敗しました", () => { 
                        sm.TransitTo(mode);
                    }, false);
                    return;
                }
                OpenConfirmDialog(string.Empty, "覚醒素材を追加しました", () => { sm.TransitTo(mode); }, false);
            });
        } else {
            OpenConfirmDialog(string.Empty, "覚醒できません", () => { }, false);
        }
    }

    /// <summary>
    /// キャラクターブレイジング覚醒素材差し込み.
    /// </summary>
    public void OnClickAddBlazingMaterials()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        List<CharaMaterialData> material_datas = new List<CharaMaterialData>();
        uint chara_id = dataPageAddCharaParam.addCharaData.chara_id;
        Unit unit = ed.GetUnit(chara_id, BattleMode.Normal);
        // Same aggregation and request as OnClickAddEvolveMaterials, but the materials come from
        // the unit's second recipe list.
        uint[] recipe = unit.GetRecipe2();
        // 覚醒素材リストから必要数を集計.
        foreach (uint materialCharaId in recipe)
        {
            if (materialCharaId < 1)
            {
                continue;
            }
            CharaMaterialData materialData = material_datas.Find(data =>
            {
                return (data.chara_id == materialCharaId);
            });
            if (materialData == null)
            {
                CharaMaterialData data = new CharaMaterialData();
                data.chara_id = materialCharaId;
                data.num = 1;
                material_datas.Add(data);
            }
            else
            {
                materialData.num++;
            }
        }
        Dictionary<string, CharaMaterialData> body_params = new Dictionary<string, CharaMaterialData>();
        foreach (CharaMaterialData data in material_datas)
        {
            body_params.Add(data.chara_id.ToString(), data);
        }
        if (body_params.Count > 0)
        {
            nm.ModCharaMaterial(body_params, (res) => {
                StatusCode status_code = (StatusCode)res.status_code;
                TransitMode mode = (TransitMode)(ed.transitParam.to == (uint)TransitMode.Debug_CharacterStatus ? TransitMode.Debug_CharacterStatus : TransitMode.Debug_CharacterEnhanced);
                if(status_code != StatusCode.OK){
                    OpenConfirmDialog(string.Empty, "ブレイジング覚醒素材追加に失敗しました", () => { 
                        sm.TransitTo(mode);
                    }, false);
                    return;
                }
                OpenConfirmDialog(string.Empty, "ブレイジング覚醒素材を追加しました", () => { sm.TransitTo(mode);
                }, false);
            });
        } else {
            OpenConfirmDialog(string.Empty, "ブレイジング覚醒できません", () => { }, false);
        }
    }

    /// <summary>
    /// キャラクター原点回帰素材差し込み.
    /// </summary>
    public void OnClickAddRevertMaterials()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        List<CharaMaterialData> material_datas = new List<CharaMaterialData>();
        uint chara_id = dataPageAddCharaParam.addCharaData.chara_id;
        Unit unit = ed.GetUnit(chara_id, BattleMode.Normal);
        // Same flow again, using the unit's third recipe list; only the dialog texts differ.
        uint[] recipe = unit.GetRecipe3();
        // 覚醒素材リストから必要数を集計.
        foreach (uint materialCharaId in recipe)
        {
            if (materialCharaId < 1)
            {
                continue;
            }
            CharaMaterialData materialData = material_datas.Find(data =>
            {
                return (data.chara_id == materialCharaId);
            });
            if (materialData == null)
            {
                CharaMaterialData data = new CharaMaterialData();
                data.chara_id = materialCharaId;
                data.num = 1;
                material_datas.Add(data);
            }
            else
            {
                materialData.num++;
            }
        }
        Dictionary<string, CharaMaterialData> body_params = new Dictionary<string, CharaMaterialData>();
        foreach (CharaMaterialData data in material_datas)
        {
            body_params.Add(data.chara_id.ToString(), data);
        }
        if (body_params.Count > 0)
        {
            nm.ModCharaMaterial(body_params, (res) => {
                StatusCode status_code = (StatusCode)res.status_code;
                TransitMode mode = (TransitMode)(ed.transitParam.to == (uint)TransitMode.Debug_CharacterStatus ? TransitMode.Debug_CharacterStatus : TransitMode.Debug_CharacterEnhanced);
                if(status_code != StatusCode.OK){
                    OpenConfirmDialog(string.Empty, "原点回帰素材追加に失敗しました", () => { 
                        sm.TransitTo(mode);
                    }, false);
                    return;
                }
                OpenConfirmDialog(string.Empty, "原点回帰素材を追加しました", () => { sm.TransitTo(mode);
                }, false);
            });
        } else {
            OpenConfirmDialog(string.Empty, "原点回帰できません", () => { }, false);
        }
    }

    /// <summary>
    /// キャラクター限界突破素材差し込み.
    /// </summary>
    public void OnClickAddExLimitMaterials()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        List<CharaMaterialData> material_datas = new List<CharaMaterialData>();
        uint chara_id = dataPageAddCharaParam.addCharaData.chara_id;
        Unit unit = ed.GetUnit(chara_id, BattleMode.Normal);
        // This handler collects materials for every limit-break step at once rather than a single
        // recipe, so the counts cover all steps together.
        List<uint> all_recipes = new List<uint>();
        // A separate CharaData built from the unit is used as a counter. Incrementing its
        // exlimit_count makes the next GetExLimitRecipe call return the following step's recipe.
        CharaData charaData = new CharaData(unit);
        // With exLimitMax of 3, recipes are gathered for the starting count and the next two
        // counts, and all of them are merged into all_recipes before counting. With exLimitMax of
        // 0, nothing is gathered and the "cannot limit break" dialog is shown.
        for (int i = 0; i < unit.exLimitMax; i++)
        {
            all_recipes.AddRange(unit.GetExLimitRecipe(charaData));
            charaData.exlimit_count++;
        }
        // 限界突破素材リストから必要数を集計.
        foreach (uint materialCharaId in all_recipes)
        {
            if (materialCharaId < 1)
            {
                continue;
            }
            CharaMaterialData materialData = material_datas.Find(data => {
                return (data.chara_id == materialCharaId);
            });
            if (materialData == null)
            {
                CharaMaterialData data = new CharaMaterialData();
                data.chara_id = materialCharaId;
                data.num = 1;
                material_datas.Add(data);
            } else {
                materialData.num++;
            }
        }
        Dictionary<string, CharaMaterialData> body_params = new Dictionary<string, CharaMaterialData>();
        foreach(CharaMaterialData data in material_datas)
        {
            body_params.Add(data.chara_id.ToString(), data);
        }
        if (body_params.Count > 0)
        {
            nm.ModCharaMaterial(body_params, (res) => {
                StatusCode status_code = (StatusCode)res.status_code;
                TransitMode mode = (TransitMode)(ed.transitParam.to == (uint)TransitMode.Debug_CharacterStatus ? TransitMode.Debug_CharacterStatus : TransitMode.Debug_CharacterEnhanced);
                if(status_code != StatusCode.OK){
                    OpenConfirmDialog(string.Empty, "限界突破素材に失敗しました", () => { 
                        sm.TransitTo(mode);
                    }, false);
                    return;
                }
                OpenConfirmDialog(string.Empty, "限界突破素材を追加しました", () => { 
                  sm.TransitTo(mode);
                }, false);
            });
        } else {
            OpenConfirmDialog(string.Empty, "このキャラクターは限界突破できません", () => { }, false);
        }
    }

    /// <summary>
    /// 全キャラクター解任.
    /// </summary>
    public void OnClickSellCharaList()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        // Confirming starts the batched sale. Cancelling returns to the System API page. The final
        // true is passed through as isCloseNowPage.
        OpenCommonDialog(string.Empty, "チーム編成していない、お気に入り登録していない\n全キャラクターを解任します\nよろしいですか？", 
        () => {
          CallSaleAPI();
        }, 
        () => {
          sm.TransitTo(TransitMode.Debug_SystemAPI);
        }, true);
    }

    /// <summary>
    /// 売却API叩く.
    /// </summary>
    private void CallSaleAPI()
    {
        // 対象キャラクターを取り直す.
        ed.ClearAllSelectCharaData();
        foreach (CharaData charaData in ed.userCharas.Values)
        {
            // Favourites and characters in any team are excluded. The Contains check keeps a
            // character number from being added to the selection twice.
            if (charaData.favorite_flag != 0)
            {
                continue;
            }
            if (ed.IsExsistAllTeamMember(charaData.chara_no))
            {
                continue;
            }
            if (ed.selectCharaNoList.Contains(charaData.chara_no))
            {
                continue;
            }
            Unit unit = ed.GetUnit(charaData.chara_id, BattleMode.Normal);
            // Each candidate is registered with its unit's type3 value and a trailing 0.
            ed.AddSelectCharaData(charaData.chara_id, (uint)unit.type3, charaData.chara_no, 0);
        }
        List<ulong> selectChara = new List<ulong>();
        // Builds the batch in selection order and caps it at 20 numbers. The loop stops at the
        // first number whose data no longer exists in ed, so later entries are left for a later
        // pass.
        foreach (ulong charaNo in ed.selectCharaNoList)
        {
            if (ed.IsExsistCharaData(charaNo) == true)
            {
                if (selectChara.Count < 20)
                {
                    selectChara.Add(charaNo);
                }
            } else {
                break;
            }
        }
        // An empty batch is reported as "all released". This is also what appears when the very
        // first pass finds no eligible character.
        if (selectChara.Count < 1)
        {
            OpenConfirmDialog(string.Empty, "全キャラクターを解任しました", () => { 
              sm.TransitTo(TransitMode.Debug_PlayerAPI);
            });
        } else {
            // The coin amount is computed locally for this batch and sent along with the character
            // numbers and an empty material map.
            uint sellCoin = ed.GetSellCoin(selectChara);

            nm.Sale(selectChara.ToArray(), new Dictionary<string, CharaMaterialData>(),  sellCoin, (res) => {
                StatusCode status_code = (StatusCode)res.status_code;
                if(status_code != StatusCode.OK){
                    OpenConfirmDialog(string.Empty, "解任に失敗しました", () => { 
                        sm.TransitTo(TransitMode.Debug_PlayerAPI);
                    });
                    return;
                }
                // On success the method calls itself to select and sell the next batch. The
                // repetition ends only when a pass builds an empty batch or a request fails, and
                // failure goes to the Player API page.
                CallSaleAPI();
            });
        }
    }

    // Debug: ゲームメッセージ表示 /////////////////////////////////////////////////////////////
    #region デバッグメッセージ
    public void OpenConfirmDialog(string titleText, string bodyText, Action okCcallback, bool isCloseNowPage = false)
    {
        // Shows a single-button frame window whose button label comes from language data. Title,
        // body and isCloseNowPage are forwarded unchanged.
        cm.pageManager.pageConfirmFrameWindow.Open(titleText, bodyText, ed.GetLanguageData("common_name_372"), closeDialog => {
            // The window is closed before the caller's action runs. A callback that opens another
            // dialog or changes page therefore does so after this one has been dismissed.
            closeDialog();
            okCcallback();
        }, isCloseNowPage);
    }

    /// <summary>
    /// ゲームメッセージ表示.
    /// </summary>
    /// <param name="titleText">タイトル</param>
    /// <param name="bodyText">コンテント</param>
    /// <param name="yesCallback">Yesボタン</param>
    /// <param name="noCallback">Noボタン</param>
    /// <param name="isCloseNowPage">現在のページを遷移</param>
    public void OpenCommonDialog(string titleText, string bodyText, Action yesCallback, Action noCallback, bool isCloseNowPage = false)
    {
        // Two-button variant: the first language label goes with the yes action and the second
        // with the no action. Each action first closes the window and then runs the caller's
        // callback.
        cm.pageManager.pageFrameWindow.Open(titleText, bodyText, ed.GetLanguageData("ui_other_0053"), ed.GetLanguageData("ui_other_0052"), 
        closeDialog => {
            closeDialog();
            yesCallback();
        }, 
        closeDialog => {
            closeDialog();
            noCallback();
        }, isCloseNowPage, false);
    }
    #endregion

    // Debug: 機能拡張説明閲覧状態 リセットボタン /////////////////////////////
    // 機能追加閲覧リセット.
    public void OnClickResetDescriptionData()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        OpenCommonDialog(string.Empty, "機能追加説明閲覧データを\n全て破棄します\nよろしいですか？",
        () => {
          // Only local data on ed.userInfo is reset here; no request is sent. The following dialog
          // returns to the System API page.
          ed.userInfo.ResetPlayDescriptionNo();
          OpenConfirmDialog(string.Empty, "機能追加説明閲覧データを破棄しました", () => {
            sm.TransitTo(TransitMode.Debug_SystemAPI);
          }, false);
        }, 
        () => {
          sm.TransitTo(TransitMode.Debug_SystemAPI);
        }, true);
    }

    // Debug: 初心者忍トライアル閲覧状態 リセットボタン //////////////////////////
    public void OnClickResetBeginnerAchievementData()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        OpenCommonDialog(string.Empty, "初心者忍トライアル初回閲覧データを\n破棄します\nよろしいですか？", 
        () => {
          // Clears the beginner-trial first-view data held by ed, with no network call.
          ed.ResetBeginnerAchievement();
          OpenConfirmDialog(string.Empty, "初心者忍トライアル初回閲覧データを破棄しました", () => {
            sm.TransitTo(TransitMode.Debug_SystemAPI);
          }, false);
        }, 
        () => {
          sm.TransitTo(TransitMode.Debug_SystemAPI);
        }, true);
    }

    // Debug: 現在所持している忍ランク値チェック済みデータ破棄 リセットボタン //////////////////////////
    public void OnClickResetStartAchievementRankData()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        OpenCommonDialog(string.Empty, "忍ランク値チェックデータを\n破棄します\nよろしいですか？", 
        () => {
          // After this reset the OK action reloads the boot scene instead of returning to a debug
          // page, so the game starts again from the title.
          ed.ResetStartAchievementRank();
          OpenConfirmDialog(string.Empty, "忍ランク値チェックデータを破棄しました\nタイトルへ戻ります", 
          () => { 
            sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
          }, true);
        }, 
        () => {
          sm.TransitTo(TransitMode.Debug_SystemAPI);
        }, true);
    }

    // Debug: 利用規約閲覧状態 リセットボタン /////////////////////////////
    public void OnClickResetRuleViewData()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        OpenCommonDialog(string.Empty, "利用規約閲覧データを\nリセットします\nよろしいですか？", 
        () => {
          // Like the rank-check reset, clearing the terms-of-use view data is followed by a return
          // to the title through the boot scene.
          ed.ResetRuleViewData();
          OpenConfirmDialog(string.Empty, "利用規約閲覧データをリセットしました\nタイトルへ戻ります", 
          () => { 
            sm.LoadScene(SceneList.SceneBoot, TransitMode.Boot_Top);
          }, true);
        }, 
        () => {
          sm.TransitTo(TransitMode.Debug_SystemAPI);
        }, true);
    }

    // Debug: お知らせ訴求閲覧状態 リセットボタン /////////////////////////////
    public void OnClickResetNewsData()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        OpenCommonDialog(string.Empty, "お知らせ訴求閲覧データを\n全て破棄します\nよろしいですか？", 
        () => {
          // Resets the news view numbers on ed.userInfo locally, then returns to the System API
          // page.
          ed.userInfo.ResetPlayNewsNo();
          OpenConfirmDialog(string.Empty, "お知らせ訴求閲覧データを破棄しました", () => {
            sm.TransitTo(TransitMode.Debug_SystemAPI);
          }, false);
        }, 
        () => {
          sm.TransitTo(TransitMode.Debug_SystemAPI);
        }, true);
    }

    // Debug: 課金API デバッグモード 「ON」にする /////////////////////////////
    public void OnClickResetPurchaseAPIDebugModeON()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        OpenCommonDialog(string.Empty, "課金APIデバッグモードを\n「ON」にします\nよろしいですか？", 
        () => {
          // The trailing argument 1 selects ON; the OFF handler below sends 0 through the same
          // call. A failed request returns to the Player API page rather than the System API page.
          nm.ModShopiOSVerify511((res) => {
              StatusCode status_code = (StatusCode)res.status_code;
              if(status_code != StatusCode.OK){
                  OpenConfirmDialog(string.Empty, "エラーが発生しました", () => { 
                      sm.TransitTo(TransitMode.Debug_PlayerAPI);
                  }, false);
                  return;
              }
              OpenConfirmDialog(string.Empty, "課金APIデバッグモードを「ON」にしました", () => { 
                sm.TransitTo(TransitMode.Debug_SystemAPI);
              }, false);
          }, 1);
        }, 
        () => {
          sm.TransitTo(TransitMode.Debug_SystemAPI);
        }, true);
    }

    // Debug: 課金API デバッグモード 「OFF」にする /////////////////////////////
    public void OnClickResetPurchaseAPIDebugModeOFF()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        OpenCommonDialog(string.Empty, "課金APIデバッグモードを\n「OFF」にします\nよろしいですか？", 
        () => {
          // Same request as the ON handler with 0 as the trailing argument.
          nm.ModShopiOSVerify511((res) => {
              StatusCode status_code = (StatusCode)res.status_code;
              if(status_code != StatusCode.OK){
                  OpenConfirmDialog(string.Empty, "エラーが発生しました", () => { 
                      sm.TransitTo(TransitMode.Debug_PlayerAPI);
                  }, false);
                  return;
              }
              OpenConfirmDialog(string.Empty, "課金APIデバッグモードを「OFF」にしました", () => { 
                sm.TransitTo(TransitMode.Debug_SystemAPI);
              }, false);
          }, 0);
        }, 
        () => {
          sm.TransitTo(TransitMode.Debug_SystemAPI);
        }, true);
    }

    /// <summary>
    /// Each league window opener first requests league top data for the open season. The page
    /// changes only when IsLeagueResponseOk accepts the status, and this code shows nothing when it
    /// does not.
    /// </summary>
    public void OnClickRankTitleWinInputWindow()
    {
      SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
      nm.RtPvPTop(ed.getOpenLeagueSeasonId, true, (res) => {
        if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
        {
          sm.TransitTo(TransitMode.Debug_NinkaiRankTitleWinInputWindow);
        }
      });
    }

    // Debug: 忍界武闘場マッチンググループ指定 /////////////////////////////
    public void OnClickMatchingGroupWindow()
    {
      SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
      // Unlike the other league windows, the matching-group window opens without fetching league
      // data first.
      sm.TransitTo(TransitMode.Debug_NinkaiMatchingGroupWindow);
    }

    // Debug: 忍界武闘場勝敗入力ウィンドウ /////////////////////////////
    public void OnClickWinLoseInputWindow()
    {
      SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
      nm.RtPvPTop(ed.getOpenLeagueSeasonId, true, (res) => {
        if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
        {
          sm.TransitTo(TransitMode.Debug_WinLoseInputWindow);
        }
      });
    }

    // Debug: 忍界武闘場称号・称号ポイント入力ウィンドウ /////////////////////////////
    public void OnClickTitlePointInputWindow()
    {
      SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
      nm.RtPvPTop(ed.getOpenLeagueSeasonId, true, (res) => {
        if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
        {
          sm.TransitTo(TransitMode.Debug_TitlePointInputWindow);
        }
      });
    }

    // Debug: 忍界武闘場忍ランクポイント入力ウィンドウ /////////////////////////////
    public void OnClickRankPointInputWindow()
    {
      SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
      nm.RtPvPTop(ed.getOpenLeagueSeasonId, true, (res) => {
        if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
        {
          sm.TransitTo(TransitMode.Debug_RankPointInputWindow);
        }
      });
    }

    // Debug: 忍界武闘場プレイヤー データ設定 /////////////////////////////////////////////////////////////
    public void OnClickLeaguePlayerUpdateResult()
    {
      // Reads the data of the league player currently selected on the debug page.
      RtPvPData leagueData = ed.selectedLeaguePlayerLeagueData;

      uint seasonId = ed.getOpenLeagueSeasonId;
      uint winCount = leagueData.win_count;
      uint loseCount = leagueData.lose_count;
      uint drawCount = leagueData.draw_count;
      uint cAttackCount = leagueData.wins_count;
      uint titlePoint = leagueData.title_pt;
      uint titleId = leagueData.title_id;
      uint rankPoint = leagueData.ranking_pt;
      uint losingStreakCount = leagueData.loses_count;

      // The draw-choice flag is sent as 0 in every case.
      byte isAvailableDrawChoice = 0;

      // Each text field on the input window must parse as an unsigned integer. The first field
      // that fails (for example empty, "-1" or "1.5") ends the method silently, and no request is
      // sent.
      if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.winInput, out winCount)) { return; }
      if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.loseInput, out loseCount)) { return; }
      if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.drawInput, out drawCount)) { return; }
      if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.cattackInput, out cAttackCount)) { return; }
      if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.titlePtInput, out titlePoint)) { return; }
      // The title id is not typed in by the user. It is looked up from the parsed title point and
      // converted through its string form to uint.
      if (!uint.TryParse(ed.GetLeagueTitleID(titlePoint).ToString(), out titleId)) { return; }
      if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.rankingPtInput, out rankPoint)) { return; }
      if (!uint.TryParse(dataPageNinkaiRankTitleWinInputWindow.losesInput, out losingStreakCount)) { return; }

      nm.ModRtPvP(
          seasonId,
          winCount,
          loseCount,
          drawCount,
          cAttackCount,
          titlePoint,
          titleId,
          rankPoint,
          losingStreakCount,
          isAvailableDrawChoice,
          (res) => {
              // Only an accepted league status shows the "updated" dialog and returns to the
              // Ninkai API page; other statuses get no dialog here.
              if (NetworkManager.IsLeagueResponseOk((StatusCode)res.status_code))
              {
                OpenConfirmDialog(string.Empty, "忍界武闘場プレイヤーデータを\n更新しました", () => {
                    sm.TransitTo(TransitMode.Debug_NinkaiAPI);
                }, true);
              }
          });
    }

    // Debug: ガシャ回数リセットボタン /////////////////////////////
    public void OnClickGashaCountResetButton()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        // Resets the gacha counts on the server. Both outcomes return to the Gasha API page, and
        // only the message differs.
        nm.ResetGasha((res) => {
            StatusCode status_code = (StatusCode)res.status_code;

            if (status_code != StatusCode.OK)
            {
                OpenConfirmDialog(string.Empty,
                    "ガシャ回数更新に失敗しました",
                    () => {
                        sm.TransitTo(TransitMode.Debug_GashaAPI);
                    }, true);
                return;
            }

            OpenConfirmDialog(string.Empty,
                "ガシャ回数を更新しました",
                () => {
                    sm.TransitTo(TransitMode.Debug_GashaAPI);
                }, true);
        });
    }

    // Debug: ガシャ回数セット /////////////////////////////
    /// <summary>
    ///  ガシャ回数変更ページ表示
    /// </summary>
    public void OnClickGashaPageButton()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        sm.TransitTo(TransitMode.Debug_GashaCountResetWindow);
    }

    // Debug: ステップガシャ回数セット //////////////////////////////
    public void OnClickModStepGashaButton()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        // Sends the count entered in the step-gacha window, read at the moment the button is
        // pressed.
        nm.ModGashaStepUpCount(pageModStepGashaWindow.InputedGashaCount, (res) => {
            StatusCode status_code = (StatusCode)res.status_code;
            if (status_code != StatusCode.OK)
            {
                OpenConfirmDialog(string.Empty,
                    "ステップガシャ回数更新に失敗しました",
                    () => {
                        sm.TransitTo(TransitMode.Debug_GashaAPI);
                    }, true);
                return;
            }

            OpenConfirmDialog(string.Empty,
                "ステップガシャ回数を更新しました",
                () => {
                    sm.TransitTo(TransitMode.Debug_GashaAPI);
                }, true);

        });
    }

    // Debug: ステップガシャ回数セットページ遷移 ///////////////////
    public void OnClickModStepGashaPageButton()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        sm.TransitTo(TransitMode.Debug_ModStepGashaWindow);
    }

    // Debug: 忍界武闘場初期マッチンググループ指定 /////////////////////////////
    /// <summary>
    /// OK時.
    /// </summary>
    public void OnClickUpdateMatchingGroup()
    {
      uint inputMatchingGroupValue;

      // The text input is used only while the matching-group button is in its orange state. A
      // parse failure or any other button state gives 99999.
      if (dataPageNinkaiMatchingGroupWindow.matchingGroupButton.buttonType == CommonButtonSetting.ButtonType.orange)
      {
        if (!uint.TryParse(dataPageNinkaiMatchingGroupWindow.matchingGroupInput, out inputMatchingGroupValue))
        {
          inputMatchingGroupValue = 99999;
        }
      }
      else
      {
        inputMatchingGroupValue = 99999;
      }
      OpenConfirmDialog(string.Empty,
          "忍界武闘場マッチンググループを\n更新しました",
          () => {
              sm.TransitTo(TransitMode.Debug_NinkaiAPI);
          }, true);
    }

    // Debug: 忍界武闘場 初期マッチンググループ指定変更 /////////////////////////////
    /// <summary>
    /// ボタンをON,OFFする.
    /// </summary>
    public void OnClickChangeMatchingGroupEnable()
    {
        // Toggles the matching-group button on the window; OnClickUpdateMatchingGroup reads the
        // button's state to decide whether the input is used.
        dataPageNinkaiMatchingGroupWindow.SetMatchingGroupButton();
    }
    // Debug: 忍界武闘場 状態指定 /////////////////////////////
    /// <summary>
    /// ページへ.
    /// </summary>
    public void OnClickLeagueLockState()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        pageNinkaiLockStateWindow.Open();
    }

    /// <summary>
    /// 状態を選択.
    /// ページに渡りつつ、SetButton更新.
    /// </summary>
    /// <param name="button"></param>
    public void OnClickLeagueLockStateUpdate(CommonButtonSetting button)
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        // Returns after the sound if the window has not built its button map, so nothing changes.
        if (dataPageNinkaiLockStateWindow.StateChangeButtons == null)
        {
            return;
        }
        // Finds the state whose button is the one clicked. If no entry matches, the debug state
        // keeps its previous value, yet the lock state is still recomputed and the buttons are
        // refreshed. If several entries matched, the last one would win.
        foreach (KeyValuePair<ExternalData.LeagueLockState,CommonButtonSetting> set in dataPageNinkaiLockStateWindow.StateChangeButtons)
        {
            if (set.Value == button)
            {
                ed.leagueLockStateDebug = set.Key;
            }
        }
        // The debug override is set first so that updateLeagueLockState can take it into account,
        // then the window's buttons are redrawn to show the result.
        ed.updateLeagueLockState();
        pageNinkaiLockStateWindow.SetButtons();
    }

    /// <summary>
    /// デバッグ情報リセット.
    /// </summary>
    public void OnClickLeagueLockStateReset()
    {
        SingleObject<AudioManager>.instance.
            SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);

        // Clears the debug override and sets the base state to NotAchieved before recomputing, so
        // the effective state is derived without any forced value.
        ed.leagueLockStateDebug = null;
        ed.leagueLockState = ExternalData.LeagueLockState.NotAchieved;
        ed.updateLeagueLockState();
        pageNinkaiLockStateWindow.SetButtons();
    }

    // タイトル報酬バトンパスAPI: 開始ユーザー取得
    public void OnClickCreateTitleRewardUsers()
    {
        // Both title-reward handlers only show a message that the feature works in the Unity
        // editor alone, then return to the System API page; no request is sent.
        OpenConfirmDialog(string.Empty, "Unityエディタでのみ使用可能です", () => {
            sm.TransitTo(TransitMode.Debug_SystemAPI);
        }, true);
    }

    // タイトル報酬バトンパスAPI: 進行ユーザーへの報酬配布を開始
    public void OnClickSendTitleRewardUsers()
    {
        OpenConfirmDialog(string.Empty, "Unityエディタでのみ使用可能です", () => {
          sm.TransitTo(TransitMode.Debug_SystemAPI);
        }, true);
    }
}
