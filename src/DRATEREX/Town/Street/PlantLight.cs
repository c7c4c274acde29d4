/*
 * Toggles a plant light on each call and broadcasts the new state as a PlantLightState event; the
 * flag starts false, so the first call sends OpenStatus.
 */
using UnityEngine;

namespace DRATEREX.Town.Street
{
    public class PlantLight : MonoBehaviour
    {
        private bool bTurnOn;
        private SwitchStatusEnum lightStatus;
        
        public void SwitchLightState()
        {
            bTurnOn = !bTurnOn;
            lightStatus = bTurnOn ?  SwitchStatusEnum.OpenStatus : SwitchStatusEnum.CloseStatus;
            EventManager.instance.SendEvent(EventDefineEnum.PlantLightState,lightStatus);
        }
    }
}
