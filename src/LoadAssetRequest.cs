/*
 * Holds one pending asset load: the asset type, the names to load and the callback that receives
 * the loaded objects.
 */
using System;
using Object = UnityEngine.Object;

/// <summary>
/// 缓存要被处理的请求
/// </summary>
class LoadAssetRequest {
    public Type assetType;
    public string[] assetNames;
    public Action<Object[]> sharpFunc;
}
