/*
 * Runs a coroutine for code that is not on a scene object, on one runner object kept across scenes.
 * Started at once when asked; Stop ends it.
 */
using System.Collections;
using UnityEngine;

namespace DRATEREX.Base
{
    public class DPBaseTask
    {
        private static TaskRunner _runner;
        private readonly Coroutine _coroutine;

        public DPBaseTask(IEnumerator routine, bool autoStart)
        {
            if (autoStart)
                _coroutine = Runner.StartCoroutine(routine);
        }

        private static TaskRunner Runner
        {
            get
            {
                if (_runner == null)
                {
                    _runner = new GameObject("DPBaseTaskRunner").AddComponent<TaskRunner>();
                    Object.DontDestroyOnLoad(_runner.gameObject);
                }
                return _runner;
            }
        }

        public void Stop()
        {
            if (_coroutine != null && _runner != null)
                _runner.StopCoroutine(_coroutine);
        }

        private class TaskRunner : MonoBehaviour
        {
        }
    }
}
