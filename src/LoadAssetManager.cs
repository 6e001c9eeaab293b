/*
 * Keeps one AssetBundle in a lazily created singleton: the loadAsset coroutine downloads url plus
 * name with WWW and stores the bundle, and getBundle hands it back.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class LoadAssetManager{

    private static LoadAssetManager instance;

    public static LoadAssetManager Instance
    {
        get
        {
            if (instance == null)
                instance = new LoadAssetManager();

            return instance;
        }
    }

    private AssetBundle bundle;


    Dictionary<string, AssetBundle> m_mapRes = new Dictionary<string, AssetBundle>();

    // Use this for initialization
    void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    public void loadAssetsBundle( string _url, string _name)
    {
        
    }

    IEnumerator loadAsset(string _url, string _name)
    {
        using (WWW www = new WWW(_url + _name))
        {
            yield return www;
            // After a download error only the message is logged, and the previously stored bundle
            // stays.
            if (!string.IsNullOrEmpty(www.error))
            {
                UnityEngine.Debug.LogError(www.error);
            }
            else
            {
                bundle = www.assetBundle;

            }
        }
    }

        /// <summary>
        /// Returns the most recently loaded bundle, or null until a load has succeeded.
        /// </summary>
        public AssetBundle getBundle()
    {
        return bundle;

    }
}
