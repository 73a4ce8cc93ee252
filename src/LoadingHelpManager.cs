/*
 * Keeps texture load tasks keyed by name; duplicate names are allowed, and most methods act on
 * every matching task.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Data関連の簡略化するクラス。
/// </summary>
public class LoadingHelpManager
{
	public List< LoadingHelpData > taskList = new List<LoadingHelpData>();
	
	public LoadingHelpManager()
	{
		this.taskList	=	new List<LoadingHelpData>();
	}
	
	public void AddTask( string textureName, System.Action< Texture2D > callback )
	{
		taskList.Add( new LoadingHelpData( textureName, callback ) );
	}
	
	public void UpdateTask( string textureName, System.Action< Texture2D > callback )
	{
		foreach( LoadingHelpData data in taskList )
		{
			if( !data.IsTextureName( textureName ) )
			{
				continue;
			}
			
			// Every task with this name gets the new callback and becomes Loading.
			data.UpdateAction( callback );
		}
	}
	
	public void StartLoad( string textureName )
	{
		foreach( LoadingHelpData data in taskList )
		{
			if( !data.IsTextureName( textureName ) )
			{
				continue;
			}
			
			data.SetPhase( LoadingHelpPhase.Loading );
		}
	}

	public void UnloadTask()
	{
		foreach( LoadingHelpData data in taskList )
		{
			// Marks every task Unload but removes none; ClearTask does the removal.
			data.SetPhase( LoadingHelpPhase.Unload );
		}
	}

	public void ClearTask( string textureName)
	{
		// Walks backward so RemoveAt does not skip the entry after a removed one; each match is
		// reset before it is removed.
		for( int i = taskList.Count - 1; i >= 0; --i)
		{
			if( !taskList[i].IsTextureName( textureName ) )
			{
				continue;
			}

			taskList[i].CleanData ();
			taskList.RemoveAt( i );
		}
	}
	
	public void ActionTask( string textureName, Texture2D texture )
	{
		foreach( LoadingHelpData data in taskList )
		{
			if( !data.IsTextureName( textureName ) )
			{
				continue;
			}
			
			// The list is being enumerated here, so a callback that adds or removes tasks makes
			// the foreach throw.
			data.Action( texture );
		}
	}
	
	public bool IsInTaskList( string textureName )
	{
		foreach( LoadingHelpData data in taskList )
		{
			if( data.IsTextureName( textureName ) )
			{
				return true;
			}
		}
		return false;
	}
	
	public LoadingHelpPhase GetPhase( string textureName )
	{
		foreach( LoadingHelpData data in taskList )
		{
			if( !data.IsTextureName( textureName ) )
			{
				continue;
			}
			
			// Returns only the first match's phase; Error means no task has that name.
			return data.NowPhase;
		}
		
		return LoadingHelpPhase.Error;
	}
}
