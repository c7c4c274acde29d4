/*
 * Routes a touch on the fountain to the water jet nearest the touch point and toggles that jet: a
 * stopped jet starts, a looping one stops, and a jet that is still starting or ending ignores the
 * touch.
 */
using ZenvoRix;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetParkFountain : MonoBehaviour
    {
        [SerializeField]
        private StreetParkFountainWater[] waters;


        public void OnTouch(DPRaycastHit touch)
        {
            var index = GetTouchedIndex(touch);

            var water = waters[index];
            if (water.waterState == StreetParkFountainWater.FountainWaterState.stopped)
                water.Play();
            else if (water.waterState == StreetParkFountainWater.FountainWaterState.loop)
                water.Stop();
        }


        private int GetTouchedIndex(DPRaycastHit touch)
        {
            int result = 0;
            // Jets more than 1000 world units from the touch are never chosen, and index 0 is used
            // in that case.
            float minDist = 1000f;

            Vector3 touchPos = touch.touch.touchPosition;
            for (int i = 0; i < waters.Length; i++)
            {
                var dist = Vector2.Distance(waters[i].transform.position, Camera.main.ScreenToWorldPoint(touchPos));
                if (dist < minDist)
                {
                    minDist = dist;
                    result = i;
                }
            }

            return result;
        }
    }
}
