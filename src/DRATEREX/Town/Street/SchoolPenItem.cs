/*
 * Plain draggable whose type alone lets the exam paper area accept it as a pen.
 */
using DG.Tweening;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class SchoolPenItem : DRATEREX.Town.Core.ItemDraggable
    {
        
    }
}
