/*
 * Plays a one-shot particle effect: its object is shown for the effect's duration.
 */
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class SimpleParticlePlayer : MonoBehaviour
    {
        [SerializeField] private GameObject particle;
        [SerializeField] private float duration = 1f;

        public void Play()
        {
            CancelInvoke("Hide");
            particle.SetActive(true);
            Invoke("Hide", duration);
        }

        private void Hide()
        {
            particle.SetActive(false);
        }
    }
}
