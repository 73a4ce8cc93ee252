/*
 * Shows one skill panel, normal or S skill. Initialize fills the name, description, chakra cost
 * and notes; GrayOut recolors the panel's widgets and switches its buttons to gray mode.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class UnitDetailSkillInfo : MonoBehaviour
{
    public UISprite frame = null;

	public UILabel skillName = null;
	public UILabel skillInfo = null;
	public UILabel useChakura = null;
    public UILabel skillNotes = null;
    public Transform skillViewButtonParent = null;
    public GameObject skillViewButtonPrefab = null;

    UIWidget[] components = null;
    UnitDetailSkillViewObject skillViewObject;
    List<CommonButtonSetting> commonButtons = new List<CommonButtonSetting>();

	public ExternalData ed {
		get{return SingleObject<ExternalData>.instance;}
	}
	
	public void Initialize(Unit _unit, bool _isSSkill) {

        if (_isSSkill) {
            Skill ssk = ed.GetSkill(_unit.sSkillId);
            skillName.text = ed.GetLanguageData(ssk.langNameID);
            skillInfo.text = ed.GetSkillInfoText(_unit.sSkillId);
            // The S-skill cost is shown as twice chakuraMax; for example, 5 is shown as 10.
            useChakura.text = ((_unit.chakuraMax) * 2).ToString();
        } else {
            Skill sk = ed.GetSkill(_unit.skillId);
            skillName.text = ed.GetLanguageData(sk.langNameID);
            skillInfo.text = ed.GetSkillInfoText(_unit.skillId);
            useChakura.text = (_unit.chakuraMax).ToString();
        }

        // The notes text is formatted with the unit's rarity.
        skillNotes.text = string.Format(ed.GetLanguageData("system_679"), _unit.rare);       
    }

    public void GrayOut(bool isGray) {
        // The first call caches the child widgets and moves any that carry CommonButtonSetting
        // into commonButtons. Iterating backward keeps indices valid during removal. The cache is
        // reused afterward, so widgets added later are not recolored.
        if (components == null) {
            List<UIWidget> widgetList = new List<UIWidget>(base.gameObject.GetComponentsInChildren<UIWidget>());
            for (int i = widgetList.Count - 1; 0 <= i; --i) {
                CommonButtonSetting button = widgetList[i].GetComponent<CommonButtonSetting>();
                if (!button) { continue; }
                commonButtons.Add(button);
                widgetList.RemoveAt(i);
            }
            components = widgetList.ToArray();
        }
        
        // The frame gets a dark tint and skillInfo goes from black to gray; other widgets go from
        // white to gray. skillNotes is left out of the recoloring and is shown only while grayed.
        for (int i = 0; i < components.Length; ++i) {
            skillNotes.enabled = isGray;
            if (components[i] == frame) {
                components[i].color = (!isGray) ? Color.white : new Color(0.219607843137f, 0.188235294118f, 0.156862745098f);
            } else if (components[i] == skillInfo) {
                components[i].color =  (!isGray) ? Color.black : Color.gray;
            } else if (components[i] != skillNotes) {
                components[i].color =  (!isGray) ? Color.white : Color.gray;
            }
        }
        // Buttons use their own gray-out mode instead of a color change.
        for (int i = commonButtons.Count - 1; 0 <= i; --i) {
            commonButtons[i].ChangeGrayOutMode(isGray);
        }

    }
}
