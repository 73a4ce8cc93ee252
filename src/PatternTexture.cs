/*
 * Draws fills and rectangles into a bottom-up Color buffer, one entry per pixel, and copies it
 * into the Texture2D only when Draw is called.
 */
using UnityEngine;

/// <summary>
/// 塗りつぶしと矩形で描くテクスチャ
/// 描画はメモリ上のバッファに行い、Draw でテクスチャへ書き込む。座標は左下原点のピクセル。
/// </summary>
public class PatternTexture
{
	private Texture2D texture;
	private Color[] pixels;

	public int width { get { return texture.width; } }
	public int height { get { return texture.height; } }

	public PatternTexture( int _width, int _height )
	{
		texture = new Texture2D( _width, _height );
		pixels = new Color[ _width * _height ];
	}

	// 全面を塗りつぶす
	public void Fill( Color color )
	{
		for( int i = 0; i < pixels.Length; i++ ) {
			pixels[ i ] = color;
		}
	}

	// (x0,y0)-(x1,y1) の矩形を塗りつぶす(x1,y1 の列・行は含まない)。テクスチャの外は切り捨てる
	public void Rectangle( Color color, int x0, int y0, int x1, int y1 )
	{
		// Corners may come in any order and are clamped to the texture. Example: on a 4×4 texture,
		// (5, 2)-(−3, 4) fills columns 0–3 and rows 2–3.
		int left   = Mathf.Clamp( Mathf.Min( x0, x1 ), 0, width );
		int right  = Mathf.Clamp( Mathf.Max( x0, x1 ), 0, width );
		int bottom = Mathf.Clamp( Mathf.Min( y0, y1 ), 0, height );
		int top    = Mathf.Clamp( Mathf.Max( y0, y1 ), 0, height );

		for( int y = bottom; y < top; y++ ) {
			for( int x = left; x < right; x++ ) {
				pixels[ y * width + x ] = color;
			}
		}
	}

	// バッファをテクスチャに書き込む
	public void Draw()
	{
		texture.SetPixels( pixels );
		texture.Apply();
	}

	public Texture2D GetTexture()
	{
		return texture;
	}
}
