/*
 * Draggable egg top whose serialized egg type must equal an egg's type for
 * MallPlayGroundCombineEggArea to accept it.
 */
using DRATEREX.Town.Core;

using UnityEngine;

namespace DRATEREX.Town.Mall
{
    public class MallPlayGroundEggTopItem : ItemDraggable
    {
        [SerializeField] private PetEggTypeEnum petEggType;

        public PetEggTypeEnum PetEggType { get { return petEggType; } }
    }
}
