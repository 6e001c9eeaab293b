/*
 * Pairs a loaded AssetBundle with a reference count, which starts at zero when the bundle is
 * wrapped.
 */
using UnityEngine;

public class AssetBundleInfo
{
    public AssetBundle m_AssetBundle;
    public int m_ReferencedCount;

    public AssetBundleInfo(AssetBundle assetBundle)
    {
        m_AssetBundle = assetBundle;
        m_ReferencedCount = 0;
    }
}
