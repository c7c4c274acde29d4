/*
 * The door or lid of an item. Open shows the opened look and turns on the areas inside; closed
 * shows the closed look and hides the areas with what lies in them.
 */
using System.Collections.Generic;
using DRATEREX.Town.Core;
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class DoorMechanism : MonoBehaviour
    {
        [SerializeField] private GameObject openedVisual;
        [SerializeField] private GameObject closedVisual;
        [SerializeField] private List<ActionArea> innerAreas = new List<ActionArea>();
        [SerializeField] private bool isOpen;

        public bool IsOpen { get { return isOpen; } }

        public void InitializeVisualAndAreas()
        {
            openedVisual.SetActive(isOpen);
            closedVisual.SetActive(!isOpen);

            foreach (ActionArea area in innerAreas)
                area.ToggleArea(isOpen ? ObjectState.Active : ObjectState.InActiveAndHiding);
        }

        public void ToggleDoor()
        {
            ToggleDoor(!isOpen);
        }

        public void ToggleDoor(bool open)
        {
            if (isOpen == open)
                return;

            isOpen = open;
            InitializeVisualAndAreas();
        }
    }
}
