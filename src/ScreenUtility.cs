/*
 * Switches between a saved full resolution and a reduced one with a lower frame rate.
 * SaveScreenSize must run first to record the real screen size; until then both paths use 750 x
 * 1334.
 */
using UnityEngine;


public static class ScreenUtility
{
	public static bool isLowQuality { get; private set; }
	public static int targetFrameRate = 60;
	private static int _originalScreenWidth = Mathf.RoundToInt( 750f );
	private static int _originalScreenHeight = Mathf.RoundToInt( 1334f );
	public static int originalScreenWidth { get{ return _originalScreenWidth; } private set{ _originalScreenWidth = value; } }
	public static int originalScreenHeight { get{ return _originalScreenHeight; } private set{ _originalScreenHeight = value; } }
	
	public static void SaveScreenSize()
	{
		originalScreenWidth = Screen.width;
		originalScreenHeight = Screen.height;
	}
	
	public static void SetLowQuality( int fps = 30 )
	{
		isLowQuality = true;
		
		int screenWidth = originalScreenWidth;
		int screenHeight = originalScreenHeight;
		int correctWidth = Mathf.RoundToInt( 750f );
		int correctHeight = Mathf.RoundToInt( 1334f );
		
		int nowWidth = screenWidth;
		int nowHeight = screenHeight;
		
		// 現在の画面寸法を半分にしつつ、指定フレームセットの寸法を下回らないように輪郭を保持（予め出来ないのがC#の仕様）
		for ( ; nowWidth > correctWidth && nowHeight > correctHeight ; nowWidth /= 2 , nowHeight /= 2 );
		
		// 指定フレームセットの寸法を下回ったらとりあえず戻す
		if ( nowWidth < correctWidth || nowHeight < correctHeight ) {
			float rate1 = (float)correctWidth / (float)screenWidth;
			float rate2 = (float)correctHeight / ( float )screenHeight;

			// より比率の大きい方がオーバーした際の補正値なので調整
			if ( rate1 > rate2 ) {
				nowWidth = correctWidth;
				nowHeight = (int)( screenHeight * rate1 );
			} else {
				nowHeight = correctHeight;
				nowWidth = (int)( screenWidth * rate2 );
			}

		}
		
		Application.targetFrameRate = fps;
		Screen.SetResolution( nowWidth , nowHeight , true );
	}
	
	public static void SetHighQuality( int fps = 60 )
	{
		isLowQuality = false;
		Application.targetFrameRate = fps;
		
		Screen.SetResolution( originalScreenWidth , originalScreenHeight , true );
	}
	
}
