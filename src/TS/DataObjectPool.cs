using UnityEngine;

namespace TS
{
	/// <summary>
	/// 生成して使い回す表示部品の基底 (使わない間は enabled を切って残しておく)
	/// </summary>
	public class DataObjectPool : MonoBehaviour
	{
	}
}
