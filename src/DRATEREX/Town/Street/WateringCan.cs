/*
 * A watering can that tilts and pours exactly like StreetHouse1DumpItem when dragged.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class WateringCan : StreetHouse1DumpItem
    {
    }
}
