/*
 * The lift and set-down tweens of items: picked up, an item grows a little; put down, it shrinks
 * back to its own size.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public static class ItemTweener
    {
        private const float liftScale = 1.15f;
        private const float scaleTime = 0.15f;

        public static void ScaleUpItemDraggable(ItemDraggable item)
        {
            item.transform.DOScale(Vector3.one * liftScale, scaleTime);
        }

        public static void ScaleDownItemDraggable(ItemDraggable item)
        {
            item.transform.DOScale(Vector3.one, scaleTime);
        }
    }
}
