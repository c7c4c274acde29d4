/*
 * Delayed calls for code that has no behaviour of its own to run them on; they run on one hidden
 * object kept across scene loads. CancelInvoke also stops calls made with the MonoBehaviour
 * Invoke extension.
 */
using System;
using System.Collections;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class InvokeHelper : MonoBehaviour
    {
        private static InvokeHelper instance;

        private static InvokeHelper Instance
        {
            get
            {
                if (instance == null)
                {
                    GameObject go = new GameObject("InvokeHelper");
                    DontDestroyOnLoad(go);
                    instance = go.AddComponent<InvokeHelper>();
                }
                return instance;
            }
        }

        public static IEnumerator Invoke(Action action, float delay)
        {
            return Instance.Invoke(action, delay);
        }

        public static IEnumerator Invoke<T>(Action<T> action, T argument, float delay)
        {
            return Instance.Invoke(() => action(argument), delay);
        }

        public static void CancelInvoke(IEnumerator call)
        {
            Instance.StopIEnumerator(call);
        }
    }
}
