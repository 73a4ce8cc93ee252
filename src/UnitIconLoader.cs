/*
 * Shows a unit icon on a UITexture by polling UnitIconManager every frame for the state of the
 * requested id. LoadIconTexture stores the id and callback and queues a load; Update spins the
 * loading sprite until the state is Loaded, then assigns the cached texture, enables it and fires
 * the callback. The manager holds the textures; this component only references them.
 */
using UnityEngine;
using System;

public class UnitIconLoader : MonoBehaviour {

    [SerializeField]
    UISprite loadingSprite;

	//----------------------------------------------------------------------
	// ユニットアイコン画像を表示するコンポーネント
	//----------------------------------------------------------------------
	public UITexture	texture { get; set; }
	
	//----------------------------------------------------------------------
	private	int					imageId;
	/// <summary>
	/// Set once the texture for the current id has been applied, so Update assigns it and fires the
	/// callback only once per LoadIconTexture call.
	/// </summary>
	private	bool				isSetted;
	private Action				loadedCallback;
	
	//----------------------------------------------------------------------
	// Monobehaviour methods
	//----------------------------------------------------------------------
	void Awake() {
		imageId = 0;
		isSetted = false;
		loadedCallback = null;
	}

	void OnDestroy() {
		if( texture != null ) {
			texture.mainTexture = null;
		}
	}
	void Update () {
		
		UnitIconManager.State state = SingleObject<UnitIconManager>.instance.GetState( imageId );

        if( loadingSprite != null ) {
            if( state == UnitIconManager.State.Loaded ) {
                if( loadingSprite.isActiveAndEnabled == true ) loadingSprite.gameObject.SetActive( false );
            }
            else {
                if( loadingSprite.isActiveAndEnabled != true ) loadingSprite.gameObject.SetActive( true );
                
                Vector3 euler = loadingSprite.transform.localEulerAngles;
                // Lowers z each frame, turning the spinner one full turn per second.
                loadingSprite.transform.localEulerAngles = new Vector3( euler.x, euler.y, euler.z - Time.deltaTime * 360f );;
            }
        }

		switch( state ) {

			case UnitIconManager.State.None:
				// Requests again when the manager has no record of the id, as after its cache is
				// cleared, unless the texture was already applied.
				if( !isSetted && imageId > 0 ) {
					SingleObject<UnitIconManager>.instance.LoadRequest( imageId );
				}
				break;
				
			case UnitIconManager.State.Loading:
				break;
				
			case UnitIconManager.State.Loaded:
				if( !isSetted ) {
					isSetted = true;
					if( texture != null ) {
						texture.mainTexture = SingleObject<UnitIconManager>.instance.GetTexture( imageId );
                        texture.enabled = true;

					}
					if( loadedCallback != null ) {
						loadedCallback();
					}
				}

				break;
				
		}


	}
	
	//	アイコン画像設定要求
	public void LoadIconTexture( int imageId, Action callback ) {
		
		if( texture == null ) { return; }
		
		// An id of zero or below, e.g. 0, hides the texture and calls back at once without queuing
		// a load.
		if( imageId <= 0 ) {
			
			this.imageId = imageId;
			
			texture.enabled = false;
			
			callback();
			return;
		}

		this.imageId = imageId;
		isSetted = false;
		loadedCallback = callback;
        texture.enabled = false;
        
        SingleObject<UnitIconManager>.instance.LoadRequest( imageId );
	}
}
