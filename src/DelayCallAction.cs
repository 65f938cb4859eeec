/*
 * Runs delayed or named coroutines on a component added lazily to the SDK's GameObject, so they
 * live only as long as that object does. Named coroutines are tracked so that starting one under
 * an existing name stops the old one. DelayStart and DelayAction start untracked coroutines that
 * call an action after a number of frames or seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;

/// <summary>
/// 延迟调用的类
/// </summary>
public class DelayCallAction : MonoBehaviour
{
    static DelayCallAction m_Instance = null;

    Dictionary<string, Coroutine> m_Coroutines = new Dictionary<string, Coroutine>();

    public static DelayCallAction Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = NorvarioSDK.Instance.gameObject.AddComponent<DelayCallAction>();
            }
            return m_Instance;
        }
    }

    public void AddCoroutine(string name, IEnumerator action)
    {
        // Stopping any earlier coroutine under this name first also keeps Dictionary.Add from
        // throwing on a duplicate key.
        RemoveCoroutine(name);

        Coroutine co = StartCoroutine(action);

        m_Coroutines.Add(name, co);
    }

    public void RemoveCoroutine(string name)
    {
        Coroutine co;

        if (m_Coroutines.TryGetValue(name, out co))
        {
            StopCoroutine(co);
            m_Coroutines.Remove(name);
        }
    }


    public void DelayStart(int Frame, Action Action)
    {
        StartCoroutine(Delay(Frame, Action));
    }

    public void DelayStart(float Time, Action Action)
    {
        StartCoroutine(Delay(Time, Action));
    }

    /// <summary>
    /// With Frame at zero or below, the loop never yields, so Action runs synchronously inside the
    /// StartCoroutine call.
    /// </summary>
    IEnumerator Delay(int Frame, Action Action)
    {
        for (int i = 0; i < Frame; i++)
        {
            yield return null;
        }
        Action();
    }

    IEnumerator Delay(float Time, Action Action)
    {
        // WaitForSeconds uses scaled time, so a time scale of zero holds the action back.
        yield return new WaitForSeconds(Time);
        Action();
    }

    public void DelayAction(float Time, Action Action)
    {
        DelayStart(Time, Action);
    }
}
