/*
 * The wrap state of an item. ToggleWrap wraps or unwraps it (a wrap is refused while CanWrap is
 * off): the wrap box is shown instead of the item, the item's wrap hooks run and then
 * OnWrapEffectToggled fires. The state is saved as EffectSaveData and applied back from it.
 */
using System;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class EffectManager : MonoBehaviour
    {
        public event Action<bool> OnWrapEffectToggled;

        [SerializeField] private GameObject wrapVisual;
        [SerializeField] private bool canWrap = true;

        private EffectSaveData effectData;
        private ItemDraggable item;
        private bool visible = true;

        public bool IsWrapped { get { return effectData.IsWrapped; } }
        public bool CanWrap { get { return canWrap; } set { canWrap = value; } }

        public void Initialize(ItemDraggable item)
        {
            this.item = item;
            UpdateVisual(visible);
        }

        public void ToggleWrap(bool wrapped, WrapEffectType wrapType = WrapEffectType.TakeAwayBox, bool bySaveData = false, bool withChildren = true)
        {
            if (wrapped && !canWrap && !bySaveData)
            {
                return;
            }

            effectData.IsWrapped = wrapped;
            effectData.WrapType = wrapType;
            UpdateVisual(visible);

            if (item != null)
            {
                item.ToggleWrapEffect(wrapped, bySaveData, withChildren);
            }
            if (OnWrapEffectToggled != null)
            {
                OnWrapEffectToggled(wrapped);
            }
        }

        public EffectSaveData GetSaveData()
        {
            return effectData;
        }

        public void ApplySaveData(EffectSaveData data)
        {
            if (data.IsWrapped != effectData.IsWrapped)
            {
                ToggleWrap(data.IsWrapped, data.WrapType, true);
            }
            effectData = data;
        }

        public void UpdateVisual(bool visible)
        {
            this.visible = visible;
            if (wrapVisual != null)
            {
                wrapVisual.SetActive(visible && effectData.IsWrapped);
            }
        }
    }
}
