/*
 * Runs delayed callbacks as coroutine-backed DPBaseTask entries keyed by an integer ID, so a
 * pending wait can be cancelled through Stop. When a wait ends, its entry is removed from the
 * dictionary before the user callback runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using DRATEREX.Base;
using JetBrains.Annotations;
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    [UsedImplicitly]
    public class Scheduler : IScheduler
    {
        int                               _counter = int.MinValue;
        readonly Dictionary<int, DPBaseTask> _tasks   = new Dictionary<int, DPBaseTask>();


        #region IScheduler

        public int WaitSeconds(float seconds, Action onTimeOver)
        {
            _counter++;

            // Wrapping here avoids integer overflow. IDs start at int.MinValue + 1, and when the
            // counter reaches int.MaxValue it is reset to int.MinValue, so int.MaxValue itself is
            // never handed out.
            if (_counter == int.MaxValue)
                _counter = int.MinValue;

            // The ID is copied into a local so the completion lambda removes this task's own entry
            // rather than whatever _counter holds when it fires.
            var id = _counter;
            _tasks.Add(_counter, new DPBaseTask(Wait(seconds, () => { _tasks.Remove(id); onTimeOver(); }), true));
            return _counter;
        }

        static IEnumerator Wait(float seconds, Action onTimeOver)
        {
            yield return new WaitForSeconds(seconds);
            onTimeOver();
        }

        /// <summary>
        /// An ID that is unknown, already finished or already stopped is ignored.
        /// </summary>
        public void Stop(int id)
        {
            if (_tasks.ContainsKey(id))
            {
                _tasks[id].Stop();
                _tasks.Remove(id);
            }
        }

        #endregion
    }
}
