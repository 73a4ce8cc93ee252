/*
 * Loads unit icon textures on demand and caches them. LoadRequest puts an id in a queue, and
 * Update moves up to three ids per frame into LoadTexture, which starts an asset-bundle coroutine
 * and marks the id as loading until its callback stores the texture. GetState derives an id's
 * status from the cache, the loading list and the queue, in that order. The collections are
 * created in Awake, so other calls must come after it.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using System.Linq;

public class UnitIconManager : SingleObject<UnitIconManager> {

	//	ロード結果を記憶する
	private Dictionary<int, Dictionary<int, Texture2D>>	textures;
	
	/// <summary>
	/// Ids whose coroutine has started but whose callback has not yet run.
	/// </summary>
	private List<int> loadings;
	
	//	更新可能数
	private	const int MaxUpdateQueue = 3;
	
	//	ロード予定データ
	private	Queue<int>	queue;
	
	public enum State {
		None,
		Loading,
		Loaded,
	}

	class LoadParam {
		public int		imageId;
		public Action	loadedCallback;
		public LoadParam() {
			
		}
		public LoadParam( int imageId, Action callback ) {
			this.imageId = imageId;
			this.loadedCallback = callback;
		}
	}
	
	//	---------------------------------------------------------------------
	void Awake() {
		textures = new Dictionary<int, Dictionary<int, Texture2D>>();
		loadings = new List<int>();
		queue = new Queue<int>();
	}
	
	//	---------------------------------------------------------------------
	void Update() {
		
		// The queue is checked on each pass, so at most three loads start per frame; seven queued
		// ids take three frames.
		for( int i = 0; i < MaxUpdateQueue; i++ ) {
			if( queue.Any() ) {
				int info = queue.Dequeue();
				LoadTexture( info );
			}
		}
	}
	
	public State GetState( int imageId ) {
		if( GetTexture( imageId ) != null )				return State.Loaded;
		else if( loadings.Contains( imageId ) )			return State.Loading;
		else if( queue.Contains( imageId ) )			return State.Loading;
		else											return State.None;
	}

	public void LoadRequest( int imageId ) {
		if( GetState( imageId ) == State.None ) { // ロードしているかどうか調べて、ロードしていなかったらキューに追加
			queue.Enqueue( imageId );
		}
	}
	
	//	---------------------------------------------------------------------
	public void LoadTexture( int imageId ) {

		switch( GetState( imageId ) ) {
			case State.None:
				loadings.Add( imageId );
				// The id stays in loadings until the callback stores the texture, so GetState
				// reports Loading rather than None in between.
				StartCoroutine(
                    SingleObject<AssetBundleResource.ABRManager>.instance.LoadUnitIconTextureCoroutine( imageId, true, 
                                                          (texture) => {
					                                          SetTexture( imageId, texture );
					                                          if( loadings.Contains( imageId ) ) loadings.Remove( imageId );
					
					                                          return;
				                                          }
				            )
				);
				break;
			case State.Loading:
			case State.Loaded:
				return;
		}
	}
	
	//	---------------------------------------------------------------------
	public Texture2D GetTexture( int imageID ) {
		
		Dictionary<int, Texture2D> container;
		Texture2D result;
		
		if( textures.TryGetValue( GetIndexId( imageID ), out container ) ) {
			if( container.TryGetValue( imageID, out result ) ) {
				return result;
			}
		}
		
		return null;
	}
	
	private void SetTexture(int imageId, Texture2D texture) {
		
		int indexId = GetIndexId(imageId);
		
		if (!textures.ContainsKey(indexId)) {
			textures.Add(indexId, new Dictionary<int, Texture2D>());
		}
		// An id already cached keeps its first texture.
		if (!textures[indexId].ContainsKey(imageId)) {
			textures[indexId].Add(imageId, texture);
		}
	}
	
	/// <summary>
	/// Stop loading and clear all cached textures.
	/// </summary>
	public void DestoryTextures () {
		// With the coroutines stopped their callbacks never run, so loadings is emptied too;
		// otherwise those ids would report Loading forever.
		StopAllCoroutines();

		loadings.Clear();
        queue.Clear();

		foreach(KeyValuePair<int, Dictionary<int, Texture2D>> pair in textures ) {
			pair.Value.Clear();		
		}
		textures.Clear();
	}
	
	
	/// <summary>
	/// Groups textures by id divided by 100; id 1234 is stored under 12.
	/// </summary>
	private int GetIndexId( int imageId ) {
		return imageId / 100;
	}
	
	
	public void CancelLoadRequest( List<int> imageIds ) {
		if( this.queue.Count == 0 ) return;
		
		// Keeps, in queue order and once each, only the queued ids that appear in imageIds; a
		// queue of 5, 7, 5, 9 with the list 5, 9 becomes 5, 9.
		Queue<int> newQueue = new Queue<int>();
		foreach( var imageInfo in this.queue ) {
			if( imageIds.Contains( imageInfo ) && !newQueue.Contains( imageInfo ) ) {
				newQueue.Enqueue( imageInfo );
			}
		}
		
		this.queue = newQueue;
	}
	
	
}
