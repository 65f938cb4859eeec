/*
 * Runs coroutines through one MonoBehaviour, created on its own GameObject on first access, so
 * other code can start them too. Keyed coroutines replace any earlier one with the same key.
 * DelayStart runs a callback after a delay and is not tracked.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Welrolio
{
    /// <summary>
    /// 协程管理
    /// </summary>
    public class CoroutineManager : MonoBehaviour
    {
        private static CoroutineManager m_Instance;
        public static CoroutineManager Instance
        {
            get
            {
                if (m_Instance == null)
                {
                    m_Instance = new GameObject("CoroutineManager").AddComponent<CoroutineManager>();
                }
                return m_Instance;
            }
        }

        /// <summary>
        /// Holds the last coroutine started under each key; entries are kept after their coroutine
        /// ends.
        /// </summary>
        private Dictionary<string, Coroutine> m_CoroutineDic = new Dictionary<string, Coroutine>();

        /// <summary>
        /// 按名称开启协程 同名的先停止
        /// </summary>
        public void AddCoroutine(string Key, IEnumerator Routine)
        {
            Coroutine _Coroutine;
            // Any earlier coroutine under the same key is stopped first, so only the newest one
            // keeps running.
            if (m_CoroutineDic.TryGetValue(Key, out _Coroutine) && _Coroutine != null)
            {
                StopCoroutine(_Coroutine);
            }
            m_CoroutineDic[Key] = StartCoroutine(Routine);
        }

        /// <summary>
        /// 延迟Seconds秒执行
        /// </summary>
        public void DelayStart(float Seconds, Action CallBack)
        {
            StartCoroutine(Delay(Seconds, CallBack));
        }

        private IEnumerator Delay(float Seconds, Action CallBack)
        {
            // WaitForSeconds uses scaled time, so the wait pauses while Time.timeScale is 0.
            yield return new WaitForSeconds(Seconds);
            CallBack?.Invoke();
        }
    }
}
