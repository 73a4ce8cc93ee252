/*
 * Fits a fixed virtual portrait screen onto the device once at startup and keeps the result across
 * scene loads. Awake picks a render size that keeps the virtual size along the tighter axis, then
 * sets the screen and camera. It stores that size and a viewport rectangle covering the virtual
 * area, and each scene load copies the height into the UI root.
 */
using UnityEngine;
using System.Security.Cryptography;

// 解析度調整システム
public class ResolutionSwitch : SingleObject<ResolutionSwitch>
{
	[HideInInspector] public int width;	
	[HideInInspector] public int height;
	[HideInInspector] public float widthCut;
	[HideInInspector] public float heightCut;
	public float virtualScreenWidth = 640;
	public float virtualScreenHeight = 1136;
	public Rect viewAspect =  new Rect( 0.0f , 0.0f , 1.0f , 1.0f );

	protected void Awake()
	{	
		DontDestroyOnLoad(gameObject);
		
		// スリープを無効にする
		Screen.sleepTimeout = 0;
		
		// 現在の端末の解像度を取得
		int screenWidth = Screen.width;
		int screenHeight = Screen.height;
		// These locals shadow the public fields of the same names and only feed viewAspect.
		float widthCut = 0.0f;
		float heightCut = 0.0f;
		
		// 解像度の補正を行う
		// virtualWidth , virtualHeight の比率から縦幅基準か横幅基数の補正を決定する
		float virtualASpectRatio = virtualScreenWidth / virtualScreenHeight;
		float nowAspectRatio = screenWidth / (float)screenHeight;
		int CorrectHeight = (int)virtualScreenHeight;
		int CorrectWidth = (int)virtualScreenWidth;
		
		// Example with a 1536 x 2048 screen (aspect 0.75) against 640 x 1136 (about 0.563): the
		// render size becomes 852 x 1136, the virtual area spans 1153 pixels, and widthCut is
		// about 0.248, split evenly between both sides.
		if ( nowAspectRatio > virtualASpectRatio ) { // 解像度が横長い
			CorrectHeight = (int)virtualScreenHeight;
			CorrectWidth = (int)( virtualScreenHeight * nowAspectRatio );
			
			// 余白の計算
			int w = (int)(screenHeight * virtualASpectRatio);
			widthCut = 1.0f - (float)w / (float)screenWidth - 0.001f;
		} else if ( nowAspectRatio < virtualASpectRatio ) { // 解像度が縦長い
			CorrectWidth = (int)virtualScreenWidth;			
			CorrectHeight = (int)( virtualScreenWidth / nowAspectRatio );
			
			// 余白の計算
			int h = (int)(screenWidth / virtualASpectRatio);
			heightCut = 1.0f - (float)h / (float)screenHeight - 0.002f;
		} else { // そのまま
			CorrectHeight = (int)virtualScreenHeight;
			CorrectWidth = (int)virtualScreenWidth;
		}

		Screen.SetResolution( CorrectWidth , CorrectHeight , false );

		var maincamera = GameObject.Find("CameraMain").GetComponent<Camera>();
		DontDestroyOnLoad(maincamera);
		// Half the render height in world units makes one unit one render pixel vertically;
		// integer division turns 1136 into 568.
		maincamera.orthographicSize = CorrectHeight / 2;
		
		
		// 解像度補正値の取得
		width = CorrectWidth;
		height = CorrectHeight;
		viewAspect = new Rect( widthCut/2f , heightCut/2f , 1.0f - widthCut , 1.0f - heightCut );
		
	}

    private void OnLevelWasLoaded(int level)
    {
		var root = FindObjectOfType (typeof(UIRoot)) as UIRoot;
		if (root != null) {
			root.manualHeight = height;
		}
    }
}
