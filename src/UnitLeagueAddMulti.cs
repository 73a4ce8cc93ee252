/*
 * Six-slot league version of the team icon row. It creates icon objects on the first SetState and
 * positions them from GameConfig.LocationLeaguePosition. Each slot is then filled from
 * ExternalData's selection with the matching 1-based location_id, or shows the add icon. No totals
 * are computed. The commit and clear handlers play a sound and hand off to UIManager, and clear
 * passes SetState as its callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitLeagueAddMulti : MonoBehaviour
{
    ////UIManagerを取得
    public UIManager um { get { return SingleObject<UIManager>.instance; } }

    ////ExternalDataを取得
    public ExternalData ed { get { return SingleObject<ExternalData>.instance; } }

    public const float UNIT_ICON_BASE_POSITION_MERGIN = 100f;

    public GameObject unitIconBasePrefab;
    public GameObject unitIconTexturePrefab;

    public Transform units;
    public CommonButtonSetting clearButton;

    public List<UnitIconBase> iconBaseList = new List<UnitIconBase>();

    ///////////////////////////////////////////////////////////////////////////////////////////

    public void SetState()
    {
        // GameConfig.LocationLeaguePosition must have at least six entries, because it is indexed
        // for every slot.
        const int maxCount = 6;

        for (int i = 0; i < maxCount; i++)
        {
            if (iconBaseList.Count <= i)
            {
                GameObject o = Object.Instantiate(unitIconBasePrefab) as GameObject;
                Transform ot = o.transform;
                ot.parent = units;
                ot.localPosition = new Vector3(GameConfig.LocationLeaguePosition[i], 0f, 0f);
                ot.localScale = new Vector3(0.6f, 0.6f, 0.6f);
                UnitIconBase iconBase = o.GetComponent<UnitIconBase>();

                GameObject it = Object.Instantiate(unitIconTexturePrefab) as GameObject;
                Transform itt = it.transform;
                itt.parent = ot;
                itt.localScale = Vector3.one;
                itt.localPosition = Vector3.zero;
                iconBase.iconTexture = it.GetComponent<UITexture>();
                o.name = i.ToString();
                iconBaseList.Add(iconBase);
            }
        }

        for (int index = 0; index < maxCount; index++)
        {
            Net.CharaData playerData = null;

            // Find returns null when no selection uses this slot's location_id, which is slot
            // index + 1.
            ExternalData.SelectUICharaData select = ed.selectCharaList.Find(p => p.location_id == index + 1);
            if (select != null)
            {
                playerData = ed.GetPlayerCharaData(select.chara_no);
            }

            // The add icon is also shown when a selection exists but GetPlayerCharaData returns
            // null for its chara_no.
            if (playerData != null && ed.selectCharaList.Exists(p => p.location_id == index + 1))
            {
                iconBaseList[index].EditUnitData(false, false, false, playerData, false, true, InfiniteScrollItemBase.SortType.None);
            }
            else
            {
                iconBaseList[index].AddMultiIcon();
            }
        }
    }

    public void OnClickLeagueAddMultiCommit()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        um.OnClickLeagueAddMultiCommit();
    }

    public void OnClickLeagueAddMultiUnitsClear()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
        // SetState is passed as the callback for the UIManager clear call.
        um.OnClickAddMultiLeagueUnitsClear(SetState);
    }

}
