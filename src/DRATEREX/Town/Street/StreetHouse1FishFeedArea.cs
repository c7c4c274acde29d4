/*
 * Marks the fish tank's collider as the place fish food pours into.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class StreetHouse1FishFeedArea : MonoBehaviour
    {
    }
}
