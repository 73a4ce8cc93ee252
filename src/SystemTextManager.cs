/*
 * Creates the system text manager from its prefab and lets callers turn off its pages through the
 * page manager it holds.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class SystemTextManager : SingleObject<SystemTextManager>
{
    public SystemTextPageManager stpm;

    // Use this for initialization
    private void Awake()
    {
    }

    // Use this for initialization
    private IEnumerator Start()
    {
        yield break;
    }
    
    // Update is called once per frame
    private void Update()
    {
    }

    public void SetDisable()
    {
        if (stpm != null)
        {
            // Transit_NONE matches no page's isOnTransitMode in the page manager. With no page
            // manager assigned, nothing happens.
            stpm.TransitPage(TransitMode.Transit_NONE);
        }
    }

    // インスタンス先をシーンに追加
    public static SystemTextManager Create()
    {
        // Moves every transform in the new hierarchy to layer 15, then returns the singleton
        // instance rather than the local reference.
        SystemTextManager m = ((GameObject)UnityEngine.Object.Instantiate(Resources.Load("Prefabs/Manager/SystemTextManager"))).GetComponent<SystemTextManager>();
        m.gameObject.name = "SystemTextManager";
        m.gameObject.transform.localScale = Vector3.one;
        m.gameObject.transform.localPosition = Vector3.zero;
        Transform[] ts = m.gameObject.transform.GetComponentsInChildren<Transform>();
        for (int i = 0; i < ts.Length; ++i)
        {
            ts[i].gameObject.layer = 15;
        }

        return SystemTextManager.instance;
    }
}
