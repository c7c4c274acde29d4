/*
 * A spinner: shown and turning while it plays, hidden when stopped.
 */
using UnityEngine;

namespace DRATEREX.IAP.Overlay.Unity
{
    public class LoadingCircle : MonoBehaviour
    {
        private const float DegreesPerSecond = 360f;

        public void Play()
        {
            gameObject.SetActive(true);
        }

        public void Stop()
        {
            gameObject.SetActive(false);
        }

        private void Update()
        {
            transform.Rotate(0f, 0f, -DegreesPerSecond * Time.deltaTime);
        }
    }
}
