using UnityEngine;

/// <summary>
/// ユニット詳細のスキル欄に置くスキルビューワーへのボタン
/// </summary>
public class UnitDetailSkillViewObject : MonoBehaviour
{
}
