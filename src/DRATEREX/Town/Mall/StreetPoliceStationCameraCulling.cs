/*
 * Turns the picture camera on while this object's renderer is seen by any camera, and off once no
 * camera sees it.
 */
using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class StreetPoliceStationCameraCulling : MonoBehaviour
    {
        [SerializeField]
        private Camera CameraPicture;

        public void OnBecameVisible()
        {
            this.CameraPicture.enabled = true;
        }

        public void OnBecameInvisible()
        {
            this.CameraPicture.enabled = false;
        }
    }
}
