/*
 * Defines what battle code needs from one placed gimmick, on top of being a module accessor and
 * lost data. A gimmick starts from one of MapInit, Reflect or TrapInit. Each turn it is advanced
 * with TurnDecrement, TurnUpdate and TurnRefresh, and it applies its effects through PassiveSet
 * and CheckGrant. The display half loads and attaches map objects, builds floor effects, and fills
 * a shared mesh in two passes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Gimmick
{
    /// <summary>
    /// 設置されたギミック1つの処理。種類ごとのクラスが StatusSupport を元に実装する。
    /// </summary>
    public interface IGimmick : GameBattle.GameUtility.IModuleAccessor, GameManager.ILostData
    {
        /// <summary>状態（中断データにそのまま保存できる）</summary>
        Status status { get; }

        /// <summary>味方を助けるギミックか</summary>
        bool isSupport { get; }

        /// <summary>表示色の分類</summary>
        Effect.Type effectType { get; }

        /// <summary>
        /// In StatusSupport this is true for gimmicks made from the map definition and false for
        /// ones set by a skill.
        /// </summary>
        bool isMapGimmick { get; }

        /// <summary>マップのギミック定義から作る</summary>
        void MapInit(Info info, IEnumerable<CharacterUnit> units);

        /// <summary>中断データから戻す</summary>
        void Reflect(Status status, IEnumerable<CharacterUnit> units);

        /// <summary>術で設置する</summary>
        void TrapInit(Data data, CircleData circle, CharacterUnit owner, Vector2 position, IEnumerable<CharacterUnit> myUnits, IEnumerable<CharacterUnit> emUnits);

        /// <summary>ターンを進める</summary>
        void TurnDecrement();

        /// <summary>範囲内のユニットに今ターンの効果を積む</summary>
        void TurnUpdate(GameManager.BuddyUnit currentBuddy, bool isUseValid, bool isChangeTurn);

        /// <summary>ターン終わりの確認。ターンか回数が尽きたら true（取り除く）</summary>
        bool TurnRefresh();

        /// <summary>術の対象にできるか</summary>
        bool CurrentTarget();

        /// <summary>位置 mapPosition のユニットへの効果の説明。範囲外なら null</summary>
        string GetDetail(CharacterUnit unit, Vector2 mapPosition);

        /// <summary>パッシブ計算にギミックの効果を足す</summary>
        void PassiveSet(CharacterUnit unit, BattleScript.PassiveStatus ps);

        /// <summary>積んだ効果が有効だったら付与を確定する</summary>
        void CheckGrant(bool valid);

        /// <summary>毎フレームの更新（付与時の点滅）</summary>
        void Update();

        /// <summary>
        /// The callback receives this gimmick when its remaining uses run out, so the owner can
        /// take it off the field.
        /// </summary>
        void SetRemoveGimmick(Action<IGimmick> callback);

        #region 表示

        /// <summary>表示に使うマップオブジェクト（同じものを共有するギミックはまとめて消える）</summary>
        MapObjSort mos { get; }

        /// <summary>
        /// StatusSupport returns the gimmick itself here.
        /// </summary>
        GameBattle.GameUtility.IModuleAccessor getModule { get; }

        /// <summary>範囲の表示を作り直す必要があるか</summary>
        bool isUpdateDraw { get; set; }

        /// <summary>演出を読み込み予定に入れる</summary>
        void AddLoadList();

        /// <summary>マップオブジェクトを結び付ける。無ければ createEffect で作る</summary>
        void LoadEndAttachObject(List<MapObjSort> mapObjSorts, Func<int, Vector2, MapObjSort> createEffect);

        /// <summary>床の演出を作る（当たりの形もここで決まる）</summary>
        IEnumerator SetFloorEffect(Func<Status, Action<SpriteEffectController[]>, IEnumerator> createFloor);

        /// <summary>残り回数のバーと残りターンのラベルの作り方</summary>
        void SetUseImageData(Func<HpBar> hpBarCreate, Func<UILabel> labelCreate);

        /// <summary>
        /// Each of these setters hands over one callback for the gimmick to keep, and StatusSupport
        /// stores each one in a field of its own.
        /// </summary>
        void SetDamageEmitCall(Action<BattleLabelManager.DamageParams, GameBattle.GameUtility.IModuleAccessor> callback);
        void SetHitEmitCall(Action<GameBattle.GameUtility.IModuleAccessor, GameBattle.GameUtility.IModuleAccessor> callback);
        void SetSlipEmitCall(Action<int, int, GameBattle.GameUtility.IModuleAccessor> callback);
        void SetHealEmitCall(Action<int, CharacterUnit> callback);
        void SetMissEmitCall(Action<Vector2> callback);
        void SetHitTypeCall(Func<SpriteUserSettingManager.HitType, Transform, SpriteEffectController> callback);

        /// <summary>暗転の間は表示を隠す</summary>
        void BlindBegin();
        /// <summary>
        /// Undoes BlindBegin and shows the display again.
        /// </summary>
        void BlindEnd();

        /// <summary>中断データに残す前に状態を揃える</summary>
        void Record();

        /// <summary>術の対象として選ばれている（このフレームだけ）</summary>
        void CurrentMark();

        /// <summary>
        /// Adds this gimmick's vertex and index totals to the running counts, so the caller can
        /// size the shared arrays before SetPolygon.
        /// </summary>
        void GetPolygonCount(ref int vertexCount, ref int indexCount);
        /// <summary>
        /// Writes into the arrays from the counts given and moves the counts past what it wrote. It
        /// must add exactly what GetPolygonCount reported.
        /// </summary>
        void SetPolygon(ref int vertexCount, ref int indexCount, Vector3[] vtxs, Vector3[] nols, int[] tris, Color[] cols);

        #endregion
    }
}
