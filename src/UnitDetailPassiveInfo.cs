/*
 * Fills the field and buddy passive skill labels. For each skill, it looks up the skill, its
 * description text and the parameters from its secondScript, formats them together, and finally
 * calls the callback synchronously.
 */
using UnityEngine;

public class UnitDetailPassiveInfo : MonoBehaviour
{
	public UILabel fieldSkillInfo = null;
	public UILabel buddySkillInfo = null;

	public ExternalData ed {get{return SingleObject<ExternalData>.instance;}}


	public void Initialize(uint _fieldSkillId, uint _buddySkillId, System.Action _callback) {

		// Field
		PassiveSkill fieldSkill = ed.GetFieldSkills(_fieldSkillId);
		string desc = ed.GetLanguageData(fieldSkill.explanationLangId);
		string[] param = ed.GetScriptParams(fieldSkill.secondScript);
		// If string.Format throws, for example when the text has more placeholders than
		// parameters, the unformatted description is shown instead.
		try {
			fieldSkillInfo.text = string.Format(desc, param);
		} catch{
			int count = ed.GetReplaceTagCount(desc);
			if (param.Length != count) {
			}
			fieldSkillInfo.text = desc;
		}
		
		// Buddy.
		PassiveSkill buddySkill = ed.GetBuddySkill(_buddySkillId);
		desc = ed.GetLanguageData(buddySkill.explanationLangId);
		param = ed.GetScriptParams(buddySkill.secondScript);
		try {
			buddySkillInfo.text = string.Format(desc, param);
		} catch {
			int count = ed.GetReplaceTagCount(desc);
			if (param.Length != count) {
			}
			buddySkillInfo.text = desc;
		}

		_callback();
	}
}
