/*
 * Keeps name-keyed dictionaries of UI prefabs and of XML, configuration and Lua text assets, which
 * other code fills, and serves lookups from them. It can also read every asset of a bundle file
 * under GameConfigs.LocalABRootPath in a coroutine.
 */
using UnityEngine;
using UnityEngine.Events;
using System;
using System.Collections;
using System.Collections.Generic;
using SingleInstance;

public class LoadAssetbundle : MonoSingleInstanceDontDestroy<LoadAssetbundle>
{
    public bool isUILoad;

    public Dictionary<string, GameObject> _uiDic = new Dictionary<string, GameObject>();               // UI预制件资源 (全局）
    public Dictionary<string, TextAsset> _xmlDic = new Dictionary<string, TextAsset>();             // 	XML 描述文件(全局)
    public Dictionary<string, TextAsset> _ConfigFilesDic = new Dictionary<string, TextAsset>();             //	配置文件（全局）	
    public Dictionary<string, TextAsset> _xluaDic = new Dictionary<string, TextAsset>();              // 	lua脚本文件资源

    /// <summary>
    /// Loads the bundle synchronously, waits one frame, then passes the Object array to the
    /// callback through an 'as T' cast, which yields null unless T fits that array. Unload(false)
    /// frees the bundle but keeps the loaded assets.
    /// </summary>
    public IEnumerator LoadAssetAsync<T>(string assetName, UnityAction<T> callback) where T : class
    {
        AssetBundle ab = AssetBundle.LoadFromFile(GameConfigs.LocalABRootPath + "/" + assetName);

        UnityEngine.Object[] obj = ab.LoadAllAssets(typeof(UnityEngine.Object));

        yield return 1;

        callback(obj as T);

        ab.Unload(false);
    }
    public GameObject getUIObject(string prefabName)
    {
        // A hit returns a new clone, not the cached prefab. A missing name logs an error and
        // returns null.
        if (_uiDic.ContainsKey(prefabName))
        {
            return Instantiate(_uiDic[prefabName]);
        }
        else
        {
            Debug.LogError("Null Prefab: " + prefabName);
            return null;
        }
    }
    public TextAsset getXmlAsset(string prefabName)
    {
        // Plain indexer, so an unknown name throws KeyNotFoundException, as in the two getters
        // below.
        return _xmlDic[prefabName];
    }

    public TextAsset getConfigFilesAsset(string prefabName)
    {
        return _ConfigFilesDic[prefabName];
    }

    public TextAsset getXluaAsset(string prefabName)
    {
        return _xluaDic[prefabName];
    }

    void OnDisable()
    {
        UpdateAssetManager.instance.DisposeLua();
    }
}
