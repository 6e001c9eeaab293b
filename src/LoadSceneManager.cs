/*
 * Opens scenes by asking ResourceManager to load the scene's bundle and then loading the scene
 * through SceneManager. The caller's callback runs once, on the next sceneLoaded event after that
 * load. LoadSceneAssets can first put a loading panel under the "Canvas" object and then continue
 * into EnterScene.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.Events;
using System;
using Object = UnityEngine.Object;

public class LoadSceneManager : UnitySingleton<LoadSceneManager> {

    public override void Awake()
    {
        base.Awake();
		
		// Keeps the manager across scene loads, so a callback it registered can still run after
		// the scene changes.
		DontDestroyOnLoad(gameObject);
    }

    /// <summary>
    /// 打开场景
    /// </summary>
    /// <param name="name"></param>
    /// <param name="action"></param>
    public void OpenScene(string name, Action action) {
        string sceneName = Util.GetSubjectResName() + name;
        string sceneNamePath = sceneName.ToLower();

        EnterScene(name, action);
    }
    
    /// <summary>
    /// 打开场景前 先加载进度条
    /// </summary>
    /// <param name="assetName">场景名字</param>
    /// <param name="action">回调</param>
    private void LoadSceneAssets(string assetName, Action action)
    {
        UnitySingleton<ResourceManager>.Instance.LoadPrefab("PYPrefabs", "LoadingPanel", delegate (Object[] objs) {
            if (objs.Length == 0) return;
            GameObject obj = objs[0] as GameObject;
            if (obj == null) return;
            // Unity's overloaded equality makes a destroyed manager compare equal to null, so a
            // load that finishes after the manager is gone does nothing.
            if (this == null) return;
            GameObject go = Instantiate(obj);
            go.transform.parent = GameObject.Find("Canvas").transform;
            go.transform.localPosition = Vector3.zero;
            go.transform.localScale = Vector3.one;

            EnterScene(assetName,action);
        });
    }

    /// <summary>
    /// 进入场景
    /// </summary>
    /// <param name="assetName"></param>
    /// <param name="action"></param>
    private void EnterScene(string assetName, Action action)
    { 
        UnitySingleton<ResourceManager>.Instance.LoadScene(assetName, assetName, delegate (Object[] objs) {

            // The scene is loaded only after ResourceManager reports its bundle as loaded, because
            // the scene has to come from that bundle.
            SceneManager.LoadScene(assetName);
            if (action != null)
            {
                UnityAction<Scene, LoadSceneMode> onLoaded = null;
                // The handler removes itself before calling action, so action runs once for this
                // scene and later scene loads do not call it again.
                onLoaded = (a, b) => {
                    SceneManager.sceneLoaded -= onLoaded;
                    action();
                };
                SceneManager.sceneLoaded += onLoaded;
            }
        });
    }

}
