/*
 * Small helpers shared across the game: copies of a vector with some axes changed, and delayed
 * calls run as coroutines of a behaviour. The enumerator returned by Invoke is the handle to stop
 * the call with StopIEnumerator (or InvokeHelper.CancelInvoke); a stopped call never runs.
 */
using System;
using System.Collections;
using UnityEngine;

public static class ExtensionMethods
{
    class DelayedCall : IEnumerator
    {
        readonly Action action;
        readonly float delay;
        bool waited;
        public bool cancelled;

        public DelayedCall(Action action, float delay)
        {
            this.action = action;
            this.delay = delay;
        }

        public object Current { get; private set; }

        public bool MoveNext()
        {
            if (cancelled)
            {
                return false;
            }
            if (!waited)
            {
                waited = true;
                Current = new WaitForSeconds(delay);
                return true;
            }
            action();
            return false;
        }

        public void Reset()
        {
        }
    }

    public static Vector3 CopyChangeXY(this Vector3 vector, float x, float y)
    {
        return new Vector3(x, y, vector.z);
    }

    public static Vector3 CopyChangeY(this Vector3 vector, float y)
    {
        return new Vector3(vector.x, y, vector.z);
    }

    public static Vector3 CopyChangeZ(this Vector3 vector, float z)
    {
        return new Vector3(vector.x, vector.y, z);
    }

    public static IEnumerator Invoke(this MonoBehaviour behaviour, Action action, float delay)
    {
        IEnumerator call = new DelayedCall(action, delay);
        behaviour.StartCoroutine(call);
        return call;
    }

    public static void StopIEnumerator(this MonoBehaviour behaviour, IEnumerator call)
    {
        DelayedCall delayedCall = call as DelayedCall;
        if (delayedCall != null)
        {
            delayedCall.cancelled = true;
            behaviour.StopCoroutine(call);
        }
    }
}
