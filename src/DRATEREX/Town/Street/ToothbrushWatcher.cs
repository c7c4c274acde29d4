/*
 * Blocks toothbrush clicks while a brush sits in a watched attach area. Initialize subscribes to
 * every area's attach and detach events, and must run only once, or each event fires twice.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class ToothbrushWatcher : MonoBehaviour, IInitializeable
    {
        [SerializeField] private ActionAreaAttach[] actionAreas = default;

        public void Initialize()
        {
            foreach (var area in actionAreas)
            {
                area.OnItemAttached += OnItemAttached;
                area.OnItemDetached += OnItemDetached;
            }
        }

        /// <summary>
        /// Every item attaching to these areas must be an ItemToothbrush; for any other item the
        /// as-cast gives null and the call throws.
        /// </summary>
        private void OnItemAttached(ActionAreaAttach area, ItemDraggable item)
        {
            (item as ItemToothbrush).SetClickable(false);
        }

        private void OnItemDetached(ActionAreaAttach area, ItemDraggable item)
        {
            (item as ItemToothbrush).SetClickable(true);
        }
    }

}
