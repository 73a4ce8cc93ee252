/*
 * Builds and refreshes a five-slot team row of unit icons and shows the team's HP and cost totals.
 * SetState creates the icon objects the first time it runs and reuses them afterwards. For each
 * slot it looks for a selection in ExternalData's selectCharaList. A filled slot gets the
 * character's data, an empty slot gets the add icon, and the totals only count slots with a
 * non-zero charaNo. The commit and clear handlers play a sound and hand off to UIManager, and
 * clear passes SetState along as its callback.
 */
using UnityEngine;
using System.Collections.Generic;

public class UnitAddMulti : MonoBehaviour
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

    public UILabel TotalCostMax;
    public UILabel TotalHPLabel;

    public List<UnitIconBase> iconBaseList = new List<UnitIconBase>();

    ///////////////////////////////////////////////////////////////////////////////////////////

    public void SetState()
    {
        // Also indexes GameConfig.LocationPosition, so that array needs at least five entries.
        const int maxCount = 5;

        for (int i = 0; i < maxCount; i++)
        {
            // Only missing slots are created. The first call builds slots 0 to 4, and later calls
            // find all five present and only update them.
            if (iconBaseList.Count <= i)
            {
                GameObject o = Object.Instantiate(unitIconBasePrefab) as GameObject;
                Transform ot = o.transform;
                ot.parent = units;
                ot.localPosition = new Vector3(GameConfig.LocationPosition[i], 0f, 0f);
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

        int totalHp = 0;
        int TotalCost = 0;
        int TotalLuck = 0;

        for (int index = 0; index < maxCount; index++)
        {
            // location_id is 1-based, so slot index 0 matches location_id 1 and slot 4 matches
            // location_id 5.
            if (ed.selectCharaList.Exists(p => p.location_id == index + 1))
            {
                iconBaseList[index].EditUnitData(
                    false
                    , false
                    , false
                    , ed.GetPlayerCharaData(ed.selectCharaList.Find(p => p.location_id == index + 1).chara_no)
                    , false
                    , true
                    , InfiniteScrollItemBase.SortType.None
                );
            }
            else
            {
                iconBaseList[index].AddMultiIcon();
            }

            // Slots whose icon reports charaNo 0 are left out of every total.
            if (iconBaseList[index].charaNo != 0)
            {
                Unit unit = ed.GetUnit(iconBaseList[index].id, GameConfig.BattleMode.Normal);

                totalHp += unit.GetHp(iconBaseList[index].charaData.chara_level);
                TotalCost += unit.GetCostWithAbility((Net.CharaUnitData)iconBaseList[index].charaData);
                TotalLuck += (int)iconBaseList[index].charaData.luck;
            }
        }

        // The clear button is grayed out while no character is selected.
        clearButton.ChangeGrayOutMode(ed.selectCharaList.Count < 1);
        TotalHPLabel.text = totalHp.ToString();
        // Shows the current cost against the team maximum, e.g. a cost of 12 and a maximum of 40
        // gives "12/40".
        TotalCostMax.text = string.Format("{0}/{1}", TotalCost, ed.getMaxTeamCost);
    }

    public void OnClickAddMultiCommit()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_SELECT, SingleObject<ExternalData>.instance.getSEVolume, false);
        um.OnClickAddMultiCommit();
    }

    public void OnClickAddMultiUnitsClear()
    {
        SingleObject<AudioManager>.instance.SE_UI_play(AudioManager.SE_Type.SE_CANCEL_AUDIO, SingleObject<ExternalData>.instance.getSEVolume, false);
        um.OnClickAddMultiUnitsClear(SetState);
    }

}
