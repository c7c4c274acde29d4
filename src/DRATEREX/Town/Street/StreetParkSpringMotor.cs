/*
 * A spring ride with the base bouncing behaviour and no extra motion.
 */
using UnityEngine;
using DRATEREX.Town.Core;

namespace DRATEREX.Town.Street
{
    public class StreetParkSpringMotor : StreetParkSpring
    {

    }
}
