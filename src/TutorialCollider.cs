/*
 * Blocks touches outside a rectangular hole during the tutorial. SetCollider removes the old
 * blocks and adds up to four box colliders around the hole, covering an area centred on the
 * origin. The top and bottom strips span the full width, and the side strips only the hole's
 * height, so the strips never overlap.
 */
using UnityEngine;

/// <summary>
/// チュートリアル中のタッチ制限
/// 穴(中心座標とサイズ)の外側を四枚のコライダーで覆い、穴の中のボタンだけを押せるようにする。
/// 覆う範囲は TutorialManager.TutorialWidth × TutorialHeight (原点中心)。
/// </summary>
public class TutorialCollider : MonoBehaviour
{
	// Collider設定
	public void SetCollider( Rect hole )
	{
		// Destroy takes effect at the end of the frame, so the old blocks still exist for the rest
		// of this frame beside the new ones.
		foreach( Transform child in transform ) {
			Destroy( child.gameObject );
		}

		float left   = -TutorialManager.TutorialWidth / 2.0f;
		float right  = TutorialManager.TutorialWidth / 2.0f;
		float bottom = -TutorialManager.TutorialHeight / 2.0f;
		float top    = TutorialManager.TutorialHeight / 2.0f;

		// hole.x and hole.y are read as the hole's centre, not as Rect's usual corner. In a
		// 960×640 area, a 200×100 hole centred at (100,50) gives side strips from -480 to 0 and
		// from 200 to 480, each 0 to 100 high.
		float holeLeft   = hole.x - hole.width / 2.0f;
		float holeRight  = hole.x + hole.width / 2.0f;
		float holeBottom = hole.y - hole.height / 2.0f;
		float holeTop    = hole.y + hole.height / 2.0f;

		// 上下は全幅、左右は穴の高さの分だけ覆う
		AddBlock( "Top", left, holeTop, right, top );
		AddBlock( "Bottom", left, bottom, right, holeBottom );
		AddBlock( "Left", left, holeBottom, holeLeft, holeTop );
		AddBlock( "Right", holeRight, holeBottom, right, holeTop );
	}

	private void AddBlock( string blockName, float xMin, float yMin, float xMax, float yMax )
	{
		// 穴が端に接している側は覆う幅が無い
		if( xMax <= xMin || yMax <= yMin ) {
			return;
		}

		GameObject block = new GameObject( blockName );
		// Each block takes the parent's layer and sits at its origin. Only the collider's centre
		// and size place the block.
		block.layer = gameObject.layer;
		block.transform.parent = transform;
		block.transform.localPosition = Vector3.zero;
		block.transform.localScale = Vector3.one;

		BoxCollider boxCollider = block.AddComponent<BoxCollider>();
		// Centre and size are the strip's midpoint and extent. The depth of 1 gives the box some
		// thickness.
		boxCollider.center = new Vector3( ( xMin + xMax ) / 2.0f, ( yMin + yMax ) / 2.0f, 0.0f );
		boxCollider.size = new Vector3( xMax - xMin, yMax - yMin, 1.0f );
	}
}
