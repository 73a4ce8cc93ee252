using UnityEngine;

/// <summary>
/// バトル画面のユニットのサムネイル (GameReferenceContainer がプレハブを持つ)
/// </summary>
public class UnitThumbnailBase : MonoBehaviour
{
	/// <summary>サムネイルに出す案内の種類</summary>
	public enum GuideType
	{
		None,
	}
}
