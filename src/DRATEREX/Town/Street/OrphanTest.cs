/*
 * Editor helper that exposes ReturnItem in the inspector; it reports the assigned item as orphaned
 * to LocalSceneManager, passing false.
 */
using DRATEREX.Town.Core;
using EasyEditor;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class OrphanTest : MonoBehaviour
    {
        public ItemDraggable item = default;

        [Inspector]
        public void ReturnItem()
        {
            LocalSceneManager.Instance.NotifyOrphanItem(item, false);
        }
    }
}
