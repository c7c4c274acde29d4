/*
 * Argument of the SeedPlant event: a seed bag over a slot drops its seed (OpenStatus) or is taken
 * away (CloseStatus, no seed).
 */
namespace DRATEREX.Town.Street
{
    public class SeedPlantParam
    {
        public SwitchStatusEnum ItemStatus;
        public int slotId;
        public PlantSeed plantSeed;
    }
}
