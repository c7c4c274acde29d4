/*
 * Street-area enums for blackboard tools, rings, picture puzzles, plants and toy balls, plus
 * PunchParam, a [Serializable] struct whose duration, vibrato, elasticity and snapping fields
 * match the arguments of DOTween's punch tweens.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public enum BlackboardItemTypeEnum
    {
        Eraser,
        CrayonBlue,
        CrayonRed,
        CrayonYellow,
        CrayonWhite,
        CrayonGreen
    }

    public enum DiamondRingType
    {
        Diamond01 = 1,
        Diamond02 = 2,
        Diamond03 = 3,
        Diamond04 = 4,
        Diamond05 = 5,
        Diamond06 = 6
    }

    public enum PictureItemTypeEnum
    {
        NumberMath,
        WordMath,
        ShapeMath
    }

    public enum PlantSeedTypeEnum
    {
        VeggieSeed, FlowerSeed
    }

    public enum PlantSlotStateEnum
    {
        Empty,
        HasSeed,
        HasSmallPlant_1,
        HasSmallPlant_2,
        HasSmallFlower,
        HasBigFlower,
        FullPlant
    }

    /// <summary>
    /// Max is 4, the count of plant members before it, so it can bound loops over plant types.
    /// </summary>
    public enum PlantTypeEnum
    {
        Plant01,
        Plant02,
        Plant03,
        Plant04,
        Max
    }

    public enum SortInPlaneAreaGroupID
    {
        None = 0,
        SupermarketGround = 1
    }

    public enum ToyBallType
    {
        panda,
        cat,
        pig,
        star
    }

    [System.Serializable]
    public struct PunchParam
    {
        public float duration;
        public int vibrato;
        public float elasticity;
        public bool snapping;
    }
}
