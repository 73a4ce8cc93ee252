/*
 * Loads and plays one story at a time. StartStory runs a coroutine that shows the connection
 * indicator, replaces the story atlas with a freshly loaded one, wipes the screen in, loads the
 * story bundle, instantiates its StoryDataList under the common manager's story parent and plays
 * it with StoryEnd as the finish callback. StoryEnd wipes in, marks the story for removal and
 * invokes the caller's callback, wiping out again only during battle. The next Update destroys the
 * story and its atlas. The fields playStory, endStory, atlas and finishCallBack carry state
 * between these steps, and AddStory separately fills storyDataList with a copied entry from the
 * story list prefab.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class StoryManager : SingleObject<StoryManager>
{
	public List<StoryDataList> storyDataList;

	public Transform storyParent;

	protected StoryDataList playStory = null;
	protected StoryDataList endStory = null;
	protected FinishCallBack finishCallBack;

	protected UIAtlas atlas;

	protected int storyId = -1;

	public delegate void FinishCallBack ();


	public ResourceManager rm
	{
		get { return SingleObject<ResourceManager>.instance; }
	}
	public CommonManager cm
	{
		get { return SingleObject<CommonManager>.instance; }
	}
	public AssetBundleResource.ABRManager abrm
	{
		get { return SingleObject<AssetBundleResource.ABRManager>.instance; }
	}


	// Use this for initialization
	void Awake ()
	{

	}

	// Update is called once per frame
	void Update ()
	{
		// Removal is deferred. DestroyStory only records the story here, and the next Update
		// destroys it, frees the atlas and clears both references so IsPlayingStory turns false.
		if (endStory != null) {
			endStory.gameObject.SetActive (false);
			DestroyImmediate (endStory.gameObject);
			CleanAtlas ();
			playStory = null;
			endStory = null;
		}

	}


	/// <summary>
	/// Replaces storyDataList with a fresh list, then instantiates the prefab at
	/// Prefabs/Story/Storys, copies the first entry whose id equals _id and destroys the temporary
	/// instance, so the list ends up with zero or one entry.
	/// </summary>
	public void AddStory (int _id)
	{
		StoryList storyList = null;

		storyDataList = new List<StoryDataList> ();

		GameObject storyResourcesInstance = Instantiate (Resources.Load (StoryList.GetAssetPath () + StoryList.GetPrefixList ())) as GameObject;
		if (storyResourcesInstance != null) {
			if (cm.storyPlayerEvent != null) {
				Transform t = storyResourcesInstance.transform;
				t.parent = cm.storyPlayerEvent;
				t.localScale = Vector3.one;
				t.localPosition = Vector3.zero;
			}

			storyList = storyResourcesInstance.GetComponent<StoryList> ();
			playStory = null;

			if (storyList != null) {
				for (int i = 0; i < storyList.storyDataList.Count; i++) {
					if (storyList.storyDataList [i].id == _id) {
						storyDataList.Add (storyList.storyDataList [i].Clone ());
						break;
					}
				}
			}
			DestroyImmediate (storyResourcesInstance);
		}


	}

	/// <summary>
	/// This one-argument overload leaves finishCallBack as it was, so a callback stored by an
	/// earlier call is still invoked when this story ends.
	/// </summary>
	public void StartStory (uint _story_id)
	{
		StartCoroutine (StartLoad (_story_id));
	}

    private IEnumerator StartLoad(uint _story_id)
    {
        StoryDataList storyList = null;

        cm.ConnectOpen(null);
        CleanAtlas();

        var waitLoad = false;
        LoadAtlas((UIAtlas asset) =>
        {
            atlas = asset;
            waitLoad = true;
        });
        while (!waitLoad)
        {
            yield return null;
        }

        // The wipe takes one second only while the battle scene is cached and active; otherwise it
        // is 0. For example, a story opened outside battle cuts in at once.
        float wipeTime = 1.0f;
        bool wipeInEnd = false;

        var battleMode = SceneManager.instance.GetSceneCache(SceneList.SceneBattle);
        if (battleMode == null || !battleMode.isActiveAndEnabled)
        {
            wipeTime = 0;
        }

        cm.TransitionWipeIn(() =>
        {
            wipeInEnd = true;
        }, wipeTime);
        while (!wipeInEnd)
        {
            yield return null;
        }

        // Waits for the bundle callback. The callback closes the connection indicator and gives
        // the new atlas to every StoryDataSprite with a sprite name, inactive ones included. It
        // then parents the copy with unit scale, zero position and the parent's layer before
        // playing it.
        yield return StartCoroutine(abrm.LoadObfuscatedStoryCoroutine(_story_id, (Transform trans) =>
        {
            cm.ConnectClose();

            storyList = trans.gameObject.GetComponent<StoryDataList>();
            playStory = null;

            if (storyList != null)
            {
                playStory = Instantiate(storyList) as StoryDataList;

                var spriteList = playStory.GetComponentsInChildren<StoryDataSprite>(true);
                foreach (var sp in spriteList)
                {
                    if (!string.IsNullOrEmpty(sp.spriteName))
                    {
                        sp.atlas = atlas;
                    }
                }

                if (cm.storyPlayerEvent != null)
                {
                    Transform t = playStory.transform;
                    t.parent = cm.storyPlayerEvent;
                    t.localScale = Vector3.one;
                    t.localPosition = Vector3.zero;
                    t.gameObject.layer = t.parent.gameObject.layer;
                }
                playStory.SetStoryAtlas(atlas);
                playStory.Play(new StoryDataList.setFinishCallBack(StoryEnd));
            }
        }));

        cm.TransitionWipeOut(null, 1.0f);
	}

	private void LoadAtlas (System.Action<UIAtlas> callback)
	{
		StartCoroutine (abrm.LoadAssetBundleCoroutine ("commontextures/download/storyatlas.prefab", "storyatlas.prefab", false, false, true, (UnityEngine.Object asset) => {
			atlas = (Instantiate ( asset as GameObject)as GameObject).GetComponent<UIAtlas> ();
			callback.Invoke (atlas);
		}));
	}

	private void CleanAtlas ()
	{
		if (atlas == null) {
			return;
		}
		SingleObject<ResourceManager>.instance.UnloadAssetBundleMaterial (atlas.spriteMaterial);
		Destroy (atlas.gameObject);
		atlas = null;
	}

	public void StartStory (uint _story_id, FinishCallBack callBack)
	{
		finishCallBack = callBack;
		StartStory (_story_id);
	}

	private void DestroyStory ()
	{		
		endStory = playStory;
	}

	public bool IsPlayingStory ()
	{
		return playStory != null && playStory.IsPlaying ();		
	}

	/// <summary>
	/// ストーリー終了
	/// </summary>
	public void StoryEnd ()
	{
		cm.TransitionWipeIn (() => {

			DestroyStory ();
            if(finishCallBack != null) {
			    finishCallBack.Invoke ();
            }

			var battleMode = SceneManager.instance.GetSceneCache(SceneList.SceneBattle);
            if(battleMode != null && battleMode.isActiveAndEnabled) {
				cm.TransitionWipeOut (null, 1.0f );
			}

		}, 1.0f);

	}

}
