using System;
using System.Collections.Generic;
using UnityEngine;

namespace Gimmick
{
    /// <summary>
    /// 設置されたギミック1つの処理。種類ごとのクラスが StatusSupport を元に実装する。
    /// </summary>
    public interface IGimmick
    {
        /// <summary>状態（中断データにそのまま保存できる）</summary>
        Status status { get; }

        /// <summary>味方を助けるギミックか</summary>
        bool isSupport { get; }

        /// <summary>表示色の分類</summary>
        Effect.Type effectType { get; }

        bool isMapGimmick { get; }

        /// <summary>マップのギミック定義から作る</summary>
        void MapInit(Status status, IEnumerable<CharacterUnit> units);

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

        void SetRemoveGimmick(Action<IGimmick> callback);
    }
}
