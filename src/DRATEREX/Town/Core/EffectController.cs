/*
 * Shows an effect by switching its effect objects on and off; played for a time above zero it
 * switches itself off again after that time.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class EffectController : MonoBehaviour
    {
        [SerializeField] private GameObject[] effects = new GameObject[0];

        public bool IsPlaying { get; private set; }

        public void Play()
        {
            Play(0f);
        }

        public void Play(float duration)
        {
            CancelInvoke("Stop");
            Toggle(true);
            if (duration > 0f)
            {
                Invoke("Stop", duration);
            }
        }

        public void Stop()
        {
            CancelInvoke("Stop");
            Toggle(false);
        }

        private void Toggle(bool on)
        {
            IsPlaying = on;
            foreach (GameObject effect in effects)
            {
                effect.SetActive(on);
            }
        }
    }
}
