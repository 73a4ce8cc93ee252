/*
 * One pending texture load: a name, a phase that starts at Wait, and a callback that Action calls
 * with the loaded texture.
 */
using UnityEngine;

public class LoadingHelpData
{
	public LoadingHelpPhase		loadingPhase;
	public string				textureName;
	public System.Action<Texture2D>	callback;
	
	public LoadingHelpData( string name, System.Action<Texture2D> callback )
	{
		loadingPhase		=	 LoadingHelpPhase.Wait;
		this.textureName	=	 name;
		this.callback		=	 callback;
	}

	public void SetPhase( LoadingHelpPhase phase )
	{
		loadingPhase		=	phase;
	}
	
	public void Action( Texture2D texture )
	{
		if( this.callback != null )
			callback( texture );
	}
	
	public void UpdateAction( System.Action<Texture2D> callback )
	{
		this.callback = callback;
		// Replaces the callback and moves the phase to Loading in one step.
		this.loadingPhase = LoadingHelpPhase.Loading;
	}

	public void CleanData( )
	{
		this.loadingPhase	= LoadingHelpPhase.Wait;
		// With the name cleared, IsTextureName no longer matches the old name, so manager lookups
		// skip this entry.
		this.textureName	= string.Empty;
		this.callback		= null;
	}
	
	public bool IsTextureName( string name )
	{
		return textureName == name;
	}
	
	public LoadingHelpPhase NowPhase
	{
		get{ return loadingPhase; }
	}
}
