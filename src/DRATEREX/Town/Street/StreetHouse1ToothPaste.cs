/*
 * Toothpaste that tilts and pours like StreetHouse1DumpItem. It also turns on the brushing effect
 * of any animal mouth it hovers over, without a sound.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1ToothPaste : StreetHouse1DumpItem
    {
        #region MAIN_LOGIC
        protected override void OnHoveringOverArea(DRATEREX.Town.Core.ActionArea area)
        {
            base.OnHoveringOverArea(area);

            if (area is DRATEREX.Town.Core.ActionAreaAnimalMouth)
            {
                var currentArea = area as DRATEREX.Town.Core.ActionAreaAnimalMouth;
                currentArea.ToggleToothBrushEffect(true);
            }
        }
        #endregion
    }
}
