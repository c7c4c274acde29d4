/*
 * A cup or glass that can be filled with a coloured drink (with its special effect) and drunk or
 * poured empty again; the liquid shows only while it is filled.
 */
using SVGImporter;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ItemDrinkable : ItemDraggable
    {
        [SerializeField] private SVGRenderer liquid;
        [SerializeField] private bool isEmpty = true;
        [SerializeField] private Color liquidColor = Color.white;

        public bool IsEmpty { get { return isEmpty; } }
        public DrinkSpecialEffectType EffectType { get; set; }

        public void Consume()
        {
            isEmpty = true;
            UpdateLiquid();
        }

        public void Fill(Color color, bool playSound)
        {
            liquidColor = color;
            isEmpty = false;
            UpdateLiquid();
            if (playSound)
            {
                ItemSoundManager.Instance.PlayGeneralFillDrinkable(transform);
            }
        }

        private void UpdateLiquid()
        {
            if (liquid != null)
            {
                liquid.enabled = !isEmpty;
                liquid.color = liquidColor;
            }
        }
    }
}
