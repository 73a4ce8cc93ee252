/*
 * Builds a full-screen dark overlay with a clear rectangular hole over the target, and frees the
 * generated material and texture when the object is destroyed.
 */
using UnityEngine;

public class TutorialMask : MonoBehaviour
{
	private UITexture uiTexture;

	/// <summary>
	/// Destroys the material and texture made for this mask in SetMask along with the object.
	/// </summary>
	void OnDestroy()
	{
		UITexture texture = GetComponent<UITexture>();
		if( texture != null ) {
			DestroyImmediate( texture.material );
			texture.material = null;

			DestroyImmediate( texture.mainTexture );
			texture.mainTexture = null;
		}
	}

	// Use this for initialization
	void Start()
	{
	}

	// Update is called once per frame
	void Update()
	{
	}

	public void SetMask( Rect hole, float mask_alpha )
	{
		// Converts the hole from centre-relative coordinates to texture pixels. Example: a 200 by
		// 100 hole at (0, 0) gives left 567, right 767, top 800 and bottom 900.
		int position_left   = ( int )( hole.x - hole.width / 2.0f + TutorialManager.TutorialWidth / 2.0f );
		int position_top    = ( int )( hole.y - hole.height / 2.0f + TutorialManager.TutorialHeight / 2.0f );
		int position_bottom = ( int )( hole.y + hole.height / 2.0f + TutorialManager.TutorialHeight / 2.0f );
		int position_right  = ( int )( hole.x + hole.width / 2.0f + TutorialManager.TutorialWidth / 2.0f );

		// Flips the vertical edges so y counts from the other side: top 800 becomes 900 and bottom
		// 900 becomes 800.
		position_top    = ( int )TutorialManager.TutorialHeight - position_top;
		position_bottom = ( int )TutorialManager.TutorialHeight - position_bottom;

		PatternTexture tutorial = new PatternTexture( ( int )TutorialManager.TutorialWidth, ( int )TutorialManager.TutorialHeight );
		tutorial.Fill( Color.clear );
		// Four black rectangles fill the area outside the hole edges and leave the hole clear.
		tutorial.Rectangle( Color.black, 0, 0, ( int )TutorialManager.TutorialWidth, position_bottom );
		tutorial.Rectangle( Color.black, 0, position_top, ( int )TutorialManager.TutorialWidth, ( int )TutorialManager.TutorialHeight );
		tutorial.Rectangle( Color.black, 0, 0, position_left, ( int )TutorialManager.TutorialHeight );
		tutorial.Rectangle( Color.black, position_right, 0, ( int )TutorialManager.TutorialWidth, ( int )TutorialManager.TutorialHeight );
		tutorial.Draw();

		UITexture texture = this.gameObject.AddComponent<UITexture>();
		texture.mainTexture = tutorial.GetTexture();
		texture.material = ResourceManager.CreateMaterial( tutorial.GetTexture() );
		texture.width  = ( int )TutorialManager.TutorialWidth;
		texture.height = ( int )TutorialManager.TutorialHeight;
		// Opacity comes from the colour alpha, mask_alpha divided by 255.
		texture.color = new Color( 0, 0, 0, mask_alpha / 255.0f );
		texture.depth = 0;
	}
}
