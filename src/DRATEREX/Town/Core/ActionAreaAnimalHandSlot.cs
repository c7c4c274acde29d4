/*
 * The slot of one of an animal's hands. Holding an item there calls the item's hand hooks; an item
 * can be redirected out of the hand to wherever it would fall.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DRATEREX.Town.Core
{
    public class ActionAreaAnimalHandSlot : ActionAreaAttachSlot
    {
        [SerializeField] private AnimalHandSide handSide = AnimalHandSide.Right;

        public AnimalHandSide HandSide { get { return handSide; } }
        public Animal Animal { get { return owner as Animal; } }

        public void RedirectCurrentItem(ItemDraggable item)
        {
            InterruptAction(item);
            item.TryToAttach(new List<Type>() { typeof(ActionAreaAnimalHandSlot) });
        }
    }
}
