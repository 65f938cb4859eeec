/*
 * Creates and caches UI windows from prefabs in the welrolioprefabs asset bundle. Init starts an
 * async load for every WindowName entry, keyed by name. OpenWindow reuses an existing instance, or
 * takes the cached prefab, or loads it synchronously when it is not cached yet. It then
 * instantiates the window under the panel chosen by its depth and opens it. Closed windows stay
 * registered unless they are destroyed.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Welrolio
{
    public class WindowManager : MonoBehaviour
    {
        private static WindowManager m_Instance;
        public static WindowManager Instance
        {
            get
            {

                if (m_Instance == null)
                {
                    // The manager is added lazily to GameManager's object the first time it is
                    // accessed.
                    m_Instance = GameManager.Instance.gameObject.AddComponent<WindowManager>();
                }
                return m_Instance;
            }
        }

        private Dictionary<WindowName, WindowBase> m_WindowDic = new Dictionary<WindowName, WindowBase>();
        private Dictionary<string, GameObject> m_WindowPrefabDic = new Dictionary<string, GameObject>();

        public void Init()
        {
            LoadFinishCallBack _action = delegate (Object asset)
            {
                lock(m_WindowPrefabDic){
                    // The duplicate check stops a late async result from throwing when OpenWindow
                    // has already cached that prefab through the synchronous path.
                    if (m_WindowPrefabDic.ContainsKey(asset.name))
                    {
                        return;
                    }
                    m_WindowPrefabDic.Add(asset.name, asset as GameObject);
                }
            };

            string[] _prefabNameArray = System.Enum.GetNames(typeof(WindowName));
            for (int i = 0; i < _prefabNameArray.Length; i++)
            {
                StartCoroutine(AssetBundleManager.Instance.LoadAssetAsync<GameObject>(AssetBundleNames.welrolioprefabs, _prefabNameArray[i], _action));
            }
        }

        public T OpenWindow<T>(WindowName Name) where T : WindowBase
        {
            WindowBase _window;


            if (!m_WindowDic.TryGetValue(Name, out _window))
            {
                GameObject _windowPrefab;
                lock (m_WindowPrefabDic)
                {
                    if (!m_WindowPrefabDic.TryGetValue(Name.ToString(), out _windowPrefab))
                    {
                        // The prefab's asset name must match the WindowName entry text, because
                        // that text is the cache key and the bundle asset name.
                        _windowPrefab = AssetBundleManager.Instance.LoadAsset<GameObject>(AssetBundleNames.welrolioprefabs, Name.ToString());
                        m_WindowPrefabDic.Add(Name.ToString(), _windowPrefab);
                    }
                }
                _window = Instantiate(_windowPrefab).GetComponent<WindowBase>();
                // The window's m_Depth indexes UIRoot.m_WindowPanels, so each depth value needs a
                // matching panel entry.
                _window.transform.SetParent(UIRoot.Instance.m_WindowPanels[(int)_window.m_Depth], false);

                m_WindowDic.Add(Name, _window);
                _window.Init(Name);
            }

            // Open runs on every call, even when the window already exists.
            _window.Open();
            return (T)_window;
        }

        public void CloseWindow(WindowName Name, bool isDestroy = false)
        {
            WindowBase _window;
            if (!m_WindowDic.TryGetValue(Name, out _window))
            {
                Debug.LogWarning("不存在可关闭窗口：" + Name.ToString());
                return;
            }
            _window.Close();
            // Destroying also unregisters the window, so the next OpenWindow creates a new
            // instance from the cached prefab.
            if (isDestroy)
            {
                m_WindowDic.Remove(Name);
                Destroy(_window.gameObject);
            }
        }

        public T GetWindow<T>(WindowName Name)where T:WindowBase
        {
            WindowBase _window;
            if (!m_WindowDic.TryGetValue(Name, out _window))
            {
                Debug.LogWarning("不存在已打开窗口：" + Name.ToString());
                return null;
            }
            // The cast throws InvalidCastException if T does not match the registered window's
            // type.
            return (T)_window;
        }
    }
}
