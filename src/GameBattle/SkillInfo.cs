/*
 * Runs a skill attack as a staged action: the first StartUpdate call darkens the screen, prepares
 * the unit's action animation, and spawns a cut-in effect plus a name label. Later calls return
 * false until the cut-in stops playing; then the cut-in objects are destroyed and true is
 * returned. PlayAction then starts the motion, and EndUpdate lifts the darkening once. Destroy
 * runs both teardown steps, so an action cut short still removes its cut-in and ends the blind.
 */
using UnityEngine;

namespace GameBattle
{
	/// <summary>
	/// スキルの行動。暗転してカットインと技名を出してから、スキルモーションで攻撃する。
	/// </summary>
	public class SkillInfo : AttackInfo
	{
		protected override CharacterBase.UseAttackType atkType { get { return CharacterBase.UseAttackType.Skill; } }

		/// <summary>カットインに出す技名（反撃技でなければ）</summary>
		protected virtual string getDefaultCutInLabel {
			get {
				// The secret-skill flag picks unit.secret over unit.skill; a unit without that
				// skill gets an empty label and no language lookup.
				Skill skill = paramInfo.isSecretSkill ? unit.secret : unit.skill;
				return skill == null ? string.Empty : SingleObject<ExternalData>.instance.GetLanguageData(skill.langNameID);
			}
		}

		private SpriteEffectController cutIn;
		private CutInLabel cutInLabel;
		private bool isBlind;
		private bool isCutInPlay;

		public override bool isEffectUpdate { get { return isCutInPlay; } }

		protected override bool StartUpdate()
		{
			// isBlind doubles as a first-call guard, so this setup runs once per action even
			// though StartUpdate is polled every frame.
			if(!isBlind) {
				isBlind = true;
				actionMng.BlindBegin();
				unit.PresetAnimEx_Action(IsExCounterMode);

				cutIn = paramInfo.isSecretSkill ? actionMng.CreateSecretCutInEffect() : actionMng.CreateCutInEffect();
				// If the unit rejects the icon cut-in, the created one is destroyed and a fallback
				// is created instead; the fallback is shown without being passed to
				// SetCutInEffect.
				if(!unit.SetCutInEffect(cutIn)) {
					if(cutIn) { Object.Destroy(cutIn.cachedGameObject); }
					cutIn = paramInfo.isSecretSkill ? actionMng.CreateSecretNormalCutInEffect() : actionMng.CreateNoIconCutInEffect();
				}
				if(cutIn) {
					cutIn.SetActive(true);
					cutIn.PlayEffect(false);
				}

				cutInLabel = actionMng.CreateCutInLabel();
				if(cutInLabel && cutInLabel.label) {
					// An ex-counter computation shows exCounterLabel in place of the skill name.
					cutInLabel.label.text = paramInfo.compute.isExCounter() ? paramInfo.exCounterLabel : getDefaultCutInLabel;
				}
				isCutInPlay = true;
			}

			// Returning false keeps the caller polling; a null cut-in skips the wait entirely.
			if(cutIn && cutIn.isPlay()) { return false; }
			EndCutIn();
			return true;
		}

		protected override void PlayAction()
		{
			unit.AnimEx_Action(false);
		}

		protected override bool EndUpdate()
		{
			if(isBlind) {
				isBlind = false;
				actionMng.BlindEnd();
			}
			return true;
		}

		private void EndCutIn()
		{
			isCutInPlay = false;
			if(cutIn) { Object.Destroy(cutIn.cachedGameObject); }
			cutIn = null;
			if(cutInLabel) { Object.Destroy(cutInLabel.gameObject); }
			cutInLabel = null;
		}

		public override void Destroy()
		{
			EndCutIn();
			// EndUpdate only calls BlindEnd when the blind was begun, so Destroy can run after a
			// normal finish without ending it twice.
			EndUpdate();
			base.Destroy();
		}
	}
}
