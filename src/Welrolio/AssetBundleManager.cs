/*
 * Loads asset bundles from StreamingAssets asynchronously, keyed by the AssetBundleNames enum, and
 * serves assets from them. Pending requests and finished bundles live in two dictionaries. A
 * finished request is moved over only when code polls, through IsLoadAseetBundle or any asset
 * lookup; there is no completion callback. LoadAsset returns null for a bundle that has not
 * finished, while LoadAssetAsync waits for it. UnloadForce unloads every held bundle together with
 * the assets taken from it.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace Welrolio
{
    /// <summary>
    /// AssetBundle管理
    /// </summary>
    public class AssetBundleManager
    {
        private static AssetBundleManager m_Instance;
        public static AssetBundleManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new AssetBundleManager();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Bundles that finished loading, keyed by name.
        /// </summary>
        private Dictionary<AssetBundleNames, AssetBundle> m_BundleDic = new Dictionary<AssetBundleNames, AssetBundle>();
        /// <summary>
        /// Requests still in flight; a name is in at most one of the two dictionaries at any time.
        /// </summary>
        private Dictionary<AssetBundleNames, AssetBundleCreateRequest> m_LoadingDic = new Dictionary<AssetBundleNames, AssetBundleCreateRequest>();

        public void Init()
        {
            m_BundleDic.Clear();
            m_LoadingDic.Clear();
        }

        /// <summary>
        /// 异步加载AB包
        /// </summary>
        public void LoadAssetBundleAsync(AssetBundleNames Name)
        {
            // A repeat request for a name that is loading or loaded is ignored, so each name loads
            // at most once until UnloadForce clears it.
            if (m_BundleDic.ContainsKey(Name) || m_LoadingDic.ContainsKey(Name))
            {
                return;
            }
            // The file is named after the enum value, e.g. welroliotextures is read from
            // StreamingAssets/welroliotextures.
            m_LoadingDic.Add(Name, AssetBundle.LoadFromFileAsync(Path.Combine(Application.streamingAssetsPath, Name.ToString())));
        }

        /// <summary>
        /// 是否有AB包正在加载
        /// </summary>
        public bool IsLoadAseetBundle
        {
            get
            {
                // Polling here is what moves finished requests over, so the count reflects only
                // requests still running.
                CheckLoading();
                return m_LoadingDic.Count > 0;
            }
        }

        /// <summary>
        /// 收下已加载完成的AB包
        /// </summary>
        private void CheckLoading()
        {
            // Iterates over a copy because removing entries from a dictionary while enumerating it
            // throws.
            foreach (var item in new List<KeyValuePair<AssetBundleNames, AssetBundleCreateRequest>>(m_LoadingDic))
            {
                if (item.Value.isDone)
                {
                    m_LoadingDic.Remove(item.Key);
                    // A finished request with no bundle, such as a missing file, is dropped
                    // without being recorded; GetBundle then stays null and a new
                    // LoadAssetBundleAsync can try again.
                    if (item.Value.assetBundle != null)
                    {
                        m_BundleDic[item.Key] = item.Value.assetBundle;
                        Debug.Log("AssetBundle加载完成: " + item.Key);
                    }
                }
            }
        }

        private AssetBundle GetBundle(AssetBundleNames Name)
        {
            // Moving finished requests first means a bundle that completed since the last poll is
            // found.
            CheckLoading();
            AssetBundle _Bundle;
            m_BundleDic.TryGetValue(Name, out _Bundle);
            return _Bundle;
        }

        /// <summary>
        /// 同步加载资源 不存在返回null
        /// </summary>
        public T LoadAsset<T>(AssetBundleNames Name, string AssetName) where T : Object
        {
            AssetBundle _Bundle = GetBundle(Name);
            if (_Bundle == null)
            {
                Debug.LogError("AssetBundle未加载: " + Name);
                return null;
            }
            // Unity returns null when the bundle has no asset with that name and type.
            return _Bundle.LoadAsset<T>(AssetName);
        }

        /// <summary>
        /// 异步加载资源
        /// </summary>
        public IEnumerator LoadAssetAsync<T>(AssetBundleNames Name, string AssetName, LoadFinishCallBack CallBack) where T : Object
        {
            // Waits frame by frame while the bundle is still in flight; the loop also ends at once
            // for a name that was never requested or whose load failed.
            while (GetBundle(Name) == null && m_LoadingDic.ContainsKey(Name))
            {
                yield return null;
            }
            AssetBundle _Bundle = GetBundle(Name);
            if (_Bundle == null)
            {
                // With no bundle, the coroutine ends without calling CallBack.
                yield break;
            }
            AssetBundleRequest _Request = _Bundle.LoadAssetAsync<T>(AssetName);
            // Yielding the request resumes the coroutine when Unity has finished loading the
            // asset.
            yield return _Request;
            if (_Request.asset != null)
            {
                CallBack?.Invoke(_Request.asset);
            }
        }

        /// <summary>
        /// 强制卸载所有AB包
        /// </summary>
        public void UnloadForce()
        {
            foreach (var item in m_BundleDic)
            {
                // Unload(true) also destroys the assets loaded from the bundle, so objects using
                // them lose those assets.
                item.Value.Unload(true);
            }
            // Cleared after the loop because changing a dictionary during foreach throws; requests
            // still loading are left in place.
            m_BundleDic.Clear();
        }

        public void UnloadUnusedAssets()
        {
            // Unity's call covers all loaded assets that nothing references, not only those from
            // bundles.
            Resources.UnloadUnusedAssets();
        }
    }
}
