/*
 * Converts a Vector3 into virtual-resolution space and exposes that space's integer size.
 */
using UnityEngine;

/// <summary>
/// 仮想解像度変換用インターフェイス
/// </summary>
public interface IVirtualResolution
{
	Vector3 TransformToVirtual( Vector3 gp );
	int VirtualWidthInt{ get;}
	int VirtualHeightInt{get;}
}
