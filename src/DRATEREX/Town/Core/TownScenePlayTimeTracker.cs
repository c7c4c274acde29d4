/*
 * Counts the seconds spent in the current scene. If the scene matches an IAP item named by the
 * game name plus the scene name, counting starts only once that item is owned, either at Start or
 * on the IAPManager purchase event. Otherwise counting starts at Start.
 */
using UnityEngine;

namespace DRATEREX.Town.Core {
    public class TownScenePlayTimeTracker : MonoBehaviour {

        private bool tracking;
        private float playTime;
        private string sceneName;
        private IAPItemType iapItem = IAPItemType.None;

        private void Start() {
            TryStartTracking();
        }

        private void Update() {
            if (tracking) {
                playTime += Time.deltaTime;
            }
        }

        private void OnDestroy() {
            // Removing a handler that was never added has no effect, so this runs whether or not
            // the tracker subscribed.
            IAPManager.Instance.OnItemPurchased -= OnItemPurchased;
        }

        private string GetTimeString() {
            int t = (int)playTime;
            // Splits the whole seconds into units, dropping any fraction. Example: 90061 s gives
            // "1d_1h_1m_1s".
            int s = t % 60;
            t /= 60;
            int mm = t % 60;
            t /= 60;
            int h = t % 24;
            int d = t / 24;
            return d + "d_" + h + "h_" + mm + "m_" + s + "s";
        }

        private void TryStartTracking() {

            sceneName = LocationTypeHelper.GetCurrentSceneName();
            string checkItemName = LinkerGameGlobalManager.GameName.ToString() + sceneName;
            if (IAPItem.TryGetIAPItemTypeByName(checkItemName, out iapItem)) {
                if (IAPManager.Instance.IsItemBought(iapItem)) {
                    StartTracking();
                } else {
                    ListenToIAPBoughtEvent();
                }
            } else {
                StartTracking();
            }
        }

        private void StartTracking() {
            tracking = true;
            playTime = 0;
        }

        private void ListenToIAPBoughtEvent() {
            IAPManager.Instance.OnItemPurchased += OnItemPurchased;    
        }

        private void OnItemPurchased(IAPItemType type) {
            if (iapItem == type) {
                // The item is cleared so that a repeated purchase event does not reset the count.
                iapItem = IAPItemType.None;
                StartTracking();
            }
        }
    }
}
