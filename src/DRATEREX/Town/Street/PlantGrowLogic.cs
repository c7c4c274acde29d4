/*
 * Shows one plant instance's growth stage by swapping the SVG drawn by plantSVG among the
 * plantKinds assets. It also exposes the seed category and plant kind that the pool manager packs
 * into its plant id.
 */
using UnityEngine;
using DRATEREX.Town.Core;
using SVGImporter;

namespace DRATEREX.Town.Street
{
    /// <summary>
    /// 植物生长部分处理
    /// </summary>
    public class PlantGrowLogic : MonoBehaviour
    {
        [SerializeField]
        private SVGRenderer plantSVG;
        [SerializeField]
        private SVGAsset[] plantKinds;
        
        [SerializeField]
        private PlantSeedTypeEnum plantSeedType;
        
        [SerializeField]
        private PlantTypeEnum seedType;
        
        [SerializeField]
        private EffectController growEffect;
        
        private PlantSlotStateEnum plantState;
        public PlantSeedTypeEnum PlantSeedType
        {
            get { return plantSeedType; }
        }

        public PlantTypeEnum SeedType
        {
            get { return seedType; }
        }
        
        public bool SetPlaneState(PlantSlotStateEnum state)
        {
            // Slot state values below 2 have no stage art. For example, with three assets, state
            // value 3 gives index 1: it shows the second asset, plays the effect and returns true
            // because a later stage remains.
            int index = (int)state - 2;
            if (index < 0)
            {
                return false;
            }
            
            //设置当前植物的状态
            if (plantKinds.Length <= index)
            {
                // Out-of-range states clamp to the last asset without playing the effect. For
                // example, with three assets, state value 7 gives index 5, shows asset 2 and
                // returns false.
                index = plantKinds.Length - 1;
                plantSVG.vectorGraphics = plantKinds[index];
                return false;
            }
            else
            {
                plantSVG.vectorGraphics = plantKinds[index];
                growEffect.Play();
                // False here means the final stage was just reached.
                return (index != (plantKinds.Length - 1)) ? true : false;
            }
            
        }
    }
}
